/*
 * Base for login views that are shown inside a shared, animated container. Show first resizes the
 * ViewContainer to this view's size and margin, then fades the content in. Hide fades the content
 * out and clears a flag, so a Show still resizing does not reveal the content afterwards.
 * SwitchPanel swaps two panels inside one view in the same way. Construct must run through Zenject
 * before Show or Hide, since it supplies the container and both displayers.
 */
using RSG;
using UnityEngine;
using Utils.UI;
using Zenject;

namespace LoginScreen.LoginFlow
{
	[RequireComponent(typeof(CanvasGroup))]
	public abstract class BaseLoginView : MonoBehaviour
	{
		private IDisplayPopupContent contentDisplayer;
		private IDisplayPopupContent panelShower;

		protected virtual Vector2 ContainerMargin
		{
			get { return Vector2.zero; }
		}

		protected virtual Vector2 ContainerSize
		{
			get
			{
				// The RectTransform is looked up once and cached; its sizeDelta is the size the
				// container animates to.
				if (rect == null)
				{
					rect = GetComponent<RectTransform>();
				}
				return rect.sizeDelta;
			}
		}

		private RectTransform rect;
		protected ViewContainer ViewContainer;

		private bool shouldShow;

		public virtual IPromise Show()
		{
			contentDisplayer.Hide(true);
			
			shouldShow = true;
			// If Hide runs while the resize is still animating, shouldShow is false when the
			// animation resolves and the content stays hidden.
			return ViewContainer.AnimateResizeContainer(ContainerSize, ContainerMargin).Then(() => shouldShow ? contentDisplayer.Show() : Utils.PromiseUtil.Resolve());
		}

		public virtual IPromise Hide()
		{
			shouldShow = false;
			return contentDisplayer.Hide(false);
		}

		protected IPromise SwitchPanel(GameObject panelToHide, GameObject panelToShow)
		{
			panelShower.Initialize(panelToHide);
			
			return panelShower.Hide(false).Then(() =>
			{
				// The resize is not awaited, so the new panel fades in while the container is
				// still changing size.
				ViewContainer.AnimateResizeContainer(panelToShow.GetComponent<RectTransform>().sizeDelta, ContainerMargin);
				panelShower.Initialize(panelToShow);
				return panelShower.Show();
			});
		}
		
		[Inject]
		private void Construct(ViewContainer viewContainer, IDisplayPopupContent contentDisplayer, IDisplayPopupContent panelShower)
		{
			ViewContainer = viewContainer;
			this.contentDisplayer = contentDisplayer;
			this.panelShower = panelShower;
			this.contentDisplayer.Initialize(gameObject);
		}

		public class Factory<T>: Zenject.PlaceholderFactory<T> where T:BaseLoginView
		{
			[Inject]
			public Factory()
			{
				
			}

		}
	}
}
