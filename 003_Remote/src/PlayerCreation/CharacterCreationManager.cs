/*
 * Holds a working copy of the player's character appearance while it is being edited. Each part or
 * color change is applied to both the on-screen model and that copy, and the copy is later written
 * back to the user record. The constructor stores the player's metadata as a baseline, and
 * LoadCharacter builds the working copy from that baseline and equips it on the view.
 * ChangeComponent, ClearComponent and the color methods set SaveRequired and raise events that the
 * UI buttons listen to. SaveCharacter hands the working copy to the player and the login manager,
 * and it also runs when the avatar window's HideEvent fires.
 */
using System;
using AssetManagement;
using Character.Models;
using Character.View;
using Database;
using Database.Metadata;
using Events;
using I2.Loc;
using MainMenu.Elements.MyAvatar;
using Remote;
using Remote.ExceptionCommands;
using Remote.WebServices.Responses.DataModels;
using RSG;
using Users.Interfaces;
using UI;
using UI.UIElements.Popup;
using UnityEngine;
using Utils;
using EventHandler = System.EventHandler;

namespace PlayerCreation
{
    public class CharacterCreationManager
    {
        private readonly AssetLoader assetLoader;
        private readonly CharacterAppearanceModel charModel;
        private readonly ILoginManager loginManager;

        private readonly MetadataManager metadataManager;
        private readonly IPlayer player;

        private readonly IUIManager uiManager;
        private readonly IWebExceptionHandler webExceptionHandler;

        /// <summary>
        /// Baseline that LoadCharacter copies from; set in the constructor from the player and
        /// replaced on each SaveCharacter call that has changes to send.
        /// </summary>
        private PlayableCharacterMetadata initialMetadata;

        /// <summary>
        /// Working copy that the change methods edit; it is assigned only through the Metadata
        /// property, so every replacement raises MetadataCreatedEvent.
        /// </summary>
        private PlayableCharacterMetadata metadata;

        private bool saveRequired;

        public CharacterCreationManager(AssetLoader assetLoader, IPlayer player, ILoginManager loginManager,
            CharacterView charView,
            IUIManager uiManager, MetadataManager metadataManager, MyAvatarController myAvatarController,
            IWebExceptionHandler webExceptionHandler)
        {
            this.uiManager = uiManager;
            this.assetLoader = assetLoader;
            this.player = player;
            this.loginManager = loginManager;
            CharView = charView;
            this.metadataManager = metadataManager;
            this.webExceptionHandler = webExceptionHandler;

            // Hiding the avatar window calls OnHideWindow, which saves any pending change.
            myAvatarController.HideEvent += OnHideWindow;

            initialMetadata = player.Metadata;
            // The appearance model sits on the same GameObject as the view, and all part and color
            // edits are written to it.
            charModel = charView.GetComponent<CharacterAppearanceModel>();

            // Metadata is assigned synchronously inside LoadCharacter, before the equip promise
            // settles.
            LoadCharacter();
        }

        public CharacterView CharView { get; }

        public PlayableCharacterMetadata Metadata
        {
            get { return metadata; }
            // Assigning raises MetadataCreatedEvent, which part buttons and the gear menu use to
            // re-check their selection and hair state.
            private set
            {
                metadata = value;
                MetadataCreatedEvent?.Invoke(this, EventArgs.Empty);
            }
        }

        public bool SaveRequired
        {
            get { return saveRequired; }
            // The event is raised before the field changes, so a handler that reads SaveRequired
            // still sees the old value; the new value arrives as the event argument.
            set
            {
                SaveRequiredChangeEvent?.Invoke(this, value);
                saveRequired = value;
            }
        }

        public event EventHandler<bool> SaveRequiredChangeEvent;
        public event EventHandler HairChangedEvent;
        public event EventHandler HairColorChangedEvent;
        public event EventHandler SkinChangedEvent;
        public event EventHandler ObjectChangedEvent;
        public event EventHandler MetadataCreatedEvent;

        public IPromise LoadCharacter()
        {
            // Each load takes GetCopy of the baseline as the working copy, and the assignment
            // raises MetadataCreatedEvent.
            Metadata = initialMetadata.GetCopy() as PlayableCharacterMetadata;
            return CharView.EquipPlayChar(Metadata);
        }

        public PlayableCharacterMetadata GetCurrentMetadata()
        {
            return metadata;
        }

        /// <summary>
        /// The flag is set and ObjectChangedEvent is raised before the asset loads, so the
        /// previously selected button is cleared at once; the model slot and the metadata id change
        /// only after the asset bundle load resolves.
        /// </summary>
        public void ChangeComponent(IMetadata charObMetadata)
        {
            SaveRequired = true;
            ObjectChangedEvent?.Invoke(this, EventArgs.Empty);
            assetLoader.Load<GameObject>(charObMetadata.AssetBundle, charObMetadata.Prefab)
                .Then(loadedObject =>
                {
                    // The metadata's runtime type picks the model slot and the id field. For
                    // example, HairMetadata sets Hair and HairId and also raises HairChangedEvent.
                    if (charObMetadata is HatMetadata)
                    {
                        charModel.Hat = loadedObject;
                        metadata.HatId = charObMetadata.MetadataId;
                        return;
                    }
                    if (charObMetadata is HairMetadata)
                    {
                        charModel.Hair = loadedObject;
                        metadata.HairId = charObMetadata.MetadataId;
                        HairChangedEvent?.Invoke(this, EventArgs.Empty);
                        return;
                    }
                    if (charObMetadata is BodyMetadata)
                    {
                        charModel.Body = loadedObject;
                        metadata.BodyId = charObMetadata.MetadataId;
                        return;
                    }
                    if (charObMetadata is BackGearMetadata)
                    {
                        charModel.BackItem = loadedObject;
                        metadata.BackGearId = charObMetadata.MetadataId;
                        return;
                    }
                    if (charObMetadata is HandGearMetadata)
                    {
                        charModel.HandGear = loadedObject;
                        metadata.HandGearId = charObMetadata.MetadataId;
                        return;
                    }
                    if (charObMetadata is WeaponMetadata)
                    {
                        charModel.Weapon = loadedObject;
                        metadata.WeaponId = charObMetadata.MetadataId;
                        return;
                    }

                    // An unlisted metadata type rejects the promise here, and the Catch below logs
                    // the error instead of passing it to the caller.
                    throw new NotSupportedException();
                })
                .Catch(Debug.LogException);
        }

        /// <summary>
        /// Clearing is keyed on the metadata type, not on an instance. Every part except the body
        /// is set to null with id 0.
        /// </summary>
        public void ClearComponent(Type type)
        {
            SaveRequired = true;
            ObjectChangedEvent?.Invoke(this, EventArgs.Empty);

            if (type == typeof(BodyMetadata))
            {
                // The body is never left empty: it is replaced by the body metadata with this
                // fixed id, loaded asynchronously, and that id is stored as BodyId once loading
                // resolves.
                var factoryMetadata = metadataManager.GetMetadata<BodyMetadata>(1485599592);
                assetLoader.Load<GameObject>(factoryMetadata.AssetBundle, factoryMetadata.Prefab)
                    .Then(gameObject =>
                    {
                        charModel.Body = gameObject;
                        metadata.BodyId = 1485599592;
                    });
                return;
            }
            if (type == typeof(HatMetadata))
            {
                charModel.Hat = null;
                metadata.HatId = 0;
                return;
            }
            if (type == typeof(HairMetadata))
            {
                charModel.Hair = null;
                metadata.HairId = 0;
                HairChangedEvent?.Invoke(this, EventArgs.Empty);
                return;
            }
            if (type == typeof(BackGearMetadata))
            {
                charModel.BackItem = null;
                metadata.BackGearId = 0;
                return;
            }
            if (type == typeof(HandGearMetadata))
            {
                charModel.HandGear = null;
                metadata.HandGearId = 0;
                return;
            }
            if (type == typeof(WeaponMetadata))
            {
                charModel.Weapon = null;
                metadata.WeaponId = 0;
                return;
            }

            // An unlisted type throws synchronously, after SaveRequired and ObjectChangedEvent
            // have already been set.
            throw new NotSupportedException();
        }

        public void OnHideWindow(object sender, EventArgs e)
        {
            // Every error is logged; a WebRequestException also gets a popup with a Close button.
            SaveCharacter()
                .Catch(ex =>
                {
                    Debug.LogException(ex);
                    var webExc = ex as WebRequestException;
                    if (webExc != null)
                    {
                        webExceptionHandler.DisplayWebRequestException(webExc, WebExceptionButtons.Close);
                    }
                });
        }

        /// <summary>
        /// Resolves at once when there is nothing to save.
        /// </summary>
        public IPromise SaveCharacter()
        {
            if (!SaveRequired)
            {
                return PromiseUtil.Resolve();
            }

            // The flag is cleared before the request goes out, so a second call while the update
            // is pending resolves immediately instead of sending again.
            SaveRequired = false;

            CharView.CharacterAnimator.AnimateWhat();

            // While editing, colors live only on the model; they are copied into the metadata at
            // save time as '#' plus RRGGBBAA hex, so an opaque red becomes "#FF0000FF".
            metadata.HairColor = "#" + ColorUtility.ToHtmlStringRGBA(charModel.HairColor);
            metadata.HeadColor = "#" + ColorUtility.ToHtmlStringRGBA(charModel.HeadColor);

            // The working copy goes to the player, and the baseline becomes GetCopy of it, so a
            // later LoadCharacter starts from this saved state.
            player.Metadata = metadata;
            initialMetadata = metadata.GetCopy() as PlayableCharacterMetadata;
            return loginManager.UpdateUser(player)
                .Then(
                    userEntity =>
                    {
                        uiManager.ShowSmallBearPopUp(LocalizationManager.GetTranslation("Avatar_Saved"),
                            BearPopUp.BearType.SmallRanger);
                        return PromiseUtil.Resolve();
                    })
                .Catch(ex =>
                {
                    // On failure the flag is set back to true, which re-enables the save buttons,
                    // and the rethrow lets the caller's Catch still see the error.
                    SaveRequired = true;
                    throw ex;
                });
        }

        public void ChangeHeadColor(Color32 color)
        {
            // As in ChangeComponent, the event is raised before the color changes, so the
            // previously marked color button clears itself first.
            SaveRequired = true;
            SkinChangedEvent?.Invoke(this, EventArgs.Empty);
            charModel.HeadColor = color;
        }

        public void ChangeHairColor(Color32 color)
        {
            SaveRequired = true;
            HairColorChangedEvent?.Invoke(this, EventArgs.Empty);
            charModel.HairColor = color;
        }
    }
}
