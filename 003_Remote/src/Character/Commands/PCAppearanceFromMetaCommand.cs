/*
 * Fills a CharacterAppearanceModel from character metadata. Colors are set right away, and each
 * part id is resolved to a prefab that is loaded from its asset bundle and assigned when it
 * arrives. Execute starts every part load at once and resolves when all of them finish. Metadata
 * must be set by Setup or by a subclass constructor before Execute runs.
 */
using System;
using System.Collections.Generic;
using AssetManagement;
using Character.Models;
using Commands.PromiseCommands.Interfaces;
using Database;
using Database.Metadata;
using RSG;
using UnityEngine;
using Utils;

namespace Character.Commands
{
    public class PCAppearanceFromMetaCommand : IPromiseCommand
    {
        private readonly AssetLoader assetLoader;
        private readonly MetadataManager metadataManager;
        private readonly CharacterAppearanceModel appearanceModel;

        /// <summary>
        /// Protected so the NPC subclass can set it in its constructor. Hat, hair and hair color
        /// are applied only when it holds a PlayableCharacterMetadata.
        /// </summary>
        protected BaseCharacterMetadata Metadata;

        public PCAppearanceFromMetaCommand(AssetLoader assetLoader, MetadataManager metadataManager, CharacterAppearanceModel appearanceModel)
        {
            this.assetLoader = assetLoader;
            this.metadataManager = metadataManager;
            this.appearanceModel = appearanceModel;
        }

        public void Setup(PlayableCharacterMetadata metadata)
        {
            Metadata = metadata;
        }

        public IPromise Execute()
        {
            appearanceModel.HeadColor = ToColor(Metadata.HeadColor);
            var loads = new List<IPromise>
            {
                Load<HeadMetadata>(Metadata.HeadId, part => appearanceModel.Head = part),
                Load<BodyMetadata>(Metadata.BodyId, part => appearanceModel.Body = part),
                Load<BackGearMetadata>(Metadata.BackGearId, part => appearanceModel.BackItem = part),
                Load<HandGearMetadata>(Metadata.HandGearId, part => appearanceModel.HandGear = part),
                Load<WeaponMetadata>(Metadata.WeaponId, part => appearanceModel.Weapon = part)
            };

            if (Metadata is PlayableCharacterMetadata playable)
            {
                appearanceModel.HairColor = ToColor(playable.HairColor);
                loads.Add(Load<HatMetadata>(playable.HatId, part => appearanceModel.Hat = part));
                loads.Add(Load<HairMetadata>(playable.HairId, part => appearanceModel.Hair = part));
            }

            // A single rejected part load rejects the whole promise, but parts that already loaded
            // stay assigned.
            return Promise.All(loads);
        }

        private IPromise Load<T>(int metadataId, Action<GameObject> equip) where T : IMetadata, new()
        {
            // An id of 0 skips the lookup entirely. Whenever the result is null, the slot is set
            // to null and a resolved promise is returned, so the Promise.All above does not wait
            // on it.
            var partMetadata = metadataId == 0 ? default : metadataManager.GetMetadata<T>(metadataId);
            if (partMetadata == null)
            {
                equip(null);
                return PromiseUtil.Resolve();
            }

            return assetLoader.Load<GameObject>(partMetadata.AssetBundle, partMetadata.Prefab).Then(equip);
        }

        /// <summary>
        /// Any string that TryParseHtmlString rejects falls back to white. For example, "#FF0000"
        /// gives red and "xyz" gives white.
        /// </summary>
        private static Color ToColor(string htmlColor)
        {
            return ColorUtility.TryParseHtmlString(htmlColor, out var color) ? color : Color.white;
        }
    }
}
