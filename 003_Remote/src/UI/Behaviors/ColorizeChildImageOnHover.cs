/*
 * Tweens the first Image under this object's first child to a palette color over 0.1 seconds while
 * the pointer hovers, and back when it leaves. Start captures the image and its starting color.
 * OnEnable restores that color so a hover tint cut off by deactivation does not persist.
 */
using DG.Tweening;
using UI.Behaviors;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static Constants.ColorPalette;

namespace UI.Behaviors
{
	public class ColorizeChildImageOnHover : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
	{
		public Constants.ApplicationColors HoverColor;
		UnityEngine.Color32 hoveredColor;
		Tweener hoverTween;
		Image img;

		UnityEngine.Color originColor;

		public void OnPointerEnter(PointerEventData eventData)
		{
			// Killing the running tween first keeps an unfinished enter fade and exit fade from
			// driving the color together.
			if (hoverTween != null)
				hoverTween.Kill();
			hoverTween = img.DOColor(hoveredColor, 0.1f);
		}

		public void OnPointerExit(PointerEventData eventData)
		{
			if (hoverTween != null)
				hoverTween.Kill();
			hoverTween = img.DOColor(originColor, 0.1f);
		}

		// Use this for initialization
		public void Start ()
		{
			img = transform.GetChild(0).GetComponentInChildren<Image>();

			originColor = img.color;
			hoveredColor = ALL_COLORS[(int) HoverColor];

		}

		public void OnEnable()
		{
			if (img != null)
				img.color = originColor;
		}
	}
}
