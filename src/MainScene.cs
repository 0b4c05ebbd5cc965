/*
 * A component whose Start and Update methods do nothing.
 */
using RTLService;
using UnityEngine;

public class MainScene : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
    }
    // Update is called once per frame
    void Update()
    {
    }
}
