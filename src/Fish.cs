using UnityEngine;

public class Fish : MonoBehaviour
{
    /// <summary>
    /// this game object ;)
    /// </summary>
    public GameObject myGameObject;

    private void Reset()
    {
        myGameObject = gameObject;
    }

    /// <summary>
    /// 
    /// is this fish active ?
    /// 
    /// </summary>
    public bool IsActive
    {
        get
        {
            return myGameObject.activeSelf;
        }
    }

    /// <summary>
    /// 
    /// active this fish
    /// 
    /// </summary>
    public virtual void Activate()
    {
        myGameObject.SetActive(true);
    }

    /// <summary>
    /// 
    /// deactive this fish
    /// 
    /// </summary>
    public virtual void Deactivate()
    {
        myGameObject.SetActive(false);
    }

    
}
