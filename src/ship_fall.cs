/*
 * Once dead is set, sinks the object at 0.5 units per second while pitching it 6 degrees per
 * second. At y -2 it destroys the listed renderers' materials and the parent object.
 */
using UnityEngine;

[System.Serializable]
public class ship_fall : MonoBehaviour
{
	public  bool  dead  = false;
	public  GameObject[]  anitex_all  ;
	public void Update ()
	{
		if(dead)
		{
			if((this.transform.position.y > -2))
			{
			Vector3 fall_pos = this.transform.position;
			fall_pos.y -= Time.deltaTime*0.5f;
			this.transform.position = fall_pos;
			Vector3 fall_angles = this.transform.localEulerAngles;
			fall_angles.x += Time.deltaTime*6;
			this.transform.localEulerAngles = fall_angles;
			}
			else
			{
				for (int i = 0;
				i < anitex_all.Length;
				i++)
				{
					Destroy(anitex_all[i].renderer.material);
				}
				Destroy(this.transform.parent.gameObject);
			}
		}
	}

	public void Main ()
	{

	}
}
