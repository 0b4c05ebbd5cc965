/*
 * Groups of UiObjects that InputManager switches on together.
 */
public enum UiGroups
{
    General
}
