/*
 * Registers the demo popup factory and the demo classroom manager. It relies on an injected
 * Settings object, which must already be bound in the container before InstallBindings runs.
 */
using System;
using Demo.Data;
using Demo.Service;
using UI.UIElements.Popup;
using UnityEngine;
using Zenject;


namespace Demo.Installer
{
    public class DemoInstaller : Installer<DemoInstaller>
    {
        [Inject] Settings settings;
        public override void InstallBindings()
        {
            // Each Create call with a sprite and a text instantiates a new copy of the configured
            // prefab and returns its IconTextPopup component.
            Container.BindFactory<Sprite, string, IconTextPopup, IconTextPopup.Factory>().FromComponentInNewPrefab(settings.IconTextPopup);
            Container.BindInterfacesAndSelfTo<DemoClassroomManager>().AsSingle();
        }

        [Serializable]
        public class Settings
        {
            public Sprite AvatarDoodle;
            public Sprite ClassroomDoodle;
            public GameObject IconTextPopup;
            public Sprite SubmitDoodle;
        }
    }
}
