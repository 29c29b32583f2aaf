/*
 * Holds the editor's state for one text entry: the latest student text, the latest teacher
 * correction and comment, the text being typed, and which teacher panel is showing. CurrentState
 * and CurrentText raise events on every set, whether or not the value changed. The view and the
 * buttons use those events to refresh.
 */
using System;
using TextManagement.Command;
using UnityEngine;
using WorldEditing.Commands;
using WorldEditing.UIElements.TextEditor.Widgets;
using WorldObject;
using WorldObject.DecorationObject;
using WorldObject.NPCObject;
using Remote.WebServices.Responses.DataModels;
using WorldObject.Passage;

namespace WorldEditing.UIElements.TextEditor {

	public class TextEditorModel {

		private readonly TextEntry textEntry;
		private readonly IWorldObject worldObject;
		private readonly HasRecentCommentCommand.Factory recentCommentCommandFactory;
		private readonly HasRecentRevisionCommand.Factory recentRevisionCommandFactory;
		private string studentText;

		public TextEditorModel(
			TextEntry textEntry,
			IWorldObject worldObject,
			HasRecentCommentCommand.Factory recentCommentCommandFactory,
			HasRecentRevisionCommand.Factory recentRevisionCommandFactory) {
			this.textEntry = textEntry;
			this.worldObject = worldObject;
			this.recentCommentCommandFactory = recentCommentCommandFactory;
			this.recentRevisionCommandFactory = recentRevisionCommandFactory;
			// This writes the backing field directly, so no CurrentTextUpdatedEvent fires during
			// construction.
			currentText = StudentText;
		}

		/// <summary>
		/// Maps the world object's interface to a colour category. Passages count as Unique. Any
		/// other type throws, so every caller of this property, such as the view's colour getters,
		/// needs one of these three kinds.
		/// </summary>
		public WorldObjectType ObjectType {
			get {
				switch (worldObject) {
				case IDecorationObject _:
					return WorldObjectType.Decoration;
				case INPCObject _:
					return WorldObjectType.Npc;
				case IPassage _:
					return WorldObjectType.Unique;
				default:
					throw new NotImplementedException("You need to do this for Unique Objects ya ding dong!");
				}
			}
		}

		public Sprite Icon { get; set; }
		public event EventHandler StateChangeEvent;

		private TextEditorState currentState;

		public TextEditorState CurrentState {
			get => currentState;
			set {
				currentState = value;
				StateChangeEvent?.Invoke(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Both availability checks build and run a new command on every read; nothing is cached.
		/// </summary>
		public bool IsRevisionAvailable => recentRevisionCommandFactory.Create(textEntry).Execute();
		public bool IsCommentAvailable => recentCommentCommandFactory.Create(textEntry).Execute();
		public string StudentText => textEntry.Latest()?.StudentText;

		public string TeacherRevision =>
			textEntry.Latest(x => !string.IsNullOrEmpty(x.TeacherCorrection))?.TeacherCorrection?.Replace("\\n", "\r\n") ?? "";

		public string TeacherComment =>
			textEntry.Latest(x => !string.IsNullOrEmpty(x.TeacherComment))?.TeacherComment?.Replace("\\n", "\r\n") ?? "";

		private string currentText;
		public event EventHandler<string> CurrentTextUpdatedEvent;

		/// <summary>
		/// Fires on every set, including a repeat of the same text.
		/// </summary>
		public string CurrentText {
			get => currentText;
			set {
				currentText = value;
				CurrentTextUpdatedEvent?.Invoke(this, currentText);
			}
		}
	}

}
