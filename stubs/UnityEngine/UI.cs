// Stand-in of the Unity engine: UnityEvent, the UI components (UnityEngine.UI) and pointer events (UnityEngine.EventSystems).
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    /// <summary>A listener set in a layout, as the inspector does: target, method and an optional fixed argument.</summary>
    internal sealed class PersistentCall
    {
        public Object Target;
        public MethodInfo Method;
        public object Arg;
        public bool HasArg;

        public void Invoke(object dynamicArg)
        {
            if (!Target) return;
            object[] args = null;
            if (Method.GetParameters().Length == 1) args = new[] { HasArg ? Arg : dynamicArg };
            Engine.SafeInvoke(Target, Method, args);
        }
    }

    [Serializable]
    public abstract class UnityEventBase
    {
        internal List<PersistentCall> _persistent = new List<PersistentCall>();

        /// <summary>A copy with the persistent listeners only, their targets re-pointed.</summary>
        internal UnityEventBase CloneWith(Func<Object, Object> remap)
        {
            var e = (UnityEventBase)Activator.CreateInstance(GetType(), true);
            foreach (PersistentCall p in _persistent)
                e._persistent.Add(new PersistentCall { Target = remap(p.Target), Method = p.Method, Arg = p.Arg is Object o ? remap(o) : p.Arg, HasArg = p.HasArg });
            return e;
        }

        internal static void Call(Delegate d, params object[] args)
        {
            try { d.DynamicInvoke(args); }
            catch (TargetInvocationException e) { Engine.LogException(e.InnerException); }
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        private readonly List<UnityAction> _calls = new List<UnityAction>();

        public void AddListener(UnityAction call) { _calls.Add(call); }

        public void Invoke()
        {
            foreach (PersistentCall p in _persistent.ToArray()) p.Invoke(null);
            foreach (UnityAction a in _calls.ToArray()) Call(a);
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        private readonly List<UnityAction<T0>> _calls = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) { _calls.Add(call); }

        public void Invoke(T0 arg0)
        {
            foreach (PersistentCall p in _persistent.ToArray()) p.Invoke(arg0);
            foreach (UnityAction<T0> a in _calls.ToArray()) Call(a, arg0);
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour { }

    public class EventSystem : UIBehaviour { }

    public interface IEventSystemHandler { }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }

    public struct RaycastResult
    {
        public GameObject gameObject;
    }

    public class PointerEventData
    {
        public PointerEventData(EventSystem eventSystem) { }
        public RaycastResult pointerCurrentRaycast;
    }
}

namespace UnityEngine.UI
{
    public class Graphic : UIBehaviour
    {
        [SerializeField] private Color _color = Color.white;
        public Color color { get { return _color; } set { _color = value; } }
        public RectTransform rectTransform { get { return transform as RectTransform; } }
    }

    public class MaskableGraphic : Graphic { }

    public class Image : MaskableGraphic
    {
        [SerializeField] private Sprite _sprite;
        [SerializeField] private float _fillAmount = 1f;
        public Sprite sprite { get { return _sprite; } set { _sprite = value; } }
        public float fillAmount { get { return _fillAmount; } set { _fillAmount = Mathf.Clamp01(value); } }
    }

    public class Text : MaskableGraphic
    {
        [SerializeField] private string _text = "";
        public string text { get { return _text; } set { _text = value ?? ""; } }
    }

    public class Selectable : UIBehaviour
    {
        [SerializeField] private bool _interactable = true;
        public bool interactable { get { return _interactable; } set { _interactable = value; } }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }

        [SerializeField] private ButtonClickedEvent _onClick = new ButtonClickedEvent();
        public ButtonClickedEvent onClick { get { return _onClick; } set { _onClick = value; } }

        public void OnPointerClick(PointerEventData eventData)
        {
            // The event data is ignored, so null is accepted; Unity's Button reads its button
            // field and reacts only to the left button.
            if (isActiveAndEnabled && interactable) _onClick.Invoke();
        }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        [Serializable] public class ToggleEvent : UnityEvent<bool> { }

        [SerializeField] private bool _isOn;
        [SerializeField] private ToggleGroup _group;
        public ToggleEvent onValueChanged = new ToggleEvent();

        public ToggleGroup group
        {
            get { return _group; }
            set
            {
                if (_group != null) _group._toggles.Remove(this);
                _group = value;
                if (_group != null && isActiveAndEnabled && !_group._toggles.Contains(this)) _group._toggles.Add(this);
            }
        }

        /// <summary>Fires onValueChanged only on a change; turning on one of a group turns the others off.</summary>
        public bool isOn
        {
            get { return _isOn; }
            set
            {
                if (_isOn == value) return;
                bool next = value;
                if (_group != null && isActiveAndEnabled && !next && !_group.allowSwitchOff && !_group.AnyOtherOn(this)) next = true;
                if (next == _isOn) return;
                _isOn = next;
                if (_group != null && _isOn && isActiveAndEnabled) _group.NotifyToggleOn(this);
                onValueChanged.Invoke(_isOn);
            }
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            if (isActiveAndEnabled && interactable) isOn = !isOn;
        }

        protected virtual void OnEnable() { if (_group != null && !_group._toggles.Contains(this)) _group._toggles.Add(this); }

        protected virtual void OnDisable() { if (_group != null) _group._toggles.Remove(this); }
    }

    public class ToggleGroup : UIBehaviour
    {
        internal readonly List<Toggle> _toggles = new List<Toggle>();
        public bool allowSwitchOff;

        internal bool AnyOtherOn(Toggle t) { return _toggles.Exists(x => x != t && x.isOn); }

        internal void NotifyToggleOn(Toggle on)
        {
            foreach (Toggle t in _toggles.ToArray()) if (t != on && t.isOn) t.isOn = false;
        }
    }

    public class Slider : Selectable
    {
        [Serializable] public class SliderEvent : UnityEvent<float> { }

        [SerializeField] private float _value;
        public SliderEvent onValueChanged = new SliderEvent();

        public float value
        {
            get { return _value; }
            set
            {
                // Always clamped to 0..1 here; Unity clamps to minValue..maxValue, which only
                // default to 0 and 1, and rounds when wholeNumbers is set.
                float v = Mathf.Clamp01(value);
                if (v == _value) return;
                _value = v;
                onValueChanged.Invoke(v);
            }
        }
    }

    public class LayoutGroup : UIBehaviour { }

    public class GridLayoutGroup : LayoutGroup
    {
        [SerializeField] private Vector2 _cellSize = new Vector2(100, 100);
        public Vector2 cellSize { get { return _cellSize; } set { _cellSize = value; } }
    }

    public class CanvasScaler : UIBehaviour
    {
        public enum ScaleMode { ConstantPixelSize, ScaleWithScreenSize, ConstantPhysicalSize }

        [SerializeField] private ScaleMode _uiScaleMode;
        public ScaleMode uiScaleMode { get { return _uiScaleMode; } set { _uiScaleMode = value; } }
    }

    public class Shadow : UIBehaviour
    {
        [SerializeField] private Color _effectColor = new Color(0, 0, 0, 0.5f);
        public Color effectColor { get { return _effectColor; } set { _effectColor = value; } }
    }

    public class Outline : Shadow { }
}
