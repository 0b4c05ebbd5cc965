/*
 * Pool specialised to Bullet that adds nothing of its own.
 */
using UnityEngine;

public class BulletPool : Pool<Bullet>
{

}
