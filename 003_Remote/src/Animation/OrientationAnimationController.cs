using System;
using Isometric.IsoOrientation;
using Utils.ExposedProperties;
using WorldObject.Base;
using Zenject;

namespace Animation
{
	/// <summary>
	/// Controls orientation values onto isometric world objects.
	/// </summary>
	[UnityEngine.ExecuteInEditMode]
	public class OrientationAnimationController : ExposableMonobehavior, IDisposable
	{
		public UnityEngine.Animator Animator;
		private IOrientationModel worldObjectModel;
		private const string ISO_ORIENTATION = "IsoOrientation";

		[Inject]
		public void Construct(IOrientationModel worldObjectModel)
		{
			this.worldObjectModel = worldObjectModel;
		}

		public void Dispose()
		{
			ClearOrientationListener();
		}

		/// <summary>
		/// We need when the application closes.
		/// </summary>
		private void OnDestroy()
		{
			ClearOrientationListener();
		}

		/// <summary>
		/// Unity OnEnabled method that gets called when the gameobject is reset. That can happen
		/// in the editor or when the gameobject experiences pooling.
		/// </summary>
		private void OnEnable()
		{
			// OnEnable can run before Construct has injected the model; no listener is added then
			// until a later enable.
			if (worldObjectModel == null)
				return;

			// Removing first keeps repeated enables from subscribing the handler twice.
			ClearOrientationListener();
			AddOrientationListener();
			ChangeOrientation();
		}

		/// <summary>
		/// Removes orientation event listener.
		/// </summary>
		private void ClearOrientationListener()
		{
			// Needs worldObjectModel to be set; removing a handler that was never added does
			// nothing.
			worldObjectModel.OrientationChanged -= OnIsoOrientationChanged;
		}

		/// <summary>
		/// Adds orientation event listener.
		/// </summary>
		private void AddOrientationListener()
		{
			worldObjectModel.OrientationChanged += OnIsoOrientationChanged;
		}

		/// <summary>
		/// Called when the orientation is changed through the event.
		/// </summary>
		/// <param name="sender">Sender.</param>
		/// <param name="e">The event args.</param>
		private void OnIsoOrientationChanged(object sender, IsoOrientationType e)
		{
			ChangeOrientation();
		}

		/// <summary>
		/// Checks the orientation of the world object and informs the animator
		/// what is the new orientation value.
		/// </summary>
		private void ChangeOrientation()
		{
			// Animator values are NorthWest 0, NorthEast 1, SouthEast 2, SouthWest 3, not the
			// enum's own order; any other value falls back to 0.
			var value = 0;
			switch (worldObjectModel.Orientation)
			{
				case IsoOrientationType.NorthWest:
					value = 0;
					break;
				case IsoOrientationType.NorthEast:
					value = 1;
					break;
				case IsoOrientationType.SouthEast:
					value = 2;
					break;
				case IsoOrientationType.SouthWest:
					value = 3;
					break;
			}
			Animator.SetInteger(ISO_ORIENTATION, value);
		}
	}
}
