/*
 * Charges an object's price when it is first placed. Select on a new, unconfirmed object shows a
 * price tag near the top of its collider. The first placement hides the tag, spends the price and
 * fires one star effect every 0.18 seconds until the number of stars reaches the price. Trashing
 * reports the object's latest student text being replaced by an empty string.
 */
using Isometric;
using IsoTools;
using Remote.WebServices.Responses.DataModels;
using SceneObjectManagement;
using TextManagement;
using TextManagement.Providers;
using UnityEngine;
using Utils;
using WorldEditing.Models;
using WorldEditing.WriteAsYouBuild;
using WorldObject;
using WorldObject.Base;
using Zenject;

namespace WorldEditing.Interactions
{
	public class EditPricedInteraction: BaseWorldEditInteraction
	{
		private Collider2D col;
		private WorldObjectModel model;
		private int invokeCounter = 0;
		private BaseWorldObjectData objectData;
		private int price;
		private PriceTag priceTag;
		private PriceTag.Factory priceTagStarFactory;

		private ISceneObjectManager sceneObjectManager;
		private SpendBpStar.Factory spendBpStarFactory;

		private ITextEntryProvider textEntryProvider;
		private float topYPosition;

		private WEObjectModel weObjectModel;
		private WriteAsYouBuildController writeAsYouBuildController;

		[Inject]
		private void Construct(WriteAsYouBuildController writeAsYouBuildController,
			ITextEntryProvider textEntryProvider,
			WEObjectModel weObjectModel,
			WorldObjectModel model,
			SpendBpStar.Factory spendBpStarFactory,
			PriceTag.Factory priceTagStarFactory,
			BaseWorldObjectData objectData,
			Collider2D collider2D,
			ISceneObjectManager sceneObjectManager
		)
		{
			this.writeAsYouBuildController = writeAsYouBuildController;
			this.textEntryProvider = textEntryProvider;
			this.spendBpStarFactory = spendBpStarFactory;
			this.priceTagStarFactory = priceTagStarFactory;
			this.weObjectModel = weObjectModel;
			this.objectData = objectData;
			this.model = model;
			col = collider2D;
			this.sceneObjectManager = sceneObjectManager;
			this.price = objectData.Price;
		}


		public void LoseText()
		{
			// The null-conditional chain yields null when there is no entry or no revision.
			string revisionText = textEntryProvider.TextEntry?.Latest()?.StudentText;
			writeAsYouBuildController.TextChange(revisionText, "", sceneObjectManager.WorldObjects[model.InstanceId]);
		}

		#region Interaction callbacks

		private bool isFirstTimePlaced = true;

		public override void Select()
		{
			// The tag appears only before the first placement and only on unconfirmed objects.
			if (!isFirstTimePlaced || weObjectModel.Confirmed)
			{
				return;
			}

			topYPosition = WorldObjectUtils.GetColliderHeight(col, objectData.ObjectType);
			// With a collider 2 wide, an x offset of 0.5 and a top of 3, the tag sits at ((1 +
			// 0.5) * 0.8, 3 * 0.7) = (1.2, 2.1).
			priceTag = priceTagStarFactory.Create(price, transform,
				new Vector2((col.bounds.size.x / 2 + col.offset.x) * 0.8f, topYPosition * 0.7f), objectData.ObjectType);
		}

		public override void Trash()
		{
			LoseText();
		}

		public override void UserPlacesObjectFirstTime()
		{
			if (priceTag != null)
			{
				priceTag.Hide();
			}

			writeAsYouBuildController.SpendBp(price);
			isFirstTimePlaced = false;
			// InvokeRepeating finds ShootStar by name, so renaming it breaks this without a
			// compile error. A price of 5 gives stars at 0, 0.18, 0.36, 0.54 and 0.72 seconds.
			InvokeRepeating("ShootStar", 0f, 0.18f);
		}

		#endregion

		private void ShootStar()
		{
			spendBpStarFactory.Create(transform, new Vector2(0f, topYPosition));
			invokeCounter++;
			// The check follows the spawn, so a price of 0 still produces one star.
			if (invokeCounter >= price)
			{
				// CancelInvoke stops every Invoke pending on this behaviour, not just ShootStar.
				CancelInvoke();
			}
		}
	}
}
