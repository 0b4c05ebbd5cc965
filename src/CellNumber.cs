/*
 * Builds a row of sprite digits for a numeric string, with one prefab instance per character,
 * parented to this object and spaced along local X.
 */
using UnityEngine;

public class CellNumber : MonoBehaviour {

	private GameObject[] myNumbers;

    [System.Serializable]
    public class NumberClass {
        public Sprite[] sprites;
    }
	
	/// <summary>
	/// Each character of ns must be a digit that indexes numbers.sprites, and a non-digit makes
	/// int.Parse throw. For ns "305" and distane 0.4, the digits sit at x 0, 0.4 and 0.8.
	/// </summary>
	public void Init(NumberClass numbers, string ns, GameObject prefab, float distane){

        int count = ns.Length;

        myNumbers = new GameObject[count];
        for (int i = 0; i < myNumbers.Length; i++) {
            myNumbers[i] = Instantiate(prefab);
            myNumbers[i].transform.parent = this.transform;
            myNumbers[i].transform.localPosition = Vector3.zero;
            Debug.Log(ns);
            Debug.Log(int.Parse(ns[i].ToString()));
            Sprite s = numbers.sprites[int.Parse(ns[i].ToString())];
            Debug.Log(s);
            myNumbers[i].GetComponent<SpriteRenderer>().sprite = s;
            myNumbers[i].transform.localPosition = new Vector3(getX(ns,i,distane),0,0);
        }
	}

    private float getX(string ns, int index, float distane) {
        return index * distane;
    }

}
