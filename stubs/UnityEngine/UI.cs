// Stand-in for the Unity engine: UnityEvent and the UI components (Text, Image, RawImage, Toggle,
// Button, CanvasGroup, Canvas). Nothing is drawn; a Text's new text and an Image's new sprite are
// reported.
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    public abstract class UnityEventBase
    {
        internal readonly List<Delegate> calls = new List<Delegate>();

        // A copy for a clone: listeners bound to objects of the original point at their clones.
        internal UnityEventBase CopyFor(Func<object, object> map)
        {
            var copy = (UnityEventBase)Activator.CreateInstance(GetType(), true);
            foreach (Delegate d in calls)
            {
                object target = d.Target == null ? null : map(d.Target);
                copy.calls.Add(target != null && !ReferenceEquals(target, d.Target) ? Delegate.CreateDelegate(d.GetType(), target, d.Method) : d);
            }
            return copy;
        }
    }

    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { calls.Add(call); }
        public void Invoke() { foreach (UnityAction a in calls.ToArray()) a(); }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { calls.Add(call); }
        public void RemoveListener(UnityAction<T0> call) { calls.Remove(call); }
        public void Invoke(T0 arg0) { foreach (UnityAction<T0> a in calls.ToArray()) a(arg0); }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : UIBehaviour
    {
        Color col = Color.white;
        public virtual Color color { get { return col; } set { col = value; } }
        public RectTransform rectTransform { get { return gameObject.UseRectTransform(); } }
    }

    public abstract class MaskableGraphic : Graphic { }

    public class Text : MaskableGraphic
    {
        string value = "";

        public virtual string text
        {
            get { return value; }
            set
            {
                string v = value ?? "";
                if (v == this.value) return;
                this.value = v;
                // What a scene is built with is not news; a change while it plays is.
                if (gameObject.activeInHierarchy && !gameObject.IsAsset && !Runtime.Building)
                    Runtime.Say("text " + gameObject.name + ": " + v.Replace("\r", "").Replace("\n", " / "));
            }
        }
    }

    public class Image : MaskableGraphic
    {
        float fill = 1f;
        Sprite picture;

        public Sprite sprite
        {
            get { return picture; }
            set
            {
                if (value == picture) return;
                picture = value;
                // As with a Text, a new picture while the scene plays is reported.
                if (gameObject.activeInHierarchy && !gameObject.IsAsset && !Runtime.Building)
                    Runtime.Say("image " + gameObject.name + ": " + (value == null ? "none" : value.name));
            }
        }
        public float fillAmount { get { return fill; } set { fill = Mathf.Clamp01(value); } }
    }

    public class RawImage : MaskableGraphic
    {
        public Texture texture;
        public Rect uvRect = new Rect(0f, 0f, 1f, 1f);
    }

    public class Selectable : UIBehaviour { }

    public class Button : Selectable, IPointerClickHandler
    {
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            // Unity's Button also needs interactable to be true before onClick fires; this stub
            // has no interactable flag, so only the left button and isActiveAndEnabled are
            // checked.
            if (eventData.button == PointerEventData.InputButton.Left && isActiveAndEnabled) onClick.Invoke();
        }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        public class ToggleEvent : UnityEvent<bool> { }

        bool on;
        public ToggleEvent onValueChanged = new ToggleEvent();

        // Setting a new value raises onValueChanged.
        public bool isOn
        {
            get { return on; }
            set
            {
                if (on == value) return;
                on = value;
                onValueChanged.Invoke(on);
            }
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Left && isActiveAndEnabled) isOn = !isOn;
        }
    }
}

namespace UnityEngine
{
    [RequireComponent(typeof(RectTransform))]
    public sealed class Canvas : Behaviour
    {
        public float scaleFactor = 1f;
    }

    public sealed class CanvasGroup : Behaviour
    {
        public bool blocksRaycasts = true;
    }
}
