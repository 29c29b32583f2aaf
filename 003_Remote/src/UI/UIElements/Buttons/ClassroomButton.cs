/*
 * Draws one classroom entry in a chooser list and keeps its look in step with a shared
 * choose-classroom model. Zenject passes the classroom and the model to Construct, which also
 * subscribes to the model's change event. Start writes the title and locks the entry if it is
 * already the chosen classroom. A press raises Clicked and locks the entry when the status is
 * CONFIRMED or PENDING; a later change to a different chosen classroom unlocks it again.
 */
using System;
using TMPro;
using UI.Behaviors;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Users;
using Users.Interfaces;
using Zenject;
using Object = UnityEngine.Object;

namespace UI.UIElements.Buttons
{
    public class ClassroomButton : MonoBehaviour, IPointerDownHandler
    {
        [SerializeField] private Button button;
        [SerializeField] private Color buttonColor;
        [SerializeField] private Color selectedButtonColor;
        [SerializeField] private Color selectedTextColor;
        [SerializeField] private Color textColor;
        [SerializeField] private TextMeshProUGUI title;
        private IClassroom classroom;

        private MainMenu.ChooseClassroom.ChooseClassroomModel model;

        [Inject]
        private void Construct(IClassroom classroom, MainMenu.ChooseClassroom.ChooseClassroomModel model)
        {
            this.classroom = classroom;
            this.model = model;
            gameObject.name += $" - {classroom.Name}";
            model.ChosenClassroomChangedEvent += OnClassroomChanged;
        }

        public event EventHandler<IClassroom> Clicked;

        public void OnPointerDown(PointerEventData eventData)
        {
            if (classroom == null)
            {
                // With no injected classroom there is nothing to report, so presses are ignored.
                return;
            }

            Clicked?.Invoke(this, classroom);
            if (classroom.ClassroomStatus == ClassroomStatus.CONFIRMED ||
                classroom.ClassroomStatus == ClassroomStatus.PENDING)
                Enabled = false;
        }

        public void Start()
        {
            if (classroom == null)
            {
                return;
            }

            title.text = classroom.Name;
            if (model.ChosenClassroom != null && model.ChosenClassroom.ID == classroom.ID)
            {
                Enabled = false;
            }
        }

        private void OnDestroy()
        {
            // Unsubscribing keeps the model from calling back into this destroyed button.
            model.ChosenClassroomChangedEvent -= OnClassroomChanged;
        }

        private void OnClassroomChanged(object sender, IClassroom newClassroom)
        {
            // Only a change to another classroom ID re-enables this entry; choosing this same
            // classroom leaves it as it is.
            if (classroom.ID == newClassroom.ID)
            {
                return;
            }

            Enabled = true;
        }

        /// <summary>
        /// The disabled state doubles as the selected look: false makes the button non-interactable
        /// and swaps in the selected button and text colors.
        /// </summary>
        private bool Enabled
        {
            get => button.interactable;
            set
            {
                button.interactable = value;
                button.image.color = value ? buttonColor : selectedButtonColor;
                title.color = value ? textColor : selectedTextColor;
            }
        }

        public class Factory : PlaceholderFactory<IClassroom, ClassroomButton>
        {
            [Inject]
            public Factory()
            {
            }
        }
    }
}
