using UnityEngine;
/// <summary>
/// Motor pool class
/// </summary>
public class MotorPool : Pool<Motor>
{
}
