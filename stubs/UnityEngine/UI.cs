// Stand-ins for Unity's UI module (Slider, Button), UnityEvent and the pointer handlers of
// UnityEngine.EventSystems. Engine.Send's `click NAME` calls the handlers.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        UnityAction calls;

        public void AddListener(UnityAction call) => calls += call;
        public void Invoke() => calls?.Invoke();
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
    }

    public interface IPointerEnterHandler
    {
        void OnPointerEnter(PointerEventData eventData);
    }

    public interface IPointerExitHandler
    {
        void OnPointerExit(PointerEventData eventData);
    }

    public interface IPointerClickHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }
}

namespace UnityEngine.UI
{
    public class Slider : MonoBehaviour
    {
        float _value;

        public float value
        {
            get => _value;
            // The range is fixed at 0 to 1 here; Unity clamps to the slider's minValue and
            // maxValue, which are 0 and 1 by default.
            set => _value = Math.Clamp(value, 0f, 1f);
        }
    }

    public class Button : MonoBehaviour, IPointerClickHandler
    {
        public UnityEvent onClick = new UnityEvent();

        public void OnPointerClick(PointerEventData eventData) => onClick.Invoke();
    }
}
