/*
 * The phase of a mouse or touch event that InputManager sends.
 */
public enum MouseOrTouchType
{
    None, TouchOrMouseDown, TouchingOrHold, DetouchOrMouseUp, Cancel
}
