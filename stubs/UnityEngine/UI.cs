// Stand-in for the Unity engine: UI components (no drawing) and pointer events.
using System;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public class Canvas : Behaviour
    {
    }
}

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour
    {
        /// <summary>Enabled and active in the hierarchy.</summary>
        public virtual bool IsActive() => isActiveAndEnabled;
    }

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
}

namespace UnityEngine.UI
{
    /// <summary>Objects made with a Graphic get a RectTransform.</summary>
    public class Graphic : UIBehaviour
    {
        public Color color = new Color(1, 1, 1);

        public RectTransform rectTransform => transform as RectTransform;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1f;
    }

    /// <summary>
    /// No texture member here, unlike Unity's RawImage.
    /// </summary>
    public class RawImage : Graphic
    {
    }

    public class Slider : UIBehaviour
    {
        /// <summary>Host API: listeners get the new value whenever it changes.</summary>
        public class SliderEvent
        {
            private Action<float> listeners;

            public void AddListener(Action<float> call) => listeners += call;
            public void Invoke(float value) => listeners?.Invoke(value);
        }

        private float min;
        private float max = 1f;
        private float current;

        /// <summary>Not carried over to clones.</summary>
        public SliderEvent onValueChanged = new SliderEvent();

        public float minValue
        {
            get => min;
            set
            {
                min = value;
                Set(current);
            }
        }

        public float maxValue
        {
            get => max;
            set
            {
                max = value;
                Set(current);
            }
        }

        /// <summary>Kept between minValue and maxValue.</summary>
        public float value
        {
            get => current;
            set => Set(value);
        }

        private void Set(float v)
        {
            v = Mathf.Clamp(v, min, max);
            if (v != current)
            {
                current = v;
                onValueChanged.Invoke(v);
            }
        }

        internal override void OnCloned() => onValueChanged = new SliderEvent();
    }
}
