/*
 * Lists the states a projectile can be in.
 */
using UnityEngine;

public enum BulletState { Nothing,OnPhysics, Moving, Shot }
