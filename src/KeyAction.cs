/// <summary>
/// Eight actions that a KeyBinding can tie to a single key.
/// </summary>
public enum KeyAction
{
    map,
    inventory,
    forward,
    back,
    left,
    right,
    turnLeft,
    turnRight
}
