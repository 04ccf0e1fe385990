/*
 * Spawns enemy tanks at random points from reborn_pos, keeping the live count up to a cap that
 * grows with the static kill count. find_all_tank works out how many tanks are missing, and Update
 * starts the reborn coroutine while any are. Each run of the coroutine spawns one tank whose type
 * also depends on kills, then holds the next spawn for 1.9 seconds. killed and score are static,
 * reset in Start and raised by ai_hp.
 */
using UnityEngine;
using System;
using System.Collections;
using Random = UnityEngine.Random;

[System.Serializable]
public class reborn_con : MonoBehaviour
{
	public  GameObject[]  reborn_pos  ;
	public  int  last_id  ;
	[NonSerialized]public  static int killed  ;
	[NonSerialized]public  static int score  ;
	public  int  next_tank_type  ;
	public  GameObject[]  tank_all  ;
	public  int  need_reborn  ;
	public  bool  ready_to_born  ;
	public  GameObject  new_tank  ;
	public  int  tank_num  ;
	public  int  maximum_tank  ;
	public  Vector3  best_pos  ;
	/// <summary>
	/// Example: with 10 kills and 4 tagged tanks the cap is 6, so need_reborn becomes 2; between 41
	/// and 60 kills no branch matches and the previous cap stays.
	/// </summary>
	public void find_all_tank ()
	{
		GameObject[] ai_tanks = GameObject.FindGameObjectsWithTag("ai_tank");
		tank_num = ai_tanks.Length;
		if((killed <= 7))
		maximum_tank = 3;
		else if((killed <= 14))
		maximum_tank = 6;
		else if((killed <= 27))
		maximum_tank = 10;
		else if((killed <= 40))
		maximum_tank = 13;
		else if((killed > 60))
		maximum_tank = 16;
		// This never lowers need_reborn; each spawn does, and the spawner runs while it is above 0.
		if((tank_num < maximum_tank))
		need_reborn = maximum_tank - tank_num;
	}

	public void Start ()
	{
		best_pos = new Vector3(167, 0, -35);
		killed = 0;
		score = 0;
		find_best();
		for (int i = 0; i < tank_all.Length; i++)
		{
			// tank_all holds templates, hidden here, and each spawn activates its own copy.
			tank_all[i].SetActiveRecursively(false);
		}
		ready_to_born = true;
	}

	public void Update ()
	{
		if((need_reborn > 0 && ready_to_born))
		{
			StartCoroutine(reborn());
			// Cleared right after starting so only one reborn runs at a time; reborn sets it back
			// after its wait.
			ready_to_born = false;
		}
	}

	public IEnumerator reborn ()
	{
		// From 111 to 130 kills no branch matches and the previous spawn's type is reused.
		if((killed <= 5))
		next_tank_type = 0;
		else if((killed <= 10))
		next_tank_type = Random.Range(0, 2);
		else if((killed <= 20))
		next_tank_type = Random.Range(0, 3);
		else if((killed <= 37))
		{
			if((Random.value > 0.7f))
			next_tank_type = Random.Range(0, 4);
			else
			next_tank_type = Random.Range(0, 3);
		}
		else if((killed <= 55))
		{
			if((Random.value > 0.4f))
			next_tank_type = Random.Range(0, 4);
			else
			next_tank_type = Random.Range(0, 3);
		}
		else if((killed <= 70))
		{
			if((Random.value > 0.2f))
			next_tank_type = Random.Range(0, 4);
			else
			next_tank_type = Random.Range(0, 3);
		}
		else if((killed <= 80))
		next_tank_type = Random.Range(0, 4);
		else if((killed <= 95))
		{
			if((Random.value > 0.7f))
			next_tank_type = 3;
			else
			next_tank_type = Random.Range(1, 4);
		}
		else if((killed <= 110))
		{
			if((Random.value > 0.4f))
			next_tank_type = 3;
			else
			next_tank_type = Random.Range(2, 4);
		}
		else if((killed > 130))
		next_tank_type = 3;
		find_best();
		// Spawns up to 35.1 units from the chosen point on x and z, and 6 units up.
		new_tank = (GameObject)(Instantiate(tank_all[next_tank_type], best_pos + new Vector3(Random.Range(-35.1f, 35.1f), 6, Random.Range(-35.1f, 35.1f)), tank_all[next_tank_type].transform.rotation));
		new_tank.SetActiveRecursively(true);
		need_reborn -= 1;
		yield return new WaitForSeconds(1.9f);
		ready_to_born = true;
	}

	public void find_best ()
	{
		bool found = false;
		if(!(found))
		{
			int pos_id = Random.Range(0, reborn_pos.Length);
			Vector3 to_pos = reborn_pos[pos_id].transform.position - Camera.main.transform.position;
			to_pos.y = 0;
			to_pos = to_pos.normalized;
			Vector3 cam_dir = Camera.main.transform.forward;
			cam_dir.y = 0;
			float facing = Vector3.Dot(cam_dir, to_pos);
			best_pos = reborn_pos[pos_id].transform.position;
			found = true;
		}
	}

	public void OnDrawGizmos ()
	{
		for (int i = 0; i < reborn_pos.Length; i++)
		{
			Gizmos.DrawIcon(reborn_pos[i].transform.position, "smork.tga");
		}
	}

	public void Main ()
	{
		InvokeRepeating("find_all_tank", 0, 1);
	}
}
