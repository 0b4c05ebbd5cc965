/*
 * Holds a physical die's references and its DiceSide faces. It reads the rolled value by finding
 * the face highest in world space, and it writes face numbers from a short or full list.
 */
using UnityEngine;

public class Dice : MonoBehaviour
{

    public Transform MyTransform;
    public Rigidbody MyRigidbody;
    public GameObject MyGameObject;

    public DiceSide[] MySides;



    /// <summary>
    /// The face whose transform has the greatest world y counts as facing up; on a tie the earlier
    /// face is kept.
    /// </summary>
    public DiceSide GetTopSide()
    {
        DiceSide d1 = MySides[0];

        for (int i = 0; i < MySides.Length; i++)
        {

            if (MySides[i].MyTransform.position.y > d1.MyTransform.position.y)
            {
                d1 = MySides[i];
            }
        }
        return d1;
    }

    /// <summary>
    /// Two values alternate around the faces, so SetSides(2, 5) gives 2,5,2,5,2,5. Three values
    /// repeat in order as a,b,c,a,b,c, and one value fills all six. Any other count is applied face
    /// by face and needs at least as many values as faces.
    /// </summary>
    public void SetSides(params int[] numbers)
    {
        if (numbers.Length == 2)
        {
            MySides[0].SetNumber(numbers[0]);
            MySides[1].SetNumber(numbers[1]);
            MySides[2].SetNumber(numbers[0]);
            MySides[3].SetNumber(numbers[1]);
            MySides[4].SetNumber(numbers[0]);
            MySides[5].SetNumber(numbers[1]);
        }
        else if (numbers.Length == 3)
        {
            MySides[0].SetNumber(numbers[0]);
            MySides[1].SetNumber(numbers[1]);
            MySides[2].SetNumber(numbers[2]);
            MySides[3].SetNumber(numbers[0]);
            MySides[4].SetNumber(numbers[1]);
            MySides[5].SetNumber(numbers[2]);
        }
        else if (numbers.Length == 1)
        {
            for (int i = 0; i < MySides.Length; i++)
            {
                MySides[i].SetNumber(numbers[0]);
            }
        }
        else
        {


            for (int i = 0; i < MySides.Length; i++)
            {
                MySides[i].SetNumber(numbers[i]);
            }
        }
    }

}
