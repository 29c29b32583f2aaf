/*
 * Opens a text editor for a world object, reusing the object's text entry or creating a new one
 * for it.
 */
using System;
using Commands;
using Remote.WebServices.Responses.DataModels;
using TextManagement;
using TextManagement.Factories;
using WorldObject;
using WorldEditing.UIElements.TextEditor;

namespace WorldEditing.Commands
{
    public class OpenTextEditorCommand : ICommand<ITextEditor>
    {
        private readonly TextEditorController.Factory editorFactory;
        private readonly ITextEntryManager textEntryManager;
        private readonly TextEntryFactory textEntryFactory;

        /// <summary>
        /// Must be set before Execute, because a null value makes Execute throw.
        /// </summary>
        public IWorldObject Param;

        public OpenTextEditorCommand(ITextEntryManager textEntryManager,
            TextEditorController.Factory editorFactory,
            TextEntryFactory textEntryFactory
            )
        {
            this.textEntryManager = textEntryManager;
            this.editorFactory = editorFactory;
            this.textEntryFactory = textEntryFactory;
        }

        public ITextEditor Execute()
        {
            if (Param == null)
            {
                throw new ArgumentNullException("Param");
            }

            // Objects with no text entry yet get a new one from the factory, so the editor always
            // has one to work on.
            TextEntry numToken = Param.TextEntry ?? textEntryFactory.Create(Param);
            ITextEditor editor = editorFactory.Create(numToken, Param);
            // The editor's edit trigger is shown before the editor is returned, so the caller gets
            // an editor that is already showing.
            editor.ShowEditTrigger();

            return editor;
        }
    }
}
