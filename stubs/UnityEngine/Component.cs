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
        public Component GetComponent(Type type) => game_object.GetComponent(type);
        public Component GetComponent(string type) => game_object.GetComponent(type);
        public bool TryGetComponent<T>(out T component) => game_object.TryGetComponent(out component);
        public T[] GetComponents<T>() => game_object.GetComponents<T>();
        public void GetComponents<T>(List<T> results) => game_object.GetComponents(results);
        public Component[] GetComponents(Type type) => game_object.GetComponents(type);
        public T GetComponentInChildren<T>() => game_object.GetComponentInChildren<T>(false);
        public T GetComponentInChildren<T>(bool includeInactive) => game_object.GetComponentInChildren<T>(includeInactive);
        public Component GetComponentInChildren(Type type) => game_object.GetComponentInChildren(type, false);
        public Component GetComponentInChildren(Type type, bool includeInactive) => game_object.GetComponentInChildren(type, includeInactive);
        public T[] GetComponentsInChildren<T>() => game_object.GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive) => game_object.GetComponentsInChildren<T>(includeInactive);
        public void GetComponentsInChildren<T>(bool includeInactive, List<T> results) => game_object.GetComponentsInChildren(includeInactive, results);
        public void GetComponentsInChildren<T>(List<T> results) => game_object.GetComponentsInChildren(false, results);
        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) => game_object.GetComponentsInChildren(type, includeInactive);
        public T GetComponentInParent<T>() => game_object.GetComponentInParent<T>(false);
        public T GetComponentInParent<T>(bool includeInactive) => game_object.GetComponentInParent<T>(includeInactive);
        public Component GetComponentInParent(Type type) => game_object.GetComponentInParent(type);
        public T[] GetComponentsInParent<T>(bool includeInactive = false) => game_object.GetComponentsInParent<T>(includeInactive);

        public void SendMessage(string methodName) => game_object.SendMessage(methodName);
        public void SendMessage(string methodName, object value) => game_object.SendMessage(methodName, value);
        public void SendMessage(string methodName, SendMessageOptions options) => game_object.SendMessage(methodName, options);
        public void SendMessage(string methodName, object value, SendMessageOptions options) => game_object.SendMessage(methodName, value, options);
        public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) => game_object.SendMessageUpwards(methodName, value, options);
        public void BroadcastMessage(string methodName) => game_object.BroadcastMessage(methodName);
        public void BroadcastMessage(string methodName, object parameter) => game_object.BroadcastMessage(methodName, parameter);
        public void BroadcastMessage(string methodName, SendMessageOptions options) => game_object.BroadcastMessage(methodName, options);
        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options) => game_object.BroadcastMessage(methodName, parameter, options);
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
