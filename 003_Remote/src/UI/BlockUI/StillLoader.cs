/*
 * Blocker whose Hide fades its canvas group to transparent over 0.6 seconds and then destroys its
 * game object. Setting Alpha has no effect. Instances are created through a Zenject placeholder
 * factory.
 */
using DG.Tweening;
using UnityEngine;
using Zenject;

namespace UI.BlockUI
{
	public class StillLoader : MonoBehaviour, IUIBlocker
	{
		public class Factory : PlaceholderFactory<StillLoader>
		{
			[Inject]
			public Factory(){}
		}

		public CanvasGroup CanvasGroup;

		public void Hide()
		{
			DOTween.To(() => CanvasGroup.alpha, x =>
			{
				CanvasGroup.alpha = x;
			}, 0.0f, 0.6f).OnComplete(DestroyMe);
		}

		public float Alpha
		{
			set { }
		}

		private void DestroyMe()
		{
			Destroy(gameObject);
		}
	}
}
