// Part of the Unity engine stand-in: UnityEngine.UI InputField, Dropdown and ScrollRect.
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// Text entry without a keyboard: text is set by code (or the host), validated by contentType and
    /// characterLimit and shown in textComponent; focus comes from a click or selection, onEndEdit on losing it.
    public class InputField : Selectable, IUpdateSelectedHandler, IBeginDragHandler, IDragHandler, IEndDragHandler, IPointerClickHandler, ISubmitHandler, ICanvasElement
    {
        public enum ContentType { Standard, Autocorrected, IntegerNumber, DecimalNumber, Alphanumeric, Name, EmailAddress, Password, Pin, Custom }
        public enum InputType { Standard, AutoCorrect, Password }
        public enum CharacterValidation { None, Integer, Decimal, Alphanumeric, Name, EmailAddress }
        public enum LineType { SingleLine, MultiLineSubmit, MultiLineNewline }
        public delegate char OnValidateInput(string text, int charIndex, char addedChar);
        [Serializable] public class SubmitEvent : UnityEvent<string> { }
        [Serializable] public class EndEditEvent : UnityEvent<string> { }
        [Serializable] public class OnChangeEvent : UnityEvent<string> { }

        [SerializeField] protected Text m_TextComponent;
        [SerializeField] protected Graphic m_Placeholder;
        [SerializeField] ContentType m_ContentType = ContentType.Standard;
        [SerializeField] int m_CharacterLimit;
        SubmitEvent m_EndEdit;
        OnChangeEvent m_Changed;
        OnValidateInput m_Validate;
        int m_Own;
        void Own() { if (UIUtil.Reown(this, ref m_Own)) { m_EndEdit = new SubmitEvent(); m_Changed = new OnChangeEvent(); m_Validate = null; } }
        SubmitEvent m_OnEndEdit { get { Own(); return m_EndEdit; } }
        OnChangeEvent m_OnValueChanged { get { Own(); return m_Changed; } }
        [SerializeField] protected string m_Text = string.Empty;
        bool m_Focused;
        protected InputField() { }

        public Text textComponent { get { return m_TextComponent; } set { m_TextComponent = value; UpdateLabel(); } }
        public Graphic placeholder { get { return m_Placeholder; } set { m_Placeholder = value; UpdateLabel(); } }
        public int characterLimit { get { return m_CharacterLimit; } set { m_CharacterLimit = Math.Max(0, value); SetText(m_Text, true); } }
        public ContentType contentType { get { return m_ContentType; } set { m_ContentType = value; EnforceContentType(); } }
        /// <summary>
        /// In this stub, setting lineType, inputType, keyboardType or characterValidation leaves
        /// contentType as it was. Unity switches contentType to Custom when any of them is set.
        /// </summary>
        public LineType lineType { get; set; } = LineType.SingleLine;
        public InputType inputType { get; set; } = InputType.Standard;
        public TouchScreenKeyboardType keyboardType { get; set; } = TouchScreenKeyboardType.Default;
        public CharacterValidation characterValidation { get; set; } = CharacterValidation.None;
        public bool multiLine { get { return lineType != LineType.SingleLine; } }
        public bool readOnly { get; set; }
        public bool shouldHideMobileInput { get; set; }
        public bool shouldActivateOnSelect { get; set; } = true;
        public char asteriskChar { get; set; } = '*';
        public float caretBlinkRate { get; set; } = 0.85f;
        public int caretWidth { get; set; } = 1;
        public bool customCaretColor { get; set; }
        public Color caretColor { get; set; } = new Color(50f / 255f, 50f / 255f, 50f / 255f, 1f);
        public Color selectionColor { get; set; } = new Color(168f / 255f, 206f / 255f, 255f / 255f, 192f / 255f);
        /// <summary>
        /// Here caretPosition and the two selection positions take any value and move
        /// independently. In Unity, setting caretPosition moves both selection ends, and each end
        /// is clamped to the text length.
        /// </summary>
        public int caretPosition { get; set; }
        public int selectionAnchorPosition { get; set; }
        public int selectionFocusPosition { get; set; }
        public bool isFocused { get { return m_Focused; } }
        public bool wasCanceled { get; private set; }
        public OnValidateInput onValidateInput { get { Own(); return m_Validate; } set { Own(); m_Validate = value; } }
        public SubmitEvent onEndEdit { get { return m_OnEndEdit; } set { Own(); m_EndEdit = value; } }
        public OnChangeEvent onValueChanged { get { return m_OnValueChanged; } set { Own(); m_Changed = value; } }
        [Obsolete] public OnChangeEvent onValueChange { get { return onValueChanged; } set { onValueChanged = value; } }
        public string text { get { return m_Text; } set { SetText(value, true); } }
        public void SetTextWithoutNotify(string input) { SetText(input, false); }

        void EnforceContentType()
        {
            switch (m_ContentType)
            {
                case ContentType.Standard: inputType = InputType.Standard; keyboardType = TouchScreenKeyboardType.Default; characterValidation = CharacterValidation.None; break;
                case ContentType.Autocorrected: inputType = InputType.AutoCorrect; keyboardType = TouchScreenKeyboardType.Default; characterValidation = CharacterValidation.None; break;
                case ContentType.IntegerNumber: lineType = LineType.SingleLine; inputType = InputType.Standard; keyboardType = TouchScreenKeyboardType.NumberPad; characterValidation = CharacterValidation.Integer; break;
                case ContentType.DecimalNumber: lineType = LineType.SingleLine; inputType = InputType.Standard; keyboardType = TouchScreenKeyboardType.NumbersAndPunctuation; characterValidation = CharacterValidation.Decimal; break;
                case ContentType.Alphanumeric: lineType = LineType.SingleLine; inputType = InputType.Standard; keyboardType = TouchScreenKeyboardType.ASCIICapable; characterValidation = CharacterValidation.Alphanumeric; break;
                case ContentType.Name: lineType = LineType.SingleLine; inputType = InputType.Standard; keyboardType = TouchScreenKeyboardType.NamePhonePad; characterValidation = CharacterValidation.Name; break;
                case ContentType.EmailAddress: lineType = LineType.SingleLine; inputType = InputType.Standard; keyboardType = TouchScreenKeyboardType.EmailAddress; characterValidation = CharacterValidation.EmailAddress; break;
                case ContentType.Password: lineType = LineType.SingleLine; inputType = InputType.Password; keyboardType = TouchScreenKeyboardType.Default; characterValidation = CharacterValidation.None; break;
                case ContentType.Pin: lineType = LineType.SingleLine; inputType = InputType.Password; keyboardType = TouchScreenKeyboardType.NumberPad; characterValidation = CharacterValidation.Integer; break;
            }
            UpdateLabel();
        }

        protected char Validate(string text, int pos, char ch)
        {
            switch (characterValidation)
            {
                case CharacterValidation.Integer:
                    if (ch >= '0' && ch <= '9') return ch;
                    return ch == '-' && pos == 0 && text.IndexOf('-') < 0 ? ch : '\0';
                case CharacterValidation.Decimal:
                    if (ch >= '0' && ch <= '9') return ch;
                    if (ch == '.' && text.IndexOf('.') < 0) return ch;
                    return ch == '-' && pos == 0 && text.IndexOf('-') < 0 ? ch : '\0';
                case CharacterValidation.Alphanumeric:
                    return char.IsLetterOrDigit(ch) && ch < 128 ? ch : '\0';
                case CharacterValidation.Name:
                    return char.IsLetter(ch) || ch == ' ' || ch == '\'' ? ch : '\0';
                case CharacterValidation.EmailAddress:
                    return ch > ' ' && ch < 127 && "()<>,;:\\\"[]".IndexOf(ch) < 0 ? ch : '\0';
            }
            return ch;
        }

        void SetText(string value, bool sendCallback)
        {
            value = (value ?? "").Replace("\0", "");
            if (lineType == LineType.SingleLine) value = value.Replace("\n", "").Replace("\t", "");
            string result;
            if (onValidateInput != null || characterValidation != CharacterValidation.None)
            {
                var sb = new StringBuilder();
                foreach (char c in value)
                {
                    if (m_CharacterLimit > 0 && sb.Length >= m_CharacterLimit) break;
                    char v = onValidateInput != null ? onValidateInput(sb.ToString(), sb.Length, c) : Validate(sb.ToString(), sb.Length, c);
                    if (v != '\0') sb.Append(v);
                }
                result = sb.ToString();
            }
            else result = m_CharacterLimit > 0 && value.Length > m_CharacterLimit ? value.Substring(0, m_CharacterLimit) : value;
            if (result == m_Text) { UpdateLabel(); return; }
            m_Text = result;
            caretPosition = selectionAnchorPosition = selectionFocusPosition = m_Text.Length;
            UpdateLabel();
            if (sendCallback) m_OnValueChanged.Invoke(m_Text);
        }

        public void ForceLabelUpdate() { UpdateLabel(); }
        protected void UpdateLabel()
        {
            if (m_Placeholder != null) m_Placeholder.enabled = string.IsNullOrEmpty(m_Text);
            if (m_TextComponent == null) return;
            m_TextComponent.text = inputType == InputType.Password ? new string(asteriskChar, m_Text.Length) : m_Text;
        }

        protected override void OnEnable() { base.OnEnable(); if (m_Text == null) m_Text = string.Empty; UpdateLabel(); }
        protected override void OnDisable() { m_Focused = false; base.OnDisable(); }

        public void ActivateInputField()
        {
            if (m_TextComponent == null && UIUtil.Get<Text>(this) == null && !IsActive()) return;
            if (!IsActive() || !IsInteractable()) return;
            // Focus is given at once here. Unity defers the activation to its next update.
            m_Focused = true;
            wasCanceled = false;
            MoveTextEnd(false);
        }
        public void DeactivateInputField()
        {
            if (!m_Focused) return;
            m_Focused = false;
            m_OnEndEdit.Invoke(m_Text);
        }
        public void MoveTextEnd(bool shift) { caretPosition = selectionFocusPosition = m_Text.Length; if (!shift) selectionAnchorPosition = caretPosition; }
        public void MoveTextStart(bool shift) { caretPosition = selectionFocusPosition = 0; if (!shift) selectionAnchorPosition = 0; }
        /// <summary>
        /// These canvas callbacks are empty, so no caret or selection highlight is built. Unity
        /// builds that geometry in Rebuild.
        /// </summary>
        public virtual void Rebuild(CanvasUpdate update) { }
        public virtual void LayoutComplete() { }
        public virtual void GraphicUpdateComplete() { }

        public override void OnSelect(BaseEventData eventData) { base.OnSelect(eventData); if (shouldActivateOnSelect) ActivateInputField(); }
        public override void OnDeselect(BaseEventData eventData) { DeactivateInputField(); base.OnDeselect(eventData); }
        public virtual void OnPointerClick(PointerEventData eventData) { if (eventData.button == PointerEventData.InputButton.Left) ActivateInputField(); }
        public virtual void OnSubmit(BaseEventData eventData) { if (IsActive() && IsInteractable() && !m_Focused) ActivateInputField(); }
        /// <summary>
        /// Key events are ignored here, so a selected field never takes typed input. Unity edits
        /// the text from queued key events in this handler.
        /// </summary>
        public virtual void OnUpdateSelected(BaseEventData eventData) { }
        /// <summary>
        /// The drag handlers do nothing in this stub. In Unity, dragging extends the text
        /// selection.
        /// </summary>
        public virtual void OnBeginDrag(PointerEventData eventData) { }
        public virtual void OnDrag(PointerEventData eventData) { }
        public virtual void OnEndDrag(PointerEventData eventData) { }
    }

    /// A value picked from options; the caption shows the chosen option. The drop-down list itself is not built.
    public class Dropdown : Selectable, IPointerClickHandler, ISubmitHandler, ICancelHandler
    {
        [Serializable]
        public class OptionData
        {
            public string text { get; set; }
            public Sprite image { get; set; }
            public OptionData() { }
            public OptionData(string text) { this.text = text; }
            public OptionData(Sprite image) { this.image = image; }
            public OptionData(string text, Sprite image) { this.text = text; this.image = image; }
        }
        [Serializable]
        public class OptionDataList { public List<OptionData> options { get; set; } = new List<OptionData>(); }
        [Serializable] public class DropdownEvent : UnityEvent<int> { }

        OptionDataList m_OptionList = new OptionDataList();
        DropdownEvent m_Event;
        int m_Own;
        void Own()
        {
            if (!UIUtil.Reown(this, ref m_Own)) return;
            var copy = new OptionDataList();
            if (m_OptionList != null) foreach (var o in m_OptionList.options) copy.options.Add(new OptionData(o.text, o.image));
            m_OptionList = copy;
            m_Event = new DropdownEvent();
        }
        OptionDataList m_Options { get { Own(); return m_OptionList; } }
        DropdownEvent m_OnValueChanged { get { Own(); return m_Event; } }
        [SerializeField] int m_Value;
        bool m_Expanded;
        protected Dropdown() { }

        public RectTransform template { get; set; }
        public Text captionText { get; set; }
        public Image captionImage { get; set; }
        public Text itemText { get; set; }
        public Image itemImage { get; set; }
        public float alphaFadeSpeed { get; set; } = 0.15f;
        public List<OptionData> options { get { return m_Options.options; } set { m_Options.options = value; RefreshShownValue(); } }
        public DropdownEvent onValueChanged { get { return m_OnValueChanged; } set { Own(); m_Event = value; } }
        public int value { get { return m_Value; } set { Set(value, true); } }
        public void SetValueWithoutNotify(int input) { Set(input, false); }
        void Set(int v, bool send)
        {
            if (v == m_Value || options.Count == 0) return;
            m_Value = Mathf.Clamp(v, 0, options.Count - 1);
            RefreshShownValue();
            if (send) m_OnValueChanged.Invoke(m_Value);
        }

        protected override void Awake() { base.Awake(); RefreshShownValue(); }
        public void RefreshShownValue()
        {
            OptionData data = m_Value >= 0 && m_Value < options.Count ? options[m_Value] : new OptionData();
            if (captionText != null) captionText.text = data.text ?? "";
            if (captionImage != null) { captionImage.sprite = data.image; captionImage.enabled = data.image != null; }
        }
        public void AddOptions(List<OptionData> opts) { options.AddRange(opts); RefreshShownValue(); }
        public void AddOptions(List<string> opts) { foreach (var s in opts) options.Add(new OptionData(s)); RefreshShownValue(); }
        public void AddOptions(List<Sprite> opts) { foreach (var s in opts) options.Add(new OptionData(s)); RefreshShownValue(); }
        public void ClearOptions() { options.Clear(); m_Value = 0; RefreshShownValue(); }
        public bool IsExpanded { get { return m_Expanded; } }
        public void Show() { if (IsActive() && IsInteractable()) m_Expanded = true; }
        public void Hide() { m_Expanded = false; }
        public virtual void OnPointerClick(PointerEventData eventData) { Show(); }
        public virtual void OnSubmit(BaseEventData eventData) { Show(); }
        public virtual void OnCancel(BaseEventData eventData) { Hide(); }
    }

    /// Scroll view: dragging moves content inside the viewport, with elastic/clamped bounds and inertia.
    [DisallowMultipleComponent, RequireComponent(typeof(RectTransform))]
    public class ScrollRect : UIBehaviour, IInitializePotentialDragHandler, IBeginDragHandler, IEndDragHandler, IDragHandler, IScrollHandler, ICanvasElement, ILayoutElement, ILayoutGroup
    {
        public enum MovementType { Unrestricted, Elastic, Clamped }
        public enum ScrollbarVisibility { Permanent, AutoHide, AutoHideAndExpandViewport }
        [Serializable] public class ScrollRectEvent : UnityEvent<Vector2> { }

        [SerializeField] RectTransform m_Content;
        [SerializeField] RectTransform m_Viewport;
        ScrollRectEvent m_Event;
        int m_Own;
        ScrollRectEvent m_OnValueChanged { get { if (UIUtil.Reown(this, ref m_Own)) m_Event = new ScrollRectEvent(); return m_Event; } }
        Vector2 m_Velocity, m_PointerStart, m_ContentStart, m_PrevPosition;
        bool m_Dragging, m_HasPrev;
        protected ScrollRect() { }

        public RectTransform content { get { return m_Content; } set { m_Content = value; } }
        public RectTransform viewport { get { return m_Viewport; } set { m_Viewport = value; } }
        public bool horizontal { get; set; } = true;
        public bool vertical { get; set; } = true;
        public MovementType movementType { get; set; } = MovementType.Elastic;
        public float elasticity { get; set; } = 0.1f;
        public bool inertia { get; set; } = true;
        public float decelerationRate { get; set; } = 0.135f;
        public float scrollSensitivity { get; set; } = 1f;
        /// <summary>
        /// The scrollbars, their visibility and their spacing are only stored and never read or
        /// moved. Unity keeps each scrollbar's value and size in step with the content and writes
        /// the content position back when a scrollbar changes.
        /// </summary>
        public Scrollbar horizontalScrollbar { get; set; }
        public Scrollbar verticalScrollbar { get; set; }
        public ScrollbarVisibility horizontalScrollbarVisibility { get; set; }
        public ScrollbarVisibility verticalScrollbarVisibility { get; set; }
        public float horizontalScrollbarSpacing { get; set; }
        public float verticalScrollbarSpacing { get; set; }
        public ScrollRectEvent onValueChanged { get { return m_OnValueChanged; } set { var e = m_OnValueChanged; m_Event = value; } }
        public Vector2 velocity { get { return m_Velocity; } set { m_Velocity = value; } }
        protected RectTransform viewRect { get { return m_Viewport != null ? m_Viewport : transform as RectTransform; } }

        public void StopMovement() { m_Velocity = Vector2.zero; }
        public virtual void Rebuild(CanvasUpdate executing) { }
        public virtual void LayoutComplete() { }
        public virtual void GraphicUpdateComplete() { }
        public virtual void CalculateLayoutInputHorizontal() { }
        public virtual void CalculateLayoutInputVertical() { }
        public virtual float minWidth { get { return -1; } }
        public virtual float preferredWidth { get { return -1; } }
        public virtual float flexibleWidth { get { return -1; } }
        public virtual float minHeight { get { return -1; } }
        public virtual float preferredHeight { get { return -1; } }
        public virtual float flexibleHeight { get { return -1; } }
        public virtual int layoutPriority { get { return -1; } }
        /// <summary>
        /// These are empty here. In Unity, SetLayoutHorizontal and SetLayoutVertical size the
        /// viewport and scrollbars, which AutoHideAndExpandViewport relies on.
        /// </summary>
        public virtual void SetLayoutHorizontal() { }
        public virtual void SetLayoutVertical() { }

        // bounds of the view and of the content, both in the view's local space
        void GetBounds(out Vector2 viewMin, out Vector2 viewMax, out Vector2 contentMin, out Vector2 contentMax)
        {
            var vr = viewRect.rect;
            viewMin = vr.min; viewMax = vr.max;
            var corners = new Vector3[4];
            m_Content.GetWorldCorners(corners);
            contentMin = new Vector2(float.MaxValue, float.MaxValue); contentMax = new Vector2(float.MinValue, float.MinValue);
            foreach (var c in corners)
            {
                var p = viewRect.InverseTransformPoint(c);
                contentMin = Vector2.Min(contentMin, p); contentMax = Vector2.Max(contentMax, p);
            }
            // content smaller than the view is padded to the view's size around its pivot
            for (int a = 0; a < 2; a++)
            {
                float excess = (viewMax[a] - viewMin[a]) - (contentMax[a] - contentMin[a]);
                if (excess > 0)
                {
                    float piv = m_Content.pivot[a];
                    contentMin[a] -= excess * piv; contentMax[a] += excess * (1 - piv);
                }
            }
        }

        Vector2 CalculateOffset(Vector2 delta)
        {
            var offset = Vector2.zero;
            if (movementType == MovementType.Unrestricted) return offset;
            Vector2 vMin, vMax, cMin, cMax;
            GetBounds(out vMin, out vMax, out cMin, out cMax);
            cMin += delta; cMax += delta;
            if (horizontal)
            {
                if (cMin.x > vMin.x) offset.x = vMin.x - cMin.x;
                else if (cMax.x < vMax.x) offset.x = vMax.x - cMax.x;
            }
            if (vertical)
            {
                if (cMax.y < vMax.y) offset.y = vMax.y - cMax.y;
                else if (cMin.y > vMin.y) offset.y = vMin.y - cMin.y;
            }
            return offset;
        }

        static float RubberDelta(float overStretching, float viewSize)
        {
            return (1 - 1 / (Mathf.Abs(overStretching) * 0.55f / viewSize + 1)) * viewSize * Mathf.Sign(overStretching);
        }

        protected virtual void SetContentAnchoredPosition(Vector2 position)
        {
            if (!horizontal) position.x = m_Content.anchoredPosition.x;
            if (!vertical) position.y = m_Content.anchoredPosition.y;
            if (position != m_Content.anchoredPosition) m_Content.anchoredPosition = position;
        }

        public virtual void OnInitializePotentialDrag(PointerEventData eventData) { if (eventData.button == PointerEventData.InputButton.Left) m_Velocity = Vector2.zero; }
        public virtual void OnBeginDrag(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left || !IsActive() || m_Content == null) return;
            m_PointerStart = Vector2.zero;
            RectTransformUtility.ScreenPointToLocalPointInRectangle(viewRect, eventData.position, eventData.pressEventCamera, out m_PointerStart);
            m_ContentStart = m_Content.anchoredPosition;
            m_Dragging = true;
        }
        public virtual void OnEndDrag(PointerEventData eventData) { if (eventData.button == PointerEventData.InputButton.Left) m_Dragging = false; }
        public virtual void OnDrag(PointerEventData eventData)
        {
            if (!m_Dragging || eventData.button != PointerEventData.InputButton.Left || !IsActive() || m_Content == null) return;
            Vector2 local;
            if (!RectTransformUtility.ScreenPointToLocalPointInRectangle(viewRect, eventData.position, eventData.pressEventCamera, out local)) return;
            var position = m_ContentStart + (local - m_PointerStart);
            var offset = CalculateOffset(position - m_Content.anchoredPosition);
            position += offset;
            if (movementType == MovementType.Elastic)
            {
                var size = viewRect.rect.size;
                if (offset.x != 0) position.x -= RubberDelta(offset.x, size.x);
                if (offset.y != 0) position.y -= RubberDelta(offset.y, size.y);
            }
            SetContentAnchoredPosition(position);
        }
        public virtual void OnScroll(PointerEventData data)
        {
            if (!IsActive() || m_Content == null) return;
            var delta = data.scrollDelta; delta.y *= -1;
            if (vertical && !horizontal) { if (Mathf.Abs(delta.x) > Mathf.Abs(delta.y)) delta.y = delta.x; delta.x = 0; }
            if (horizontal && !vertical) { if (Mathf.Abs(delta.y) > Mathf.Abs(delta.x)) delta.x = delta.y; delta.y = 0; }
            var position = m_Content.anchoredPosition + delta * scrollSensitivity;
            if (movementType == MovementType.Clamped) position += CalculateOffset(position - m_Content.anchoredPosition);
            SetContentAnchoredPosition(position);
        }

        protected virtual void LateUpdate()
        {
            if (m_Content == null) return;
            float dt = Time.unscaledDeltaTime;
            var offset = CalculateOffset(Vector2.zero);
            if (!m_Dragging && (offset != Vector2.zero || m_Velocity != Vector2.zero))
            {
                var position = m_Content.anchoredPosition;
                for (int a = 0; a < 2; a++)
                {
                    if (movementType == MovementType.Elastic && offset[a] != 0)
                    {
                        float speed = m_Velocity[a];
                        position[a] = Mathf.SmoothDamp(m_Content.anchoredPosition[a], m_Content.anchoredPosition[a] + offset[a], ref speed, elasticity, Mathf.Infinity, dt);
                        if (Mathf.Abs(speed) < 1) speed = 0;
                        m_Velocity[a] = speed;
                    }
                    else if (inertia)
                    {
                        m_Velocity[a] *= Mathf.Pow(decelerationRate, dt);
                        if (Mathf.Abs(m_Velocity[a]) < 1) m_Velocity[a] = 0;
                        position[a] += m_Velocity[a] * dt;
                    }
                    else m_Velocity[a] = 0;
                }
                if (movementType == MovementType.Clamped) position += CalculateOffset(position - m_Content.anchoredPosition);
                SetContentAnchoredPosition(position);
            }
            if (m_Dragging && inertia && dt > 0)
            {
                var newVelocity = (m_Content.anchoredPosition - m_PrevPosition) / dt;
                m_Velocity = Vector2.Lerp(m_Velocity, newVelocity, dt * 10);
            }
            if (m_HasPrev && m_Content.anchoredPosition != m_PrevPosition) m_OnValueChanged.Invoke(normalizedPosition);
            m_PrevPosition = m_Content.anchoredPosition;
            m_HasPrev = true;
        }

        public Vector2 normalizedPosition
        {
            get { return new Vector2(horizontalNormalizedPosition, verticalNormalizedPosition); }
            set { SetNormalizedPosition(value.x, 0); SetNormalizedPosition(value.y, 1); }
        }
        public float horizontalNormalizedPosition { get { return GetNormalized(0); } set { SetNormalizedPosition(value, 0); } }
        public float verticalNormalizedPosition { get { return GetNormalized(1); } set { SetNormalizedPosition(value, 1); } }
        /// <summary>
        /// This does nothing here. Unity marks the scroll view for a layout rebuild.
        /// </summary>
        public virtual void SetLayoutDirty() { }

        float GetNormalized(int axis)
        {
            if (m_Content == null) return 0;
            Vector2 vMin, vMax, cMin, cMax;
            GetBounds(out vMin, out vMax, out cMin, out cMax);
            float hidden = (cMax[axis] - cMin[axis]) - (vMax[axis] - vMin[axis]);
            if (Mathf.Abs(hidden) < 0.001f) return vMin[axis] > cMin[axis] ? 1 : 0;
            return (vMin[axis] - cMin[axis]) / hidden;
        }
        protected virtual void SetNormalizedPosition(float value, int axis)
        {
            if (m_Content == null) return;
            Vector2 vMin, vMax, cMin, cMax;
            GetBounds(out vMin, out vMax, out cMin, out cMax);
            float hidden = (cMax[axis] - cMin[axis]) - (vMax[axis] - vMin[axis]);
            float wantedMin = vMin[axis] - value * hidden;
            var lp = m_Content.localPosition;
            float nl = lp[axis] + wantedMin - cMin[axis];
            if (Mathf.Abs(lp[axis] - nl) > 0.01f) { lp[axis] = nl; m_Content.localPosition = lp; m_Velocity[axis] = 0; }
        }
    }

    /// Present for ScrollRect's scrollbar fields; a plain value holder with its event.
    public class Scrollbar : Selectable
    {
        public enum Direction { LeftToRight, RightToLeft, BottomToTop, TopToBottom }
        [Serializable] public class ScrollEvent : UnityEvent<float> { }
        [SerializeField] float m_Value;
        ScrollEvent m_Event;
        int m_Own;
        ScrollEvent m_OnValueChanged { get { if (UIUtil.Reown(this, ref m_Own)) m_Event = new ScrollEvent(); return m_Event; } }
        protected Scrollbar() { }
        /// <summary>
        /// In this stub, handleRect is never positioned or sized. Unity places the handle from
        /// value, size and direction.
        /// </summary>
        public RectTransform handleRect { get; set; }
        public Direction direction { get; set; }
        /// <summary>
        /// size is stored as given here. Unity clamps it to the range 0 to 1.
        /// </summary>
        public float size { get; set; } = 0.2f;
        public int numberOfSteps { get; set; }
        /// <summary>
        /// value is only clamped to 0..1 here, and numberOfSteps is ignored. Unity's value getter
        /// rounds to the nearest step when numberOfSteps is above 1.
        /// </summary>
        public float value { get { return m_Value; } set { float v = Mathf.Clamp01(value); if (v == m_Value) return; m_Value = v; m_OnValueChanged.Invoke(v); } }
        public ScrollEvent onValueChanged { get { return m_OnValueChanged; } set { var e = m_OnValueChanged; m_Event = value; } }
    }
}
