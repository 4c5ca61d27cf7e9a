// Stands in for TextMesh Pro; it is not TextMesh Pro.
using UnityEngine;
using UnityEngine.Events;

namespace TMPro
{
    public class TMP_Text : Behaviour
    {
        public string text;
    }

    public class TextMeshPro : TMP_Text
    {
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }

    public class TMP_InputField : Behaviour
    {
        public string text;
        public UnityEvent<string> onEndEdit = new UnityEvent<string>();
    }
}
