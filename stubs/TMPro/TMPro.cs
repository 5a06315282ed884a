// Stand-in for TextMesh Pro (namespace TMPro): text components and the input field, state only.
using UnityEngine.Events;
using UnityEngine.UI;

namespace TMPro
{
    public abstract class TMP_Text : MaskableGraphic
    {
        public virtual string text { get; set; } = "";
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }

    public class TextMeshPro : TMP_Text
    {
    }

    public class TMP_InputField : Selectable
    {
        public class SubmitEvent : UnityEvent<string>
        {
        }

        public class OnChangeEvent : UnityEvent<string>
        {
        }

        private string _text = "";

        public SubmitEvent onEndEdit = new SubmitEvent();
        public SubmitEvent onSubmit = new SubmitEvent();
        /// <summary>
        /// Unlike TextMesh Pro, whose text setter also applies the field's character limit and
        /// validation, this stub stores the value as given (null becomes empty) and raises
        /// onValueChanged.
        /// </summary>
        public OnChangeEvent onValueChanged = new OnChangeEvent();

        public string text
        {
            get => _text;
            set
            {
                if (_text == value)
                {
                    return;
                }
                _text = value ?? "";
                onValueChanged.Invoke(_text);
            }
        }
    }
}
