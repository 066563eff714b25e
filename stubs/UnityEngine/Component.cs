// Stand-in for Unity's UnityEngine.Component and Behaviour (engine not available here): forwarding to the GameObject, enabled state.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        [NonSerialized] internal GameObject game_object;
        [NonSerialized] internal bool awoken;
        [NonSerialized] internal bool enable_called;
        [NonSerialized] internal bool started;
        [NonSerialized] internal bool start_queued;
        [NonSerialized] internal int created_order;

        public GameObject gameObject => game_object;

        public Transform transform => game_object?.transform;

        public override string name
        {
            get => game_object != null ? game_object.name : base.name;
            set { if (game_object != null) game_object.name = value; else base.name = value; }
        }

        public string tag
        {
            get => game_object.tag;
            set => game_object.tag = value;
        }

        public bool CompareTag(string tag) => game_object.CompareTag(tag);

        public T GetComponent<T>() => game_object.GetComponent<T>();
        public T GetComponentInChildren<T>() => game_object.GetComponentInChildren<T>(false);
        public T GetComponentInChildren<T>(bool includeInactive) => game_object.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>() => game_object.GetComponentsInChildren<T>(false);
        public T GetComponentInParent<T>() => game_object.GetComponentInParent<T>(false);

        public void SendMessage(string methodName, SendMessageOptions options) => game_object.SendMessage(methodName, options);
        public void SendMessage(string methodName, object value, SendMessageOptions options) => game_object.SendMessage(methodName, value, options);
    }

    public class Behaviour : Component
    {
        bool enabled_value = true;

        public bool enabled
        {
            get => enabled_value;
            set
            {
                if (enabled_value == value) return;
                enabled_value = value;
                if (!destroyed_flag && game_object != null) Engine.ComponentEnabledChanged(this);
            }
        }

        internal bool enabled_raw { get => enabled_value; set => enabled_value = value; }

        public bool isActiveAndEnabled => !destroyed_flag && enabled_value && game_object != null && game_object.activeInHierarchy;
    }
}
