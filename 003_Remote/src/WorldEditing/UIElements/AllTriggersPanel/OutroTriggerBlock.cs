/*
 * Trigger block for the north-east passage. Its injected Construct hands the base the passage
 * manager's PassageNE as the world object, whose text a click opens.
 */
using TextManagement;
using SceneObjectManagement;
using TextManagement.Command;
using WorldEditing.Commands;
using Zenject;

namespace WorldEditing.UIElements.AllTriggersPanel
{
	public class OutroTriggerBlock : TriggerBlock
	{
		/// <summary>
		/// The factory yields the base TriggerBlock type, so callers only see base members.
		/// </summary>
		public class Factory : PlaceholderFactory<TriggerBlock>
		{
			public Factory()
			{
			}
		}

		[Inject]
		public void Construct(OpenTextEditorCommand openTextEditorCommand, PassageManager passageManager, ITextEntryManager textEntryManager, HasRecentRevisionCommand.Factory recentRevisionCommandFactory, HasRecentCommentCommand.Factory recentCommentCommandFactory)
		{
			base.Construct(openTextEditorCommand, passageManager.PassageNE, textEntryManager, recentRevisionCommandFactory, recentCommentCommandFactory);
		}
	}
}
