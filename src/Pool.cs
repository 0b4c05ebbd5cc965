using UnityEngine;

public class Pool<T> : MonoBehaviour where T : Fish
{
    /// <summary>
    /// transfrom of the main GameObject of pool
    /// </summary>
    public Transform poolTransform;

    /// <summary>
    /// sample ;)
    /// </summary>
    public T sample;

    /// <summary>
    /// prefab of the object
    /// </summary>
    public GameObject prefab;

    /// <summary>
    /// items of pools
    /// </summary>
    public T[] items;

    /// <summary>
    /// count of items
    /// </summary>
    public int count;

    /// <summary>
    /// name format for named items
    /// </summary>
    string nameFormat;

    /// <summary>
    /// current index of item
    /// </summary>
    int index;

    /// <summary>
    /// when we can't find inactive item we limit the loop by that number
    /// </summary>
    public int loopCountLimit = 10;

    /// <summary>
    /// 
    /// 
    /// make the pool
    /// 
    /// </summary>
    void _MakePool()
    {
        items = new T[count];
        nameFormat = "Item";
        for (int xx = 0; xx < count; xx++)
        {
            if (xx == 0 && sample != null)
            {
                items[0] = sample;
                nameFormat = sample.name;
            }
            else //create instances
            {
                items[xx] = Instantiate(prefab).GetComponent<T>();
                items[xx].name = nameFormat + xx;
            }
            items[xx].myGameObject = items[xx].gameObject;
            items[xx].transform.SetParent(poolTransform);
            //disable items in loop
            items[xx].Deactivate();
        }
    }

    /// <summary>
    /// make the pool in start
    /// </summary>
    protected void Awake()
    {
        _MakePool();
    }

    public T GetFreeItem()
    {
        int loopcounter = 0;
        while (true)
        {
            if (++loopcounter > loopCountLimit)
            {
                Debug.LogError(name + " after " + loopcounter + " search couldn't find a inactive item", this);
                return null;
            }

          

            index++;

            if (index >= items.Length)
            {
                index = 0;
            }

            if (!items[index].IsActive)
                return items[index];
            
        }
    }


    public void ResetMyPool()
    {
        for (int i = 0; i < items.Length; i++)
            items[i].Deactivate();
    }
}
