/*
 * Turns raw input-field changes into editing start and finish events. The first change opens an
 * editing session. The session ends on the field's own end-edit or after inactivityTime seconds
 * without further changes. A nullable timer shared by Update and the handlers holds the idle time.
 */
using System;
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;
using Zenject;

namespace UI.UIElements
{
    [RequireComponent(typeof(TMP_InputField))]
    public class EditingAwareTextField : MonoBehaviour
    {
        [FormerlySerializedAs("displayNameInput")] [SerializeField]
        private TMP_InputField textInput;

        public float inactivityTime = 3f;

        private bool editing;
        private bool interactable;

        /// <summary>
        /// Null means no countdown and Update does nothing; each change resets it to 0.
        /// </summary>
        private float? timer;

        public string Text
        {
            get => textInput.text;
            set => textInput.text = value;
        }

        public bool Interactable
        {
            get => interactable;
            set
            {
                if (!value)
                {
                    timer = null;
                }

                interactable = value;
                // The field's own interactable flag is applied after the next fixed update, not
                // immediately.
                StartCoroutine(ChangeInteractibility(value));
            }
        }

        private IEnumerator ChangeInteractibility(bool isInteractable)
        {
            yield return new WaitForFixedUpdate();
            textInput.interactable = isInteractable;
        }

        public event EventHandler EditingStartedEvent;

        public event EventHandler EditingFinishedEvent;
        public event EventHandler ValueChangedEvent;

        private void Start()
        {
            timer = null;
            textInput.onEndEdit.AddListener(a => OnEndEdit());
            textInput.onValueChanged.AddListener(a => OnValueChanged());
        }

        private void Update()
        {
            if (timer == null) return;
            timer += Time.deltaTime;
            // With the default of 3 seconds, a change at t=0 and none afterwards finishes editing
            // on the first frame past t=3.
            if (timer > inactivityTime)
            {
                OnEndEdit();
            }
        }

        private void OnValueChanged()
        {
            timer = 0;
            ValueChangedEvent?.Invoke(this, EventArgs.Empty);
            // ValueChangedEvent fires for every change, but EditingStartedEvent fires only for the
            // first change of a session.
            if (editing)
            {
                return;
            }

            editing = true;
            EditingStartedEvent?.Invoke(this, EventArgs.Empty);
        }

        private void OnEndEdit()
        {
            timer = null;
            // This guard stops the timeout and the field's end-edit from both raising
            // EditingFinishedEvent for the same session.
            if (!editing)
            {
                return;
            }

            editing = false;
            EditingFinishedEvent?.Invoke(this, EventArgs.Empty);
        }
    }
}
