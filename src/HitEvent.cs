/*
 * Serializable UnityEvent subclass carrying two Vector3 arguments, so listeners can be wired in
 * the Inspector.
 */
using UnityEngine;
using UnityEngine.Events;

[System.Serializable]
public class HitEvent : UnityEvent<Vector3, Vector3> { }
