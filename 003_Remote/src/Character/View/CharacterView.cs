/*
 * Component that gets the appearance command and character animator through method injection. It
 * dresses the character from player-character metadata by configuring and running that command.
 */
using RSG;
using UnityEngine;
using Zenject;
using Database.Metadata;
using Character.Commands;
using Animation;
using WorldObject.NPCObject;
using Commands;
using Database;

namespace Character.View
{
    public class CharacterView : MonoBehaviour
    {
        PCAppearanceFromMetaCommand pcAppearanceCommand;

        public CharacterAnimator CharacterAnimator { get; private set; }

        [Inject]
        void Construct(PCAppearanceFromMetaCommand pcAppearanceCommand, CharacterAnimator animator)
        {
            this.pcAppearanceCommand = pcAppearanceCommand;
            this.CharacterAnimator = animator;
        }

        public IPromise EquipPlayChar(PlayableCharacterMetadata meta)
        {
            // `Setup` must come before `Execute`. The installer binds the command AsSingle, so
            // each call overwrites the previous metadata on the same instance.
            pcAppearanceCommand.Setup(meta);
            return pcAppearanceCommand.Execute();
        }
    }
}
