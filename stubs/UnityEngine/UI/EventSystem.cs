// uGUI stand-in (replaces Unity's UnityEngine.EventSystems): EventSystem with the selection, input modules that dispatch pointer events; nothing is
// drawn, so raycasts meet only the object that the start's input names under the pointer.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public class EventSystem : UIBehaviour
    {
        private static EventSystem currentSystem;
        private GameObject selected;
        private bool selecting;

        public static EventSystem current
        {
            get
            {
                if (!currentSystem)
                {
                    // Asking for the current system when none exists builds a new EventSystem
                    // GameObject here, whereas Unity's EventSystem.current returns null.
                    currentSystem = new GameObject("EventSystem").AddComponent<EventSystem>();
                }
                return currentSystem;
            }
            set => currentSystem = value;
        }

        internal static EventSystem existing => currentSystem ? currentSystem : null;

        public bool sendNavigationEvents { get; set; } = true;
        /// <summary>
        /// Always true in this stub, while Unity's isFocused follows application focus.
        /// </summary>
        public bool isFocused => true;
        public bool alreadySelecting => selecting;
        public GameObject currentSelectedGameObject => selected;
        public BaseInputModule currentInputModule { get; private set; }
        public GameObject pointerOver { get; set; }

        public void SetSelectedGameObject(GameObject selected) => SetSelectedGameObject(selected, new BaseEventData(this));

        public void SetSelectedGameObject(GameObject value, BaseEventData pointer)
        {
            if (selecting)
            {
                Debug.LogError("EventSystem: cannot select " + value + " while another selection is under way.");
                return;
            }
            selecting = true;
            try
            {
                if (value != selected)
                {
                    ExecuteEvents.Execute(selected, pointer, ExecuteEvents.deselectHandler);
                    selected = value;
                    ExecuteEvents.Execute(selected, pointer, ExecuteEvents.selectHandler);
                }
            }
            finally
            {
                selecting = false;
            }
        }

        public bool IsPointerOverGameObject() => IsPointerOverGameObject(-1);

        public bool IsPointerOverGameObject(int pointerId) => currentInputModule != null && currentInputModule.IsPointerOverGameObject(pointerId);

        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
            foreach (var raycaster in FindObjectsOfType<BaseRaycaster>())
            {
                raycaster.Raycast(eventData, raycastResults);
            }
            // Results are ordered by distance alone; Unity's comparer first weighs raycaster
            // priorities, sorting layer and order, and depth.
            raycastResults.Sort((a, b) => a.distance.CompareTo(b.distance));
        }

        protected virtual void OnEnable()
        {
            if (!currentSystem)
            {
                currentSystem = this;
            }
        }

        protected virtual void OnDisable()
        {
            if (currentSystem == this)
            {
                currentSystem = null;
            }
        }

        protected virtual void Update()
        {
            if (current != this)
            {
                return;
            }
            // Only the first active and enabled module is processed. Unity also calls UpdateModule
            // on each module and asks ShouldActivateModule before switching, which this stub
            // skips.
            foreach (var module in GetComponents<BaseInputModule>())
            {
                if (module.isActiveAndEnabled)
                {
                    currentInputModule = module;
                    module.Process();
                    return;
                }
            }
        }
    }

    public abstract class BaseRaycaster : UIBehaviour
    {
        public abstract void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList);
    }

    public class BaseInput : UIBehaviour
    {
        /// <summary>
        /// Fixed at true here, whereas Unity's BaseInput reports Input.mousePresent.
        /// </summary>
        public virtual bool mousePresent => true;
        public virtual Vector2 mousePosition => Input.mousePosition;
        public virtual int touchCount => Input.touchCount;

        public virtual bool GetMouseButtonDown(int button) => Input.GetMouseButtonDown(button);

        public virtual bool GetMouseButtonUp(int button) => Input.GetMouseButtonUp(button);

        public virtual Touch GetTouch(int index) => Input.GetTouch(index);
    }

    public abstract class BaseInputModule : UIBehaviour
    {
        private BaseInput overrideInput;
        private BaseInput defaultInput;

        protected EventSystem eventSystem => EventSystem.current;

        public BaseInput inputOverride
        {
            get => overrideInput;
            set => overrideInput = value;
        }

        public BaseInput input
        {
            get
            {
                if (overrideInput)
                {
                    return overrideInput;
                }
                if (!defaultInput)
                {
                    defaultInput = GetComponent<BaseInput>();
                }
                if (!defaultInput)
                {
                    defaultInput = gameObject.AddComponent<BaseInput>();
                }
                return defaultInput;
            }
        }

        public abstract void Process();

        public virtual bool IsPointerOverGameObject(int pointerId) => false;

        protected virtual BaseEventData GetBaseEventData() => new BaseEventData(eventSystem);
    }

    public abstract class PointerInputModule : BaseInputModule
    {
        public const int kMouseLeftId = -1;

        protected Dictionary<int, PointerEventData> m_PointerData = new Dictionary<int, PointerEventData>();

        protected bool GetPointerData(int id, out PointerEventData data, bool create)
        {
            if (!m_PointerData.TryGetValue(id, out data) && create)
            {
                data = new PointerEventData(eventSystem) { pointerId = id };
                m_PointerData.Add(id, data);
                return true;
            }
            return false;
        }

        protected void RemovePointerData(PointerEventData data) => m_PointerData.Remove(data.pointerId);

        protected PointerEventData GetTouchPointerEventData(Touch input, out bool pressed, out bool released)
        {
            var created = GetPointerData(input.fingerId, out var data, true);
            data.Reset();
            pressed = created || input.phase == TouchPhase.Began;
            released = input.phase == TouchPhase.Canceled || input.phase == TouchPhase.Ended;
            data.delta = created ? Vector2.zero : input.position - data.position;
            data.position = input.position;
            data.button = PointerEventData.InputButton.Left;
            Raycast(data);
            return data;
        }

        /// <summary>
        /// Only left-button data is built; Unity's version returns a mouse state covering the left,
        /// right and middle buttons and the scroll delta.
        /// </summary>
        protected PointerEventData GetMousePointerEventData()
        {
            var created = GetPointerData(kMouseLeftId, out var data, true);
            data.Reset();
            var pos = input.mousePosition;
            data.delta = created ? Vector2.zero : pos - data.position;
            data.position = pos;
            data.button = PointerEventData.InputButton.Left;
            Raycast(data);
            return data;
        }

        private void Raycast(PointerEventData data)
        {
            var results = new List<RaycastResult>();
            eventSystem.RaycastAll(data, results);
            data.pointerCurrentRaycast = results.Count > 0 ? results[0] : default;
        }

        protected virtual void ProcessMove(PointerEventData pointerEvent)
        {
            var target = pointerEvent.pointerCurrentRaycast.gameObject;
            if (pointerEvent.pointerEnter == target)
            {
                return;
            }
            // Exit goes to the whole ancestor chain of the old target and enter to the whole chain
            // of the new one; Unity stops both at the ancestor they share.
            if (pointerEvent.pointerEnter != null)
            {
                ExecuteEvents.ExecuteHierarchy(pointerEvent.pointerEnter, pointerEvent, ExecuteEvents.pointerExitHandler);
                pointerEvent.hovered.Clear();
            }
            pointerEvent.pointerEnter = target;
            if (target != null)
            {
                pointerEvent.hovered.Add(target);
                ExecuteEvents.ExecuteHierarchy(target, pointerEvent, ExecuteEvents.pointerEnterHandler);
            }
        }

        protected virtual void ProcessDrag(PointerEventData pointerEvent)
        {
            // Only the dragging flag is set. There is no drag threshold and no begin-drag, drag,
            // end-drag or drop event, all of which Unity's module sends.
            pointerEvent.dragging = pointerEvent.pointerPress != null && pointerEvent.delta != Vector2.zero;
        }

        public override bool IsPointerOverGameObject(int pointerId) => m_PointerData.TryGetValue(pointerId, out var data) && data.pointerEnter != null;
    }

    public class StandaloneInputModule : PointerInputModule
    {
        public override void Process()
        {
            var usedEvent = SendUpdateEventToSelectedObject();
            // Touches are never processed here, and no move or cancel events are sent; Unity's
            // standalone module handles touch input and sends those events.
            if (input.touchCount == 0 && input.mousePresent)
            {
                ProcessMouseEvent();
            }
            if (eventSystem.sendNavigationEvents && !usedEvent)
            {
                SendSubmitEventToSelectedObject();
            }
        }

        protected bool SendUpdateEventToSelectedObject()
        {
            if (eventSystem.currentSelectedGameObject == null)
            {
                return false;
            }
            var data = GetBaseEventData();
            ExecuteEvents.Execute(eventSystem.currentSelectedGameObject, data, ExecuteEvents.updateSelectedHandler);
            return data.used;
        }

        protected bool SendSubmitEventToSelectedObject()
        {
            // Submit is read from the Return key only, where Unity reads the configured Submit
            // input button.
            if (eventSystem.currentSelectedGameObject == null || !Input.GetKeyDown(KeyCode.Return))
            {
                return false;
            }
            var data = GetBaseEventData();
            ExecuteEvents.Execute(eventSystem.currentSelectedGameObject, data, ExecuteEvents.submitHandler);
            return data.used;
        }

        protected void ProcessMouseEvent()
        {
            var data = GetMousePointerEventData();
            ProcessTouchPress(data, input.GetMouseButtonDown(0), input.GetMouseButtonUp(0));
            ProcessMove(data);
            ProcessDrag(data);
        }

        protected void ProcessTouchPress(PointerEventData pointerEvent, bool pressed, bool released)
        {
            var target = pointerEvent.pointerCurrentRaycast.gameObject;
            if (pressed)
            {
                pointerEvent.eligibleForClick = true;
                pointerEvent.pressPosition = pointerEvent.position;
                pointerEvent.pointerPressRaycast = pointerEvent.pointerCurrentRaycast;
                if (ExecuteEvents.GetEventHandler<ISelectHandler>(target) != eventSystem.currentSelectedGameObject)
                {
                    eventSystem.SetSelectedGameObject(null, pointerEvent);
                }
                var press = ExecuteEvents.ExecuteHierarchy(target, pointerEvent, ExecuteEvents.pointerDownHandler);
                pointerEvent.pointerPress = press ?? ExecuteEvents.GetEventHandler<IPointerClickHandler>(target);
                pointerEvent.rawPointerPress = target;
            }
            if (released)
            {
                ExecuteEvents.Execute(pointerEvent.pointerPress, pointerEvent, ExecuteEvents.pointerUpHandler);
                if (pointerEvent.eligibleForClick && pointerEvent.pointerPress != null && pointerEvent.pointerPress == ExecuteEvents.GetEventHandler<IPointerClickHandler>(target))
                {
                    // Each click here adds one to clickCount. Unity instead sets the count on
                    // press, restarting at 1 unless the same object was pressed again within 0.3
                    // seconds.
                    pointerEvent.clickCount++;
                    pointerEvent.clickTime = Time.time;
                    ExecuteEvents.Execute(pointerEvent.pointerPress, pointerEvent, ExecuteEvents.pointerClickHandler);
                }
                pointerEvent.eligibleForClick = false;
                pointerEvent.pointerPress = null;
                pointerEvent.rawPointerPress = null;
            }
        }
    }
}
