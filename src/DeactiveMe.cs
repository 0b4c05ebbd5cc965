/*
 * Deactivates a chosen GameObject whenever Deactive is invoked.
 */
using UnityEngine;
using UnityEngine.UI;

public class DeactiveMe : MonoBehaviour
{
    public GameObject MyGameObject;

    public DeactiveMe()
    {

    }


    public void Deactive()
    {
        // Throws if MyGameObject was left unassigned.
        MyGameObject.SetActive(false);
    }

}
