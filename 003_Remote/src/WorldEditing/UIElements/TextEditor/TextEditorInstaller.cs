/*
 * Builds the per-editor dependency container. The text entry and world object injected into this
 * installer are re-bound locally, and the controller, model and walking-button controller are
 * created as soon as the container is built.
 */
using Remote.WebServices.Responses.DataModels;
using TextManagement;
using WorldEditing.UIElements.TextEditor.Widgets.WalkingButtons;
using WorldObject;
using Zenject;
using AI;

namespace WorldEditing.UIElements.TextEditor {

	public class TextEditorInstaller : MonoInstaller {
		[Inject] private IWorldObject worldObject;
		[Inject] private TextEntry textEntry;

		public override void InstallBindings() {
			Container.BindInstance(textEntry);
			Container.BindInstance(worldObject);

			// NonLazy builds the controller at install time, so its constructor hooks the view and
			// sends the opened event even if nothing else asks for it.
			Container.BindInterfacesAndSelfTo<TextEditorController>().AsSingle().NonLazy();
			Container.BindInterfacesAndSelfTo<TextEditorModel>().AsSingle().NonLazy();

			Container.BindInterfacesAndSelfTo<WalkingButtonsController>().AsSingle().NonLazy();

			// IAiController is bound only for world objects that implement it.
			// WalkingButtonsController injects it as optional and hides its buttons when it is
			// absent.
			if (worldObject is IAiController aiController) {
				Container.Bind<IAiController>().FromInstance(aiController);
			}
		}
	}

}
