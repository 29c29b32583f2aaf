/*
 * Three display states: showing nothing, a revision or a comment.
 */
namespace WorldEditing.UIElements.TextEditor
{
	public enum TextEditorState
	{
		ShowNone,
		ShowRevision,
		ShowComment
	}
}
