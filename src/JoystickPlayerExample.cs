/*
 * On each physics step, maps the joystick's vertical axis to world forward and its horizontal axis
 * to world right, then adds the result to the rigidbody as a velocity change scaled by speed.
 */
using UnityEngine;

public class JoystickPlayerExample : MonoBehaviour
{
    public float speed;
    public VariableJoystick variableJoystick;
    public Rigidbody rb;

    public void FixedUpdate()
    {
        Vector3 joystickDir = Vector3.forward * variableJoystick.Vertical + Vector3.right * variableJoystick.Horizontal;
        rb.AddForce(joystickDir * speed * Time.fixedDeltaTime, ForceMode.VelocityChange);
    }
}
