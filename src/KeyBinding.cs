/*
 * Pairs one KeyAction with one KeyCode, serializable so Unity can store it in fields.
 */
using UnityEngine;

[System.Serializable]
public class KeyBinding
{
    public KeyAction keyAction;
    public KeyCode keyCode;
}
