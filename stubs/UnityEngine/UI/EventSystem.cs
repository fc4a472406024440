// Part of the Unity engine stand-in: UnityEngine.EventSystems EventSystem (pointer -> events), input modules, raycasters, UIBehaviour, EventTrigger.
using System;
using System.Collections.Generic;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
        protected virtual void Awake() { }
        protected virtual void OnEnable() { }
        protected virtual void Start() { }
        protected virtual void OnDisable() { }
        protected virtual void OnDestroy() { }
        public virtual bool IsActive() { return isActiveAndEnabled; }
        public bool IsDestroyed() { return this == null; }
        protected virtual void OnRectTransformDimensionsChange() { }
        protected virtual void OnTransformParentChanged() { }
        protected virtual void OnCanvasGroupChanged() { }
        protected virtual void OnCanvasHierarchyChanged() { }
    }

    public abstract class BaseRaycaster : UIBehaviour
    {
        public abstract Camera eventCamera { get; }
        public virtual int sortOrderPriority { get { return int.MinValue; } }
        public virtual int renderOrderPriority { get { return int.MinValue; } }
        public abstract void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList);
    }

    /// Plain components: the stand-in has no 3D/2D physics event raycasting (no script relies on it).
    public class PhysicsRaycaster : BaseRaycaster
    {
        public LayerMask eventMask { get; set; }
        /// <summary>
        /// Always Camera.main here; Unity's PhysicsRaycaster uses a Camera on its own object first
        /// and falls back to Camera.main only when there is none.
        /// </summary>
        public override Camera eventCamera { get { return Camera.main; } }
        public override void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList) { }
    }
    public class Physics2DRaycaster : PhysicsRaycaster { }

    public abstract class BaseInputModule : UIBehaviour
    {
        /// <summary>
        /// Resolves to EventSystem.current on every read, whereas Unity's module uses the
        /// EventSystem on its own object, found when the module is enabled.
        /// </summary>
        protected EventSystem eventSystem { get { return EventSystem.current; } }
        /// <summary>
        /// Does nothing and need not be overridden, unlike Unity's abstract Process;
        /// EventSystem.Update never calls it.
        /// </summary>
        public virtual void Process() { }
        public virtual bool IsModuleSupported() { return true; }
        public virtual bool ShouldActivateModule() { return enabled && gameObject.activeInHierarchy; }
        public virtual void ActivateModule() { }
        public virtual void DeactivateModule() { }
        public virtual void UpdateModule() { }
        /// <summary>
        /// Asks EventSystem.current, which ignores the id; Unity's base module returns false, and
        /// its pointer modules look up the data for that pointer.
        /// </summary>
        public virtual bool IsPointerOverGameObject(int pointerId) { return EventSystem.current != null && EventSystem.current.IsPointerOverGameObject(pointerId); }
    }

    public abstract class PointerInputModule : BaseInputModule
    {
        public const int kMouseLeftId = -1, kMouseRightId = -2, kMouseMiddleId = -3, kFakeTouchesId = -4;
    }

    /// The pointer work is done by EventSystem.Update; this component carries the module's settings only.
    public class StandaloneInputModule : PointerInputModule
    {
        public string horizontalAxis { get; set; } = "Horizontal";
        public string verticalAxis { get; set; } = "Vertical";
        public string submitButton { get; set; } = "Submit";
        public string cancelButton { get; set; } = "Cancel";
        public float inputActionsPerSecond { get; set; } = 10f;
        public float repeatDelay { get; set; } = 0.5f;
        public bool forceModuleActive { get; set; }
    }

    [RequireComponent(typeof(EventSystem))]
    public class TouchInputModule : PointerInputModule { }

    /// Turns Input's pointer (or StandIn.PointerTarget) into pointer, drag and selection events each frame, as Unity's
    /// EventSystem with a StandaloneInputModule does.
    public class EventSystem : UIBehaviour
    {
        static readonly List<EventSystem> s_Systems = new List<EventSystem>();
        public static EventSystem current
        {
            get { return s_Systems.Count > 0 ? s_Systems[0] : null; }
            set { int i = s_Systems.IndexOf(value); if (i > 0) { s_Systems.RemoveAt(i); s_Systems.Insert(0, value); } }
        }

        [SerializeField] GameObject m_FirstSelected;
        [SerializeField] bool m_sendNavigationEvents = true;
        [SerializeField] int m_DragThreshold = 10;
        GameObject m_CurrentSelected;
        bool m_SelectionGuard;
        PointerEventData m_Pointer;
        int m_Own;
        bool m_WasDown;
        const float kClickInterval = 0.3f;

        public GameObject firstSelectedGameObject { get { return m_FirstSelected; } set { m_FirstSelected = value; } }
        public bool sendNavigationEvents { get { return m_sendNavigationEvents; } set { m_sendNavigationEvents = value; } }
        public int pixelDragThreshold { get { return m_DragThreshold; } set { m_DragThreshold = value; } }
        public GameObject currentSelectedGameObject { get { return m_CurrentSelected; } }
        [Obsolete] public GameObject lastSelectedGameObject { get { return null; } }
        public bool alreadySelecting { get { return m_SelectionGuard; } }
        /// <summary>
        /// Always true because application focus changes are not tracked, unlike Unity.
        /// </summary>
        public bool isFocused { get { return true; } }
        /// <summary>
        /// Returns the first BaseInputModule component on this object, looked up on each call
        /// whether or not it is enabled; Unity keeps a current module chosen from those that are
        /// supported and ask to be active.
        /// </summary>
        public BaseInputModule currentInputModule { get { return GetComponent<BaseInputModule>(); } }

        protected override void OnEnable() { base.OnEnable(); s_Systems.Add(this); }
        protected override void OnDisable() { s_Systems.Remove(this); base.OnDisable(); }
        /// <summary>
        /// The first selected object is set once here; in Unity the input module selects it when
        /// the module activates.
        /// </summary>
        protected override void Start() { base.Start(); if (m_FirstSelected != null && m_CurrentSelected == null) SetSelectedGameObject(m_FirstSelected); }

        public void SetSelectedGameObject(GameObject selected) { SetSelectedGameObject(selected, new BaseEventData(this)); }
        public void SetSelectedGameObject(GameObject selected, BaseEventData pointer)
        {
            if (m_SelectionGuard) { Debug.LogError("Attempting to select " + selected + "while already selecting an object."); return; }
            m_SelectionGuard = true;
            try
            {
                if (selected == m_CurrentSelected) return;
                ExecuteEvents.Execute(m_CurrentSelected, pointer, ExecuteEvents.deselectHandler);
                m_CurrentSelected = selected;
                ExecuteEvents.Execute(m_CurrentSelected, pointer, ExecuteEvents.selectHandler);
            }
            finally { m_SelectionGuard = false; }
        }

        public bool IsPointerOverGameObject() { return IsPointerOverGameObject(-1); }
        /// <summary>
        /// The pointer id is ignored: the answer is whether the single tracked pointer was over
        /// anything at its last update.
        /// </summary>
        public bool IsPointerOverGameObject(int pointerId) { return m_Pointer != null && m_Pointer.pointerEnter != null; }

        /// <summary>
        /// Unity queries every registered raycaster and sorts their hits; this stub only clears the
        /// list and fills it from GraphicRaycaster.RaycastScene at the pointer position.
        /// </summary>
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
            GraphicRaycaster.RaycastScene(eventData.position, raycastResults);
        }

        /// <summary>
        /// Not a Unity member: shifts a screen point so the screen centre becomes the origin, e.g.
        /// (100, 50) on an 800x600 screen gives (-300, -250).
        /// </summary>
        public static Vector2 ScreenToWorld(Vector2 screen) { return new Vector2(screen.x - Screen.width * 0.5f, screen.y - Screen.height * 0.5f); }

        public override string ToString() { return "<b>Selected:</b>" + currentSelectedGameObject; }

        // ---- pointer processing --------------------------------------------------------------------------------
        protected virtual void Update()
        {
            if (current != this) return;
            Vector2 pos; bool down, pressed, released;
            // Reads only the first touch, or otherwise the left mouse button; no scroll, move,
            // submit or cancel events are sent and sendNavigationEvents has no effect, unlike
            // Unity's StandaloneInputModule.
            if (Input.touchCount > 0)
            {
                var t = Input.GetTouch(0);
                pos = t.position;
                pressed = t.phase == TouchPhase.Began;
                released = t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled;
                down = !released;
            }
            else
            {
                pos = Input.mousePosition;
                down = Input.GetMouseButton(0);
                pressed = Input.GetMouseButtonDown(0) || (down && !m_WasDown);
                released = Input.GetMouseButtonUp(0) || (!down && m_WasDown);
            }
            m_WasDown = down && !released;

            if (UIUtil.Reown(this, ref m_Own)) m_Pointer = null;
            if (m_Pointer == null) { m_Pointer = new PointerEventData(this); m_Pointer.position = pos; }
            var data = m_Pointer;
            data.Reset();
            data.delta = pos - data.position;
            data.position = pos;
            data.button = PointerEventData.InputButton.Left;
            data.scrollDelta = Vector2.zero;

            var hit = FindTarget(data);
            data.pointerCurrentRaycast = hit;
            GameObject over = hit.gameObject;

            if (pressed) Press(data, over);
            if (released) Release(data, over);
            if (!released) HandleEnterExit(data, over);
            if (!pressed && !released && down) Drag(data);
            if (m_CurrentSelected != null) ExecuteEvents.Execute(m_CurrentSelected, new BaseEventData(this), ExecuteEvents.updateSelectedHandler);
        }

        RaycastResult FindTarget(PointerEventData data)
        {
            var target = StandIn.PointerTarget;
            if (target != null)
            {
                var world = ScreenToWorld(data.position);
                return new RaycastResult { gameObject = target, screenPosition = data.position, worldPosition = new Vector3(world.x, world.y, target.transform.position.z), worldNormal = Vector3.back };
            }
            var results = new List<RaycastResult>();
            RaycastAll(data, results);
            return results.Count > 0 ? results[0] : new RaycastResult();
        }

        void Press(PointerEventData data, GameObject over)
        {
            data.eligibleForClick = true;
            data.delta = Vector2.zero;
            data.dragging = false;
            data.useDragThreshold = true;
            data.pressPosition = data.position;
            data.pointerPressRaycast = data.pointerCurrentRaycast;

            // a press elsewhere deselects the selection unless the pressed object takes it
            if (ExecuteEvents.GetEventHandler<ISelectHandler>(over) != m_CurrentSelected) SetSelectedGameObject(null, data);

            HandleEnterExit(data, over);
            GameObject pressHandler = ExecuteEvents.ExecuteHierarchy(over, data, ExecuteEvents.pointerDownHandler);
            if (pressHandler == null) pressHandler = ExecuteEvents.GetEventHandler<IPointerClickHandler>(over);

            float now = Time.unscaledTime;
            if (pressHandler != null && pressHandler == data.lastPress && now - data.clickTime < kClickInterval) data.clickCount++;
            else data.clickCount = 1;
            data.clickTime = now;

            data.pointerPress = pressHandler;
            data.rawPointerPress = over;
            data.pointerDrag = ExecuteEvents.GetEventHandler<IDragHandler>(over);
            if (data.pointerDrag != null) ExecuteEvents.Execute(data.pointerDrag, data, ExecuteEvents.initializePotentialDrag);
        }

        void Release(PointerEventData data, GameObject over)
        {
            if (!data.dragging && data.pointerDrag != null && data.delta.sqrMagnitude > 0f) Drag(data);
            ExecuteEvents.Execute(data.pointerPress, data, ExecuteEvents.pointerUpHandler);
            GameObject clickHandler = ExecuteEvents.GetEventHandler<IPointerClickHandler>(over);
            if (data.pointerPress != null && data.pointerPress == clickHandler && data.eligibleForClick)
                ExecuteEvents.Execute(data.pointerPress, data, ExecuteEvents.pointerClickHandler);
            else if (data.pointerDrag != null && data.dragging)
                ExecuteEvents.ExecuteHierarchy(over, data, ExecuteEvents.dropHandler);

            data.eligibleForClick = false;
            data.pointerPress = null;
            data.rawPointerPress = null;
            if (data.pointerDrag != null && data.dragging) ExecuteEvents.Execute(data.pointerDrag, data, ExecuteEvents.endDragHandler);
            data.dragging = false;
            data.pointerDrag = null;

            // a touch (or a host tap) leaves the screen: the pointer exits what it was over
            if (Input.touchCount > 0 || StandIn.PointerTarget != null) HandleEnterExit(data, null);
            else if (over != data.pointerEnter) { HandleEnterExit(data, null); HandleEnterExit(data, over); }
        }

        void Drag(PointerEventData data)
        {
            if (data.pointerDrag == null) return;
            if (!data.dragging)
            {
                float threshold = data.useDragThreshold ? m_DragThreshold : 0f;
                if ((data.pressPosition - data.position).sqrMagnitude < threshold * threshold) return;
                ExecuteEvents.Execute(data.pointerDrag, data, ExecuteEvents.beginDragHandler);
                data.dragging = true;
            }
            if (data.pointerPress != data.pointerDrag)
            {
                ExecuteEvents.Execute(data.pointerPress, data, ExecuteEvents.pointerUpHandler);
                data.eligibleForClick = false;
                data.pointerPress = null;
                data.rawPointerPress = null;
            }
            // Once dragging, a drag event goes out every frame even with zero delta; Unity's
            // pointer module skips drag processing on frames where the pointer does not move.
            if (data.delta.sqrMagnitude > 0f || data.dragging) ExecuteEvents.Execute(data.pointerDrag, data, ExecuteEvents.dragHandler);
        }

        void HandleEnterExit(PointerEventData data, GameObject newEnter)
        {
            if (newEnter == null || data.pointerEnter == null)
            {
                foreach (var h in data.hovered.ToArray()) ExecuteEvents.Execute(h, data, ExecuteEvents.pointerExitHandler);
                data.hovered.Clear();
                if (newEnter == null) { data.pointerEnter = null; return; }
            }
            if (data.pointerEnter == newEnter) return;

            Transform common = null;
            if (data.pointerEnter != null)
                for (var a = data.pointerEnter.transform; a != null && common == null; a = a.parent)
                    if (newEnter.transform.IsChildOf(a)) common = a;

            if (data.pointerEnter != null)
                for (var t = data.pointerEnter.transform; t != null && t != common; t = t.parent)
                {
                    ExecuteEvents.Execute(t.gameObject, data, ExecuteEvents.pointerExitHandler);
                    data.hovered.Remove(t.gameObject);
                }
            data.pointerEnter = newEnter;
            for (var t = newEnter.transform; t != null && t != common; t = t.parent)
            {
                ExecuteEvents.Execute(t.gameObject, data, ExecuteEvents.pointerEnterHandler);
                data.hovered.Add(t.gameObject);
            }
        }
    }

    public enum EventTriggerType
    {
        PointerEnter = 0, PointerExit = 1, PointerDown = 2, PointerUp = 3, PointerClick = 4, Drag = 5, Drop = 6, Scroll = 7,
        UpdateSelected = 8, Select = 9, Deselect = 10, Move = 11, InitializePotentialDrag = 12, BeginDrag = 13, EndDrag = 14, Submit = 15, Cancel = 16
    }

    /// Receives every event and fires the entries of its type; subclasses override the On* methods.
    public class EventTrigger : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IDragHandler, IDropHandler, IPointerDownHandler,
        IPointerUpHandler, IPointerClickHandler, ISelectHandler, IDeselectHandler, IScrollHandler, IMoveHandler, IUpdateSelectedHandler,
        IInitializePotentialDragHandler, IBeginDragHandler, IEndDragHandler, ISubmitHandler, ICancelHandler
    {
        [Serializable] public class TriggerEvent : Events.UnityEvent<BaseEventData> { }
        [Serializable]
        public class Entry
        {
            public EventTriggerType eventID = EventTriggerType.PointerClick;
            public TriggerEvent callback = new TriggerEvent();
        }

        List<Entry> m_Delegates;
        int m_Own;
        protected EventTrigger() { }
        // a clone gets the entries (their event types) but not the listeners added at run time, as in Unity
        public List<Entry> triggers
        {
            get
            {
                if (UIUtil.Reown(this, ref m_Own))
                {
                    var copy = new List<Entry>();
                    if (m_Delegates != null) foreach (var e in m_Delegates) copy.Add(new Entry { eventID = e.eventID });
                    m_Delegates = copy;
                }
                return m_Delegates;
            }
            set { var t = triggers; m_Delegates = value; }
        }
        [Obsolete] public List<Entry> delegates { get { return triggers; } set { triggers = value; } }

        void Fire(EventTriggerType id, BaseEventData eventData)
        {
            foreach (var e in triggers.ToArray())
                if (e.eventID == id && e.callback != null) e.callback.Invoke(eventData);
        }

        public virtual void OnPointerEnter(PointerEventData eventData) { Fire(EventTriggerType.PointerEnter, eventData); }
        public virtual void OnPointerExit(PointerEventData eventData) { Fire(EventTriggerType.PointerExit, eventData); }
        public virtual void OnDrag(PointerEventData eventData) { Fire(EventTriggerType.Drag, eventData); }
        public virtual void OnDrop(PointerEventData eventData) { Fire(EventTriggerType.Drop, eventData); }
        public virtual void OnPointerDown(PointerEventData eventData) { Fire(EventTriggerType.PointerDown, eventData); }
        public virtual void OnPointerUp(PointerEventData eventData) { Fire(EventTriggerType.PointerUp, eventData); }
        public virtual void OnPointerClick(PointerEventData eventData) { Fire(EventTriggerType.PointerClick, eventData); }
        public virtual void OnSelect(BaseEventData eventData) { Fire(EventTriggerType.Select, eventData); }
        public virtual void OnDeselect(BaseEventData eventData) { Fire(EventTriggerType.Deselect, eventData); }
        public virtual void OnScroll(PointerEventData eventData) { Fire(EventTriggerType.Scroll, eventData); }
        public virtual void OnMove(AxisEventData eventData) { Fire(EventTriggerType.Move, eventData); }
        public virtual void OnUpdateSelected(BaseEventData eventData) { Fire(EventTriggerType.UpdateSelected, eventData); }
        public virtual void OnInitializePotentialDrag(PointerEventData eventData) { Fire(EventTriggerType.InitializePotentialDrag, eventData); }
        public virtual void OnBeginDrag(PointerEventData eventData) { Fire(EventTriggerType.BeginDrag, eventData); }
        public virtual void OnEndDrag(PointerEventData eventData) { Fire(EventTriggerType.EndDrag, eventData); }
        public virtual void OnSubmit(BaseEventData eventData) { Fire(EventTriggerType.Submit, eventData); }
        public virtual void OnCancel(BaseEventData eventData) { Fire(EventTriggerType.Cancel, eventData); }
    }
}
