/*
 * Destroys its GameObject about one second after Start, counting down lastTime each frame.
 */
using UnityEngine;

[System.Serializable]
public class doom_con : MonoBehaviour
{
	public  float  lastTime  ;
	public void Start ()
	{
		lastTime = 1;
	}

	public void Update ()
	{
		lastTime -= Time.deltaTime;
		if(!(lastTime > 0))
		{
			Destroy(gameObject);
		}
	}

	public void Main ()
	{

	}
}
