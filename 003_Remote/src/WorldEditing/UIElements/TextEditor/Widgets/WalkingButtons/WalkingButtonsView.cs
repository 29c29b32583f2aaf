/*
 * Pair of walk/idle toggle buttons that mirror whether the optional AI controller has its AI
 * enabled. The walk button is selected when it is enabled, and the idle button when it is not. The
 * selected button is made non-interactable so it cannot be pressed again, and the other one stays
 * clickable. With no controller bound, Construct and OnDestroy return early and the buttons keep
 * their scene state. SetEnabled dims the whole group to alpha 0.4 when it is disabled.
 */
using AI;
using UnityEngine;
using Zenject;

namespace WorldEditing.UIElements.TextEditor.Widgets.WalkingButtons
{
    public class WalkingButtonsView : MonoBehaviour
    {
        [SerializeField] public CanvasGroup CanvasGroup;
        [SerializeField] public WalkIdleButton IdleBtn;
        [SerializeField] public WalkIdleButton WalkBtn;
        private IAiController aiController;

        //Used by Zenject => OptionalDependencies
        [Inject]
        public void Construct([InjectOptional] IAiController aiController)
        {
            if (aiController == null)
                return;
            
            this.aiController = aiController;
            UpdateWalkingButton();
            // The state is applied once before subscribing, so the buttons are correct even if
            // AIChangedEvent never fires.
            this.aiController.AIChangedEvent += OnAiChanged;
        }

        private void OnDestroy()
        {
            if (aiController == null)
                return;
            
            aiController.AIChangedEvent -= OnAiChanged;
        }

        public void SetEnabled(bool isEnabled)
        {
            // Returns early when interactability already matches, so the alpha is only rewritten
            // on a real change.
            if(CanvasGroup.interactable == isEnabled)
                return;
            
            CanvasGroup.interactable = isEnabled;
            CanvasGroup.alpha = isEnabled ? 1 : 0.4f;
        }
        
        private void OnAiChanged(object sender, System.EventArgs e)
        {
            UpdateWalkingButton();
        }

        private void UpdateWalkingButton()
        { 
            if (aiController.AIEnabled)
            {
                SelectButton(WalkBtn);
                DeselectButton(IdleBtn); 
            }
            else
            {
                SelectButton(IdleBtn);
                DeselectButton(WalkBtn);   
            }
        }

        /// <summary>
        /// Locking the selected button leaves the other one as the only way to switch state.
        /// </summary>
        private static void SelectButton(WalkIdleButton btn)
        {
            btn.Select();
            btn.interactable = false;
        }
        
        private static void DeselectButton(WalkIdleButton btn)
        {
            btn.Deselect();
            btn.interactable = true;
        }
    }
}
