// Stand-in for UnityEngine.Events, Unity UI, the EventSystem and TextMeshPro: only what the game's
// scripts call. Controls hold their values; the host clicks and types through them.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    public class UnityEvent
    {
        readonly List<UnityAction> calls = new List<UnityAction>();

        public void AddListener(UnityAction call) => calls.Add(call);
        public void Invoke() => calls.ToList().ForEach(call => call());
    }

    public class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> calls = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) => calls.Add(call);
        public void Invoke(T0 arg0) => calls.ToList().ForEach(call => call(arg0));
    }
}

namespace UnityEngine.UI
{
    public class Button : MonoBehaviour
    {
        public bool interactable = true;
        public UnityEvent onClick = new UnityEvent();
    }

    public class Toggle : MonoBehaviour
    {
        bool on;
        public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();

        public bool isOn
        {
            get => on;
            set
            {
                if (on == value) return;
                on = value;
                onValueChanged.Invoke(value);
            }
        }
    }

    public class Image : MonoBehaviour
    {
        public Material material;
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current;

        void Awake() => current = this;

        // True in a frame whose click pressed a UI control.
        public bool IsPointerOverGameObject() => Input.overUI;
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : MonoBehaviour
    {
        public string text = "";
        public Color color = new Color(1, 1, 1);
    }

    public class TMP_Dropdown : MonoBehaviour
    {
        int v;
        public UnityEvent<int> onValueChanged = new UnityEvent<int>();

        public int value
        {
            get => v;
            set
            {
                // A value past the option list is stored as given here, while TMP_Dropdown clamps
                // it to the range of its options.
                if (v == value) return;
                v = value;
                onValueChanged.Invoke(value);
            }
        }
    }

    public class TMP_InputField : MonoBehaviour
    {
        string t = "";
        public UnityEvent<string> onValueChanged = new UnityEvent<string>();
        public UnityEvent<string> onEndEdit = new UnityEvent<string>();

        public string text
        {
            get => t;
            set
            {
                // Setting the same text again still fires onValueChanged here, while
                // TMP_InputField returns early when the text is unchanged.
                t = value;
                onValueChanged.Invoke(value);
            }
        }
    }
}
