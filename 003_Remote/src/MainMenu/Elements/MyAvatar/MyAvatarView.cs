/*
 * Avatar screen component whose injection step sets its canvas's world camera to the injected
 * camera; its factory takes no arguments.
 */
using UnityEngine;
using Zenject;

namespace MainMenu.Elements.MyAvatar
{
	public class MyAvatarView : MonoBehaviour
	{
		[SerializeField] private Canvas canvas;

		[Inject]
		public void Construct(Camera mainCamera)
		{
			canvas.worldCamera = mainCamera;
		}

		public class Factory : PlaceholderFactory<MyAvatarView>
		{
			[Inject]
			public Factory()
			{
			}
		}
	}
}
