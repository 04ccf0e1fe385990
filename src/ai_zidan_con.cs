/*
 * Controls an enemy bullet that lives for a time set by type, then is deactivated when isparticles
 * is set or destroyed otherwise. On touching ground or the player it shows its smoke and spark and
 * destroys the zidan object, damaging the player.
 */
using UnityEngine;

[System.Serializable]
public class ai_zidan_con : MonoBehaviour
{
	public  int  damage  ;
	public  float  left_time  ;
	public  GameObject  zidan_smork  ;
	public  GameObject  zidan  ;
	public  GameObject  zidan_spark  ;
	public  bool  isparticles  = false;
	public  int  type  ;
	/// <summary>
	/// Runs on every enable, so a deactivated bullet gets a fresh lifetime when reused; types other
	/// than 0, 1 and 2 keep the inspector value.
	/// </summary>
	public void OnEnable ()
	{
		if((type == 0))
		left_time = 1;
		else if((type == 1))
		left_time = 0.5f;
		else if((type == 2))
		left_time = 0.3f;
	}

	public void Update ()
	{
		if(!(left_time <= 0))
		left_time -= Time.deltaTime;
		else
		{
			if(isparticles)
			gameObject.SetActiveRecursively(false);
			else
			Destroy(gameObject);
		}
	}

	public void OnTriggerEnter (Collider other)
	{
		if(other.CompareTag("ground"))
		{
			if(zidan_smork)
			{
				zidan_smork.transform.position = this.transform.position;
				Vector3 smork_pos = zidan_smork.transform.position;
				smork_pos.y = 0;
				zidan_smork.transform.position = smork_pos;
				zidan_smork.SetActiveRecursively(true);
			}
			Destroy(zidan);
		}
		if(other.CompareTag("Player"))
		{
			if(zidan_smork && zidan_spark)
			{
				zidan_smork.transform.position = this.transform.position;
				Vector3 smork_pos = zidan_smork.transform.position;
				smork_pos.y = 0;
				zidan_smork.transform.position = smork_pos;
				zidan_smork.SetActiveRecursively(true);
				zidan_spark.transform.position = this.transform.position;
				zidan_spark.SetActiveRecursively(true);
			}
			// Damage applies even when smoke or spark is unset.
			player_hp.player_hp_static -= damage;
			Destroy(zidan);
		}
	}

	public void Main ()
	{

	}
}
