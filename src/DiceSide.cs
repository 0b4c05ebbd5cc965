/*
 * One die face: stores its number and shows the matching sprite from DiceController's active
 * theme.
 */
using UnityEngine;

public class DiceSide : MonoBehaviour {

    public SpriteRenderer MySpriteRenderer;
    public Transform MyTransform;

    public int MyNumber;

  

    public void SetNumber(int number)
    {
        this.MyNumber = number;
        MySpriteRenderer.sprite = DiceController.Instance.GetDiceSideSprite(MyNumber);
    }
}
