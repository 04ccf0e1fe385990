/*
 * Flies a missile that speeds up and turns toward target. It removes itself after 8 seconds, once
 * the player's health is 0 or less, or on hitting ground or an enemy tank, where it also takes 70
 * off that tank's tank_hp_last.
 */
using UnityEngine;

[System.Serializable]
public class daodan_con : MonoBehaviour
{
	public  GameObject  daodan_smork  ;
	public  GameObject  daodan_bomb  ;
	public  GameObject  target  ;
	public  float  speed  ;
	public  float  left_time  ;
	public  Vector3  daodan_dir  ;
	public  float  random_zhi  ;
	public void Start ()
	{
		speed = 20;
		left_time = 8;
		random_zhi = Random.value;
	}

	public void Update ()
	{
		// Acceleration lies between 20 and 26 units per second squared, fixed per missile by
		// random_zhi.
		speed += Time.deltaTime * 20 * (1.3f - random_zhi*0.3f);
		if(target)
		{
			daodan_dir = (target.transform.position + Vector3.up - transform.position);
			// Aims one unit above the target's pivot; MoveTowards limits the change of the forward
			// vector to 4 per second.
			transform.forward = Vector3.MoveTowards(transform.forward, daodan_dir, Time.deltaTime * 4);
		}
		transform.Translate(transform.forward * speed * Time.deltaTime, Space.World);
		if((left_time > 0 && player_hp.player_hp_static > 0))
		left_time -= Time.deltaTime;
		else
		do_death();
	}

	public void do_death ()
	{
		Destroy(gameObject);
	}

	public void OnTriggerEnter (Collider other)
	{
		if(other.CompareTag("ground"))
		{
			GameObject new_smork = (GameObject)(Instantiate(daodan_smork, transform.position, daodan_smork.transform.rotation));
			new_smork.SetActiveRecursively(true);
			Destroy(transform.gameObject);
		}
		if(other.CompareTag("ai_tank"))
		{
			GameObject new_smork = (GameObject)(Instantiate(daodan_smork, transform.position, daodan_smork.transform.rotation));
			new_smork.SetActiveRecursively(true);
			Destroy(transform.gameObject);
			// Only tanks below y 0.3 get knocked upward.
			if((other.transform.position.y < 0.3f))
			other.gameObject.rigidbody.AddForceAtPosition(Vector3.up * 100, transform.position);
			ai_hp hp = (ai_hp)(other.GetComponent("ai_hp"));
			hp.tank_hp_last -= 70;
		}
	}

	public void Main ()
	{

	}
}
