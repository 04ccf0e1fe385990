/*
 * Tracks an enemy tank's health in tank_hp_last, which other scripts lower on hits. When it
 * reaches zero it heals the player, adds the kill and score to reborn_con, may drop an item,
 * starts ship_fall's sinking and strips the tank's physics and AI.
 */
using UnityEngine;

[System.Serializable]
public class ai_hp : MonoBehaviour
{
	public  int  tank_hp  ;
	public  int  tank_score  ;
	public  int  tank_hp_last  ;
	public  GameObject  texani_obj  ;
	public  GameObject  texani_obj2  ;
	public  GameObject[]  item_all  ;
	public  GameObject  item  ;
	public  float  gailv  ;
	public  ship_fall  ship_fall  ;
	public void Awake ()
	{
		tank_hp_last = tank_hp;
	}

	public void Update ()
	{
		if((tank_hp_last <= 0))
		{
			// Armor raises the cap from 100 to 150. With sw_killtohp on, a kill at 148 heals to
			// 150; at 149 or more, health is set to the cap even when sw_killtohp is off.
			if((PlayerPrefs.GetInt("sw_armor") == 1))
			{
				if((player_hp.player_hp_static < 149))
				{
					if((PlayerPrefs.GetInt("sw_killtohp") == 1))
					player_hp.player_hp_static += 2;
				}
				else
				player_hp.player_hp_static = 150;
			}
			else
			{
				if((player_hp.player_hp_static < 99))
				{
					if((PlayerPrefs.GetInt("sw_killtohp") == 1))
					player_hp.player_hp_static += 2;
				}
				else
				player_hp.player_hp_static = 100;
			}
			reborn_con.killed++;
			reborn_con.score += tank_score;
			if((Random.value >= gailv))
			{
				int item_id = 2;
				// Two separate draws give item 0 about 3%, item 1 about 19% (0.97 × 0.2) and item
				// 2 the rest.
				if((Random.value >= 0.97f))
				item_id = 0;
				else if((Random.value >= 0.8f))
				item_id = 1;
				else
				item_id = 2;
				item = (GameObject)(Instantiate(item_all[item_id], this.transform.position, item_all[item_id].transform.rotation));
				Vector3 item_pos = item.transform.position;
				item_pos.y = 0;
				item.transform.position = item_pos;
				Vector3 item_scale = item.transform.localScale;
				item_scale.z = item_scale.z + Random.Range(-0.1f, 0.1f);
				item.transform.localScale = item_scale;
				item.active = true;
			}
			ship_fall.dead = true;
			// Removing this component ends the check, so each kill is counted once.
			Destroy(collider);
			Destroy(rigidbody);
			Destroy(GetComponent("tank_ai"));
			Destroy(GetComponent("ai_hp"));
		}
	}

	public void Main ()
	{

	}
}
