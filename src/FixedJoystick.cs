/*
 * A Joystick subclass that adds nothing, so it keeps the base behaviour.
 */
using UnityEngine;

public class FixedJoystick : Joystick
{
}
