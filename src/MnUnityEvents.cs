/*
 * Declares serializable one-argument UnityEvent subclasses for object, bool and vector payloads,
 * so fields of these types can be serialized.
 */
using UnityEngine;
using UnityEngine.Events;

[System.Serializable]
public class EventObject : UnityEvent<object> {
}
[System.Serializable]
public class EventBool : UnityEvent<bool> {
}
[System.Serializable]
public class EventVector2 : UnityEvent<Vector2> {
}
[System.Serializable]
public class EventVector3 : UnityEvent<Vector3> {
}
[System.Serializable]
public class EventVector4 : UnityEvent<Vector4> {
}
