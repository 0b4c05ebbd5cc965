/*
 * Pool specialised to ChestBase that adds nothing of its own.
 */
using UnityEngine;

public class ChestPool : Pool<ChestBase>
{

}
