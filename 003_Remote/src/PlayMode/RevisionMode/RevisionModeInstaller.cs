/*
 * Binds revision-mode services into the Zenject container, using the play-mode settings passed to
 * the constructor for the comment popup prefab.
 */
using PlayMode.Commands;
using PlayMode.UI;
using Remote.WebServices.Responses.DataModels;
using Zenject;
using Installers;
using WorldEditing.Commands;

namespace PlayMode.RevisionMode
{
    public class RevisionModeInstaller : Installer<RevisionModeInstaller>
    {
        private readonly PlayModeInstaller.Settings settings;

        public RevisionModeInstaller(PlayModeInstaller.Settings settings)
        {
            this.settings = settings;
        }

        public override void InstallBindings()
        {
            Container.Bind<ShowGeneralCommentCommand>().AsTransient();
            // NonLazy creates the manager when the container starts, even if nothing requests it.
            // It is bound only under its interfaces.
            Container.BindInterfacesTo<RevisionModeManager>().AsSingle().NonLazy();
            // Any request for FinishPlayModeCommand in this container receives the revision
            // variant.
            Container.Bind<FinishPlayModeCommand>().To<FinishRevisionModeCommand>().AsTransient();
            Container.Bind<ShowRevisionCommentCommand>().AsTransient();
            // Each Create(comment) instantiates a new copy of the settings prefab, with the
            // CommentEntity available for injection.
            Container.BindFactory<CommentEntity, TeacherCommentPopup, TeacherCommentPopup.Factory>().FromComponentInNewPrefab(settings.TeacherCommentPopup);
        }
    }
}
