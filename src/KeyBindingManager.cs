/*
 * Maps each KeyAction to a KeyCode in one shared static dictionary and wraps Unity's Input key
 * queries, so callers ask about an action rather than a specific key.
 */
using UnityEngine;
using System.Collections.Generic;
public static class KeyBindingManager
{
    #region Global Getters For Keys
    public static Dictionary<KeyAction, KeyCode> keyDict = new Dictionary<KeyAction, KeyCode>();

    public static KeyCode GetKeyCode(KeyAction key)
    {
        KeyCode c = KeyCode.None;
        // For an unbound action, c ends as KeyCode.None, because TryGetValue writes the default
        // value when the key is missing.
        keyDict.TryGetValue(key, out c);

        return c;
    }

    public static bool GetKey(KeyAction key)
    {
        KeyCode c = KeyCode.None;
        keyDict.TryGetValue(key, out c);

        return Input.GetKey(c);
    }

    public static bool GetKeyDown(KeyAction key)
    {
        KeyCode c = KeyCode.None;
        keyDict.TryGetValue(key, out c);

        return Input.GetKeyDown(c);
    }

    public static bool GetKeyUp(KeyAction key)
    {
        KeyCode c = KeyCode.None;
        keyDict.TryGetValue(key, out c);

        return Input.GetKeyUp(c);
    }

    public static void UpdateDictionary(KeyBinding key)
    {
        // Adds or overwrites, so a later binding for the same action replaces the earlier one.
        if (!keyDict.ContainsKey(key.keyAction))
        {
            keyDict.Add(key.keyAction, key.keyCode);
        }
        else
        {
            keyDict[key.keyAction] = key.keyCode;
        }
    }
    #endregion
}
