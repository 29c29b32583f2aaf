/*
 * Trigger block for any world object passed in through its factory. After the base setup it shows
 * the object's icon in its image.
 */
using TextManagement;
using TextManagement.Command;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;
using WorldEditing.Commands;
using WorldObject;
using Zenject;

namespace WorldEditing.UIElements.AllTriggersPanel
{
	public class WorldObjectTriggerBlock : TriggerBlock
	{
		/// <summary>
		/// FormerlySerializedAs keeps values that were serialized under the old field name "Image".
		/// </summary>
		[FormerlySerializedAs("Image")] [SerializeField] private Image image;

		/// <summary>
		/// The IWorldObject given to Create is what Zenject injects into Construct.
		/// </summary>
		public class Factory : PlaceholderFactory<IWorldObject, TriggerBlock>
		{
			public Factory()
			{
			}
		}

		[Inject]
		public override void Construct(OpenTextEditorCommand openTextEditorCommand, IWorldObject worldObject,
			ITextEntryManager textEntryManager, HasRecentRevisionCommand.Factory recentRevisionCommandFactory, HasRecentCommentCommand.Factory recentCommentCommandFactory)
		{
			base.Construct(openTextEditorCommand, worldObject, textEntryManager, recentRevisionCommandFactory, recentCommentCommandFactory);
			image.sprite = worldObject.Icon;
		}
	}
}
