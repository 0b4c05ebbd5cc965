/*
 * One light around the earth, switched on and off by LightsEarth.
 */
using UnityEngine;

public class EarthLight : MonoBehaviour
{
    public Transform MyTransform;
    public GameObject MyGameObject;
}
