/*
 * Registers, in a Zenject container, the teacher-correction flow: a manager created at startup,
 * factories for the finish-work panel and popup, two custom popup factories, and a shared
 * FinishWorkModel.
 */
using PlayMode.TeacherCorrection;
using PlayMode.UI;
using UI;
using UI.Behaviors;
using UI.UIElements.Popup;
using UI.UIElements.Popup.TeacherCorrection;
using UnityEngine;
using Zenject;

namespace Installers
{

    public class TeacherCorrectionInstaller : Installer<TeacherCorrectionInstaller>
    {
        [Inject] private Settings settings;

        public override void InstallBindings()
        {
            Container.Bind<TeacherCorrectionManager>().AsSingle().NonLazy();
            // AsSingle applies to the factory object only: each Create call still instantiates a
            // new copy of the prefab.
            Container.BindFactory<FinishWorkPanel, FinishWorkPanel.Factory>().FromComponentInNewPrefab(settings.FinishWorkPanel).AsSingle();
            Container.BindFactory<FinishWorkPopup, FinishWorkPopup.Factory>().FromComponentInNewPrefab(settings.FinishWorkPopup).AsSingle();
            Container.Bind<TwoChoicePopupWindow.CustomFactory>().AsSingle();
            Container.Bind<SingleUseUIWindow.CustomFactory>().AsSingle();
            Container.Bind<FinishWorkModel>().AsSingle();
        }

        [System.Serializable]
        public class Settings
        {
            public GameObject FinishWorkCompletePopup;
            public GameObject FinishWorkPanel;
            public GameObject FinishWorkPopup;
            public GameObject TeacherCorrectionPopup;
        }
    }
}
