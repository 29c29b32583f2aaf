/*
 * A drag handle placed beside one side of an isometric object. Its factory supplies the side as an
 * orientation. Construct registers its IsoObject with the iso world manager and flips the icon to
 * face that side. ConnectToIsoObject moves the handle next to a target. A pointer press raises
 * PointerDownEvent carrying the orientation, which subscribers use to start a chain.
 */
using System;
using Isometric;
using IsoOrientation = Isometric.IsoOrientation;
using IsoTools;
using UnityEngine;
using UnityEngine.EventSystems;
using Zenject;

namespace WorldEditing.UIElements.Chainable
{
	[RequireComponent(typeof(IsoObject))]
	public class ChainDragButton : MonoBehaviour, IPointerDownHandler
	{
		private const float Z_POSITION = -110;


		//subscribe to this for creating chains
		public event EventHandler<ChainEventArgs> PointerDownEvent;
		public IsoOrientation.IsoOrientationType IsoType => isoType;

		public class ChainEventArgs : EventArgs
		{
			public IsoOrientation.IsoOrientationType IsoOrientation;

			public ChainEventArgs(IsoOrientation.IsoOrientationType isoOrientation)
			{
				IsoOrientation = isoOrientation;
			}
		}

		public class Factory : PlaceholderFactory<IsoOrientation.IsoOrientationType, ChainDragButton>
		{
			[Inject]
			public Factory()
			{
			}
		}

		private IsoOrientation.IsoOrientationType isoType;

		private IsoObject isoObject;
		public SpriteRenderer iconRenderer;

		[Inject]
		private void Construct(IsoOrientation.IsoOrientationType isoType, IsoWorldManager isoWorldManager)
		{
			this.isoType = isoType;
			isoObject = GetComponent<IsoObject>();
			isoWorldManager.AddIsoObject(isoObject);

			// North sides flip the icon vertically and raise it to local y 0.79. East sides mirror
			// it horizontally. SouthWest keeps the default icon.
			switch (isoType) {
				case IsoOrientation.IsoOrientationType.NorthWest:
					FlipY();
					break;
				case IsoOrientation.IsoOrientationType.NorthEast:
					FlipY();
					iconRenderer.flipX = true;
					break;
				case IsoOrientation.IsoOrientationType.SouthWest:
					break;
				case IsoOrientation.IsoOrientationType.SouthEast:
					iconRenderer.flipX = true;
					break;
			}
		}

		private void FlipY()
		{
			iconRenderer.flipY = true;
			iconRenderer.transform.localPosition = new Vector3(iconRenderer.transform.localPosition.x, 0.79f,
				iconRenderer.transform.localPosition.z);
		}

		public void ConnectToIsoObject(IsoObject targetIsoObject)
		{
			isoObject.enabled = true; // enable temporarily to calculate positionZ correctly

			// Example: a target at (4,6) of size (2,2) and a handle of size (1,1). SouthWest gives
			// (3, 6.5), NorthEast gives (6, 6.5), SouthEast gives (4.5, 5) and NorthWest gives
			// (4.5, 8). Each handle sits flush against its side, centred along it.
			switch (IsoType) {
				case IsoOrientation.IsoOrientationType.SouthWest:
					isoObject.position = new Vector2(targetIsoObject.positionX - isoObject.sizeX,
						targetIsoObject.positionY + targetIsoObject.sizeY / 2 - isoObject.sizeY / 2);
					break;
				case IsoOrientation.IsoOrientationType.SouthEast:
					isoObject.position = new Vector2(targetIsoObject.positionX + targetIsoObject.sizeX / 2 -
					                                 isoObject.sizeX / 2, targetIsoObject.positionY - isoObject.sizeY);
					break;
				case IsoOrientation.IsoOrientationType.NorthWest:
					isoObject.position = new Vector2(targetIsoObject.positionX + targetIsoObject.sizeX / 2 -
					                                 isoObject.sizeX / 2, targetIsoObject.positionY + targetIsoObject.sizeY);
					break;
				case IsoOrientation.IsoOrientationType.NorthEast:
					isoObject.position = new Vector2(targetIsoObject.positionX + targetIsoObject.sizeX,
						targetIsoObject.positionY + targetIsoObject.sizeY / 2 - isoObject.sizeY / 2);
					break;
			}

			isoObject.enabled = false; //disable so sortOrder is maintained
			// A fixed local z of Z_POSITION is applied last, replacing whatever z the positioning
			// left.
			transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y,
				Z_POSITION);
		}

		public void OnPointerDown(PointerEventData eventData)
		{
			// Subscribers learn which side was pressed from ChainEventArgs.
			PointerDownEvent?.Invoke(this, new ChainEventArgs(isoType));
		}
	}
}
