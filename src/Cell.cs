/*
 * Board cell that adds an editor menu action to cache its own transform.
 */
using UnityEngine;

public class Cell : CellBase
{

    #region Editor
    [ContextMenu("Find Trasnform")]
    public void FindTramsfrom()
    {
        MyTransform = transform;
    }


    #endregion
}
