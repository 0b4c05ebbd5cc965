/*
 * Fix, run from the context menu, moves each object in my to distance se from this object along
 * its current direction, faces it outward and caches its EarthLight. Each time a light drops below
 * z it gets one 50% chance to switch on; at or above z it is switched off and re-armed.
 */
using UnityEngine;

public class LightsEarth : MonoBehaviour {
	public GameObject[] my;
	public EarthLight[] lights;
	public bool[] actives;

	public float z;
	public float se=5f;

	[ContextMenu("Fix")]
	public void Fix()
	{
		lights = new EarthLight[my.Length];
		for (int i=0;i<my.Length;i++)
		{
			Vector3 v = my[i].transform.position - transform.position;
			v.Normalize();
			Vector3 v2 = transform.position + v * se;
			my[i].transform.position = v2;
			Vector3 v3 = transform.position + v * se * 2;
			my[i].transform.LookAt(v3);

			lights[i]= my[i].GetComponent<EarthLight>();
			
		}
	}

	void Start(){
		actives=new bool[lights.Length];
	}
	void Update()
	{
		for (int i=0;i<lights.Length;i++)
		{
			if (lights[i].MyTransform.position.z < z) {
				//only at first
				if (!actives[i])
				{
					actives[i]=true;
					if (Random.value< 0.5f)
						lights[i].MyGameObject.SetActive(true);
				}
			}
			else
			{
				actives[i]=false;
				lights[i].MyGameObject.SetActive(false);
			}
		}
	}

}
