/*
 * Moves an enemy shell forward with a steady drop of 3.55 units per second for 1.8 seconds. On
 * hitting ground or the player it applies damage, leaves smoke and removes itself.
 */
using UnityEngine;

[System.Serializable]
public class ai_paodan_con : MonoBehaviour
{
	public  int  damage  ;
	public  GameObject  paodan_smork  ;
	public  float  speed  ;
	public  float  lefttime  ;
	public void Start ()
	{
		lefttime = 1.8f;
	}

	public void Update ()
	{
		transform.Translate(transform.forward * Time.deltaTime * speed, Space.World);
		Vector3 paodan_pos = transform.position;
		paodan_pos.y -= Time.deltaTime*3.55f;
		transform.position = paodan_pos;
		if(!(lefttime <= 0))
		lefttime -= Time.deltaTime;
		else
		Destroy(gameObject);
	}

	public void OnTriggerEnter (Collider other)
	{
		if((other.CompareTag("ground") || other.CompareTag("Player")))
		{
			if(other.CompareTag("Player"))
			{
				player_hp.player_hp_static -= damage;
			}
			// Smoke is placed at y 0 under the impact point.
			GameObject new_smork = (GameObject)(Instantiate(paodan_smork, new Vector3(transform.position.x, 0, transform.position.z), paodan_smork.transform.rotation));
			new_smork.SetActiveRecursively(true);
			// Plays the impact sound on about 40% of hits.
			if((Random.value > 0.6f))
			{
				new_smork.audio.Play();
			}
			Destroy(gameObject);
		}
	}

	public void Main ()
	{

	}
}
