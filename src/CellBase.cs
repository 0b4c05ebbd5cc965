/*
 * Holds one board square's data: its number, chest, graphics, end flag and an optional set of
 * offset positions.
 */
using UnityEngine;

public class CellBase : MonoBehaviour
{

    public Transform MyTransform;

    public int Number;

    public ChestBase Chest ;

    public GameObject GraphicNumber;

    public GameObject GraphicObject;

    public CellNumber CellNumber;

    public bool IsEnd;

    [System.Serializable]
    public class OffsetClass
    {
        public Vector3[] poses;

        /// <summary>
        /// Offsets count as usable only when there are exactly four.
        /// </summary>
        public bool IsUsable()
        {
            if (poses.Length == 4)
                return true;

            return false;
        }
    }

    public OffsetClass Offset;

    public virtual void Start()
    {
        // The transform is re-cached at start, so an editor-set value is overwritten.
        MyTransform = GetComponent<Transform>();
    }


}
