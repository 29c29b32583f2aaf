/*
 * Shows a bark-bubble indicator over an object that has a trigger and keeps its visibility in step
 * with selection. Start builds the bubble, styled from the object type, and subscribes to
 * selection changes. While any object is selected the bubble is hidden, and it reappears one frame
 * after the selection clears. When a text entry exists, the bubble's revision indicator reflects
 * teacher comments and revision state. Trash removes the text entry and destroys the bubble.
 */
using System;
using Remote.WebServices.Responses.DataModels;
using TextManagement;
using TextManagement.Command;
using TextManagement.Providers;
using TMPro;
using TriggerSystem.BarkBubbles;
using UI.UIElements;
using UnityEngine;
using Utils;
using Utils.Timer;
using WorldEditing.Models;
using WorldObject;
using Zenject;

namespace WorldEditing.Interactions
{
	public class EditHasTriggerInteraction: BaseWorldEditInteraction
	{
		public class Factory: PlaceholderFactory<EditHasTriggerInteraction>
		{
		}

		private Canvas triggerIndicator;
		/// <summary>
		/// Assigning through the setter hides a new bubble at once if this object is currently
		/// selected.
		/// </summary>
		private Canvas TriggerIndicator
		{
			get => triggerIndicator;
			set
			{
				triggerIndicator = value;
				triggerIndicator.gameObject.SetActive(!objectModel.IsSelected);
			}
		}

		private BubbleStyle currentIndicatorStyle;
		private BaseWorldObjectData objectData;
		private WEStateModel stateModel;
		private WEObjectModel objectModel;
		
		private EditBarkBubbleFactory editBarkBubbleFactory;
		private ITextEntryManager textEntryManager;
		private ITimer timer;
		private ITextEntryProvider textEntryProvider;
		private HasRecentCommentCommand.Factory hasRecentCommentFactory;
		private HasRecentRevisionCommand.Factory hasRecentRevisionFactory;
		
		private Vector3 originalPosition;
		/// <summary>
		/// Guards the deferred re-show. If a new selection arrives before the frame ends, shown
		/// goes false and the bubble stays hidden.
		/// </summary>
		private bool shown = false;

		[Inject]
		private void Construct(
			WEObjectModel objectModel,
			EditBarkBubbleFactory editBarkBubbleFactory,
			WEStateModel stateModel,
			ITextEntryManager textEntryManager,
			ITimer timer,
			ITextEntryProvider textEntryProvider,
			HasRecentCommentCommand.Factory hasRecentCommentFactory,
			HasRecentRevisionCommand.Factory hasRecentRevisionFactory
		)
		{
			this.stateModel = stateModel;
			this.objectModel = objectModel;
			this.editBarkBubbleFactory = editBarkBubbleFactory;
			this.textEntryManager = textEntryManager;
			this.textEntryProvider = textEntryProvider;
			this.hasRecentCommentFactory = hasRecentCommentFactory;
			this.hasRecentRevisionFactory = hasRecentRevisionFactory;
			this.timer = timer;
			objectData = GetComponent<BaseWorldObjectData>();
		}

		public void Start()
		{
			AddBubble(BubbleStyle.None);
			stateModel.SelectedObjectChangedEvent += OnSelectedObjectChange;
		}

		private void OnSelectedObjectChange(object sender, EventArgs e)
		{
			if (stateModel.SelectedObject != null)
			{
				shown = false;
				TriggerIndicator.gameObject.SetActive(false);
			}
			else
			{
				shown = true;
				// The indicator is null-checked after the wait because Trash may have destroyed it
				// in the meantime.
				timer.WaitForEndOfFrame()
					.Then(() =>
					{
						if (shown && TriggerIndicator != null)
						{
							TriggerIndicator.gameObject.SetActive(true);
						}
					});
			}
		}

		public void OnDestroy()
		{
			stateModel.SelectedObjectChangedEvent -= OnSelectedObjectChange;
		}

		private BubbleStyle DefineBubbleStyle(BaseWorldObjectData objectData)
		{
			switch (objectData.ObjectType)
			{
				case WorldObjectType.Decoration:
					return BubbleStyle.DecorationBubble;
				case WorldObjectType.Npc:
					return BubbleStyle.NpcBubble;
				case WorldObjectType.Unique:
					return BubbleStyle.UniqueBubble;
				default:
					return BubbleStyle.UniqueBubble; //Default
			}
		}

		/// <summary>
		/// The style stays None only before the first AddBubble, because DefineBubbleStyle never
		/// returns None. Refreshing therefore does nothing until Start has run, then re-derives the
		/// style from the current object type.
		/// </summary>
		public void RefreshBubbleStyle()
		{
			if (currentIndicatorStyle == BubbleStyle.None)
			{
				return;
			}

			DestroyTriggerIndicator();
			AddBubble();
		}

		public override void Rotate()
		{
			Vector3 pos = TriggerIndicator.transform.localPosition;
			TriggerIndicator.transform.localPosition =
				new Vector3(gameObject.GetSpriteChildrenOffset().x, pos.y, pos.y);
		}

		public override void Cancel()
		{
			// Restores the position recorded by the last Select or AddBubble.
			TriggerIndicator.transform.localPosition = originalPosition;
		}

		private void AddBubble(BubbleStyle bubbleStyle = BubbleStyle.None)
		{
			if (bubbleStyle == BubbleStyle.None)
			{
				bubbleStyle = DefineBubbleStyle(objectData);
			}

			currentIndicatorStyle = bubbleStyle;
			TriggerIndicator = editBarkBubbleFactory.Create(currentIndicatorStyle);
			TriggerIndicator.transform.SetParent(transform, false);
			TriggerIndicator.transform.localPosition = gameObject.GetTriggerBubblePos(bubbleStyle == BubbleStyle.NpcBubble);

			TextEntry textEntry = textEntryProvider.TextEntry;
			BubbleRevisionIndicator bubbleRevisionIndicator = TriggerIndicator.GetComponent<BubbleRevisionIndicator>();
			// Revision state priority is NeedsRevision, then a recent revision, then none. The
			// teacher-comment flag is set independently. An entry that needs revision and also has
			// a recent revision shows TeacherRevision.
			if (textEntry != null && bubbleRevisionIndicator != null)
			{
				bubbleRevisionIndicator.HasTeacherComment = hasRecentCommentFactory.Create(textEntry).Execute();
				if (textEntry.NeedsRevision)
				{
					bubbleRevisionIndicator.IndicatorState = BubbleRevisionIndicatorState.TeacherRevision;
				} else if (hasRecentRevisionFactory.Create(textEntry).Execute())
				{
					bubbleRevisionIndicator.IndicatorState = BubbleRevisionIndicatorState.CorrectedRevision;
				}
				else
				{
					bubbleRevisionIndicator.IndicatorState = BubbleRevisionIndicatorState.None;
				}
			}

			originalPosition = TriggerIndicator.transform.localPosition;
		}

		public override void Select()
		{
			TriggerIndicator.gameObject.SetActive(false);
			originalPosition = TriggerIndicator.transform.localPosition;
		}

		public override void Deselect()
		{
			TriggerIndicator.gameObject.SetActive(true);
		}

		public override void Trash()
		{
			textEntryManager.RemoveEntry(textEntryProvider.TextEntry);
			DestroyTriggerIndicator();
		}

		private void DestroyTriggerIndicator()
		{
			if (TriggerIndicator != null)
			{
				Destroy(TriggerIndicator.gameObject);
			}

			// The backing field is cleared directly; the setter would dereference the null value.
			triggerIndicator = null;
		}
	}
}
