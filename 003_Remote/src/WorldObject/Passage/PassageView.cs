/*
 * Unity component that shows one of four passage variants kept as child objects and moves the
 * chosen variant's box collider onto its own root. For the entrance it also chooses between
 * showing a fire and showing a classmate character. Construct receives the scene services by
 * injection, and Start then places the view under the iso ground world and the character view
 * inside the classmate object. Controllers call a Be* method to pick the variant, which also sets
 * Collider.
 */
using Character.View;
using Isometric;
using UnityEngine;
using Users.Interfaces;
using Utils;
using Worlds.Interfaces;
using Zenject;
using JetBrains.Annotations;

namespace WorldObject.Passage
{
    public class PassageView : MonoBehaviour
    {
        [SerializeField] private GameObject classmate;
        [SerializeField] private GameObject entrancePassage;
        [SerializeField] private GameObject exitPassage;
        [SerializeField] private GameObject fire;
        [SerializeField] private GameObject introPassage;
        [SerializeField] private GameObject outroPassage;

        private CharacterView charView;
        private IsoWorldManager isoWorldManager;
        private static readonly int animationState = Animator.StringToHash("AnimationState");
        private IUser user;
        private IUserManager userManager;
        private IWorld world;

        [Inject]
        [UsedImplicitly]
        private void Construct(IsoWorldManager isoWorldManager, CharacterView charView, IWorld world, IUser user,
            IUserManager userManager)
        {
            this.isoWorldManager = isoWorldManager;
            this.charView = charView;
            this.world = world;
            this.user = user;
            this.userManager = userManager;
        }

        public GameObject EntrancePassage => entrancePassage;
        public GameObject IntroPassage => introPassage;
        public GameObject OutroPassage => outroPassage;
        public GameObject ExitPassage => exitPassage;
        public GameObject Classmate => classmate;

        public BoxCollider2D Collider { get; private set; }

        private void Start()
        {
            transform.SetParent(isoWorldManager.IsoGroundWorld.transform);
            // Passing false keeps the character view's local position values, so it sits at its
            // local offset inside the classmate object instead of keeping its world position.
            charView.transform.SetParent(Classmate.transform, false);
        }

        public void BeEntrance()
        {
            InitializeObject(EntrancePassage);
            // The world's owner sees the fire and no classmate; any other user sees no fire and
            // the owner's character standing in the classmate slot.
            if (world.UserID == user.ID)
            {
                fire.SetActive(true);
                Classmate.SetActive(false);
            }
            else
            {
                fire.SetActive(false);
                InitializeClassmate();
            }
        }

        public void BeExit() { InitializeObject(ExitPassage); }
        public void BeIntro() { InitializeObject(IntroPassage); }
        public void BeOutro() { InitializeObject(OutroPassage); }

        /// <summary>
        /// Hides every variant, shows the chosen one and moves its BoxCollider2D onto the root,
        /// shifting the offset by the variant's local position to keep the same area. For example,
        /// offset (0, 0.5) on a child at (1, 2) becomes (1, 2.5). The source collider is then
        /// destroyed.
        /// </summary>
        private void InitializeObject(GameObject sourceObject)
        {
            HideAll();
            sourceObject.SetActive(true);
            var sourceCollider = sourceObject.GetComponent<BoxCollider2D>();
            var targetCollider = gameObject.AddComponent(sourceCollider);
            var sourceOffset = sourceCollider.offset;
            var sourceObjectTransformLocalPosition = sourceObject.transform.localPosition;
            var x = sourceOffset.x + sourceObjectTransformLocalPosition.x;
            var y = sourceOffset.y + sourceObjectTransformLocalPosition.y;
            targetCollider.offset = new Vector2(x, y);
            Destroy(sourceCollider);
            Collider = targetCollider;
        }

        private void HideAll()
        {
            EntrancePassage.SetActive(false);
            ExitPassage.SetActive(false);
            IntroPassage.SetActive(false);
            OutroPassage.SetActive(false);
        }

        private void InitializeClassmate()
        {
            // Looks up the world's owner rather than the current user, dresses the character with
            // the owner's metadata and starts it idling before it is shown.
            var otherUser = userManager.GetUser(world.UserID);
            charView.EquipPlayChar(otherUser.Metadata);
            charView.CharacterAnimator.Idle();
            Classmate.SetActive(true);
        }
    }
}
