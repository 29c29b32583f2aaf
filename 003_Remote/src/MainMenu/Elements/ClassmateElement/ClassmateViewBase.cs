/*
 * Shared base for a classmate's challenge screen. It holds the classmate and character view, and
 * every time the screen is enabled it refreshes the header texts. Subclasses supply CreateAllBoxes
 * and set ShouldReloadBoxes when OnEnable should rebuild the challenge boxes. The character is
 * placed under the character panel the first time the screen is enabled.
 */
using Character.View;
using I2.Loc;
using MainMenu.Elements.HomeElement;
using MainMenu.Elements.WorldsAndChallenges;
using Remote.WebServices.Operations;
using Remote.WebServices.Responses;
using Remote.WebServices.Responses.DataModels;
using Remote.WebServices.Responses.MixedEntities;
using UI;
using UI.UIElements.Challenges;
using UI.UIElements.ManagerWorldBlock;
using UnityEngine;
using UnityEngine.UI;
using Users;
using Users.Interfaces;
using Utils;
using Zenject;
using Manager = Users.Manager;
using TMPro;

namespace MainMenu.Elements.ClassmateElement
{
    public abstract class ClassmateViewBase : MonoBehaviour
    {
        [SerializeField] protected GameObject charPanel;
        [SerializeField] protected ChallengeGroup classmateChallengesGroup;
        [SerializeField] protected TextMeshProUGUI classmateName;
        [SerializeField] protected TextMeshProUGUI title;
        private CharacterView charView;
        protected IUser Classmate;
        protected bool ShouldReloadBoxes;

        /// <summary>
        /// Needs a Canvas component on the same GameObject; it points the canvas at the given
        /// camera.
        /// </summary>
        protected void Construct(IUser classmate, CharacterView charView, Camera mainCamera)
        {
            Classmate = classmate;
            this.charView = charView;
            GetComponent<Canvas>().worldCamera = mainCamera;
        }

        protected abstract void CreateAllBoxes();

        private void ChangeAttributes()
        {
            // The translated prefix is passed through RemoveCarriageReturn before the classmate's
            // display name is appended after a space.
            title.text = StringUtils.RemoveCarriageReturn(LocalizationManager.GetTranslation("challengesOf")) + " " + Classmate.DisplayName;
            classmateName.text = Classmate.DisplayName;
        }

        public void OnEnable()
        {
            // A missing RectTransform marks a character view that has not yet been placed, so
            // setup runs only once per character view.
            if (charView.gameObject.GetComponent<RectTransform>() == null)
            {
                CreateCharacter(charView);
            }

            // Resets the animator's AnimationState parameter to 0 every time the screen is
            // enabled.
            charView.GetComponent<Animator>().SetInteger("AnimationState", 0);
            ChangeAttributes();

            if (ShouldReloadBoxes)
            {
                CreateAllBoxes();
            }
        }

        private void CreateCharacter(CharacterView charView)
        {
            charView.EquipPlayChar(Classmate.Metadata);
            var charRectTrans = charView.gameObject.AddComponent<RectTransform>();
            
            // Passing false keeps local rather than world values, so the position and scale set
            // below are relative to the panel.
            charRectTrans.SetParent(charPanel.transform, false);
            charView.GetComponent<UnityEngine.Rendering.SortingGroup>().sortingOrder = 1;
            charRectTrans.localPosition = new Vector3(-12f, -37f, 0);
            charRectTrans.localScale = new Vector3(60.0f, 60.0f, 1.0f);
        }
        
        public abstract void RefreshView();
    }
}
