// Stands in for Unity's engine (UI and events); it is not Unity.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    public class UnityEvent
    {
        private readonly List<UnityAction> calls = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            calls.Add(call);
        }

        public void Invoke()
        {
            calls.ToList().ForEach(call => Engine.Try(() => call()));
        }
    }

    public class UnityEvent<T0>
    {
        private readonly List<UnityAction<T0>> calls = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call)
        {
            calls.Add(call);
        }

        public void Invoke(T0 arg0)
        {
            calls.ToList().ForEach(call => Engine.Try(() => call(arg0)));
        }
    }
}

namespace UnityEngine.UI
{
    public class Button : Behaviour
    {
        /// <summary>
        /// Nothing here invokes onClick on a click, unlike Unity's Button, which fires it when
        /// clicked.
        /// </summary>
        public UnityEvent onClick = new UnityEvent();
    }

    public class RawImage : Behaviour
    {
        public Texture texture;
    }
}
