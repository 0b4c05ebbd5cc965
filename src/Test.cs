using UnityEngine;

public class Test : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        gameObject.GetComponent<MeshRenderer>().sortingLayerName = "Player";
    }

    // Update is called once per frame
    void Update()
    {

    }
}
