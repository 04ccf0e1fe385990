/*
 * Drives an enemy tank: ai picks a movement action from the distance to the player, fire_ai picks
 * a weapon use, and Update moves the body, turns the turret and runs any machine-gun burst each
 * frame. Weapon 0 fires shells from each barrel, 1 and 2 use the machine gun (2 may fire shells
 * instead), and 3 may self-destruct. Main schedules ai and fire_ai as repeating calls.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class tank_ai : MonoBehaviour
{
	public  GameObject[]  paotai_all  ;
	public  float  dir_y  ;
	public  int  weapon  ;
	public  float  tank_speed  ;
	public  float  shecheng  ;
	public  float  ai_time  ;
	public  float  fire_time  ;
	public  float  paotai_speed  ;
	public  GameObject  tank_body  ;
	public  GameObject  tank_paotai  ;
	public  GameObject  paodan  ;
	public  GameObject[]  tank_fire  ;
	public  GameObject[]  wheels  ;
	public  GameObject  player  ;
	public  float  dis  ;
	public  int  action  ;
	public  float  random_zhi  ;
	public  Vector3  tank_dir  ;
	public  float  move_speed  ;
	public  Vector3  to_player_dir  ;
	public  GameObject  tank_jiqiang  ;
	public  GameObject  tank_zidan  ;
	public  GameObject  jiqiang_fire  ;
	public  float  zidan_next  ;
	public  float  jiqiang_chixu  ;
	public  GameObject  paodan_smork  ;
	public  GameObject  zidan_smork  ;
	public  GameObject  zidan_spark  ;
	public  GameObject  tank_bigboom  ;
	public  GameObject  tank_bigboom_suikuai  ;
	public  GameObject  tank_body_render  ;
	public  GameObject  shadow  ;
	/// <summary>
	/// Hides the template objects that later get cloned or moved out, and sets jiqiang_chixu to 3
	/// so a machine-gun tank opens with a three-second burst.
	/// </summary>
	public void Start ()
	{
		if(paodan)
		paodan.active = false;
		if((tank_fire!=null))
		{
			for (int i = 0; i < tank_fire.Length; i++)
			{
				tank_fire[i].SetActiveRecursively(false);
			}
		}
		if(tank_zidan)
		tank_zidan.active = false;
		if(paodan_smork)
		paodan_smork.SetActiveRecursively(false);
		if(zidan_smork)
		zidan_smork.SetActiveRecursively(false);
		if(zidan_spark)
		zidan_spark.SetActiveRecursively(false);
		if(tank_bigboom)
		tank_bigboom.SetActiveRecursively(false);
		player = GameObject.FindWithTag("Player");
		tank_dir = tank_body.transform.forward;
		jiqiang_chixu = 3;
		action = 1;
	}

	/// <summary>
	/// Beyond shecheng the tank always approaches; between 10 and shecheng it stops 30%, circles
	/// 40% and approaches 30%; within 10 it stops 30% and circles 70%.
	/// </summary>
	public void ai ()
	{
		dis = Vector3.Distance(tank_body.transform.position, player.transform.position);
		if((dis > shecheng))
		action = 2;
		else if((dis > 10))
		{
			random_zhi = Random.value;
			if((random_zhi > 0.7f))
			action = 0;
			else if((random_zhi > 0.3f))
			action = 1;
			else if((random_zhi > 0))
			action = 2;
		}
		else if((dis > 0))
		{
			random_zhi = Random.value;
			if((random_zhi > 0.7f))
			action = 0;
			else if((random_zhi > 0))
			action = 1;
		}
		// A fresh draw sets the circling direction used by action 1.
		random_zhi = Random.value;
	}

	public void fire_ai ()
	{
		dis = Vector3.Distance(tank_body.transform.position, player.transform.position);
		if((dis < shecheng))
		{
			if((weapon == 0))
			StartCoroutine(do_fire());
			if((weapon == 1))
			jiqiang_chixu = 1;
			if((weapon == 2))
			{
				if((Random.value > 0.5f))
				jiqiang_chixu = 2;
				else
				StartCoroutine(do_fire());
			}
			// Weapon 3 self-destructs on about 60% of in-range checks.
			if((weapon == 3))
			{
				if((Random.value > 0.4f))
				StartCoroutine(bigboom());
			}
		}
	}

	public void Update ()
	{
		dir_y = tank_body.transform.forward.y;
		to_player_dir = (player.transform.position - tank_body.transform.position);
		if((action == 0))
		{
			// Lerp with Time.deltaTime as t eases the speed toward the goal by that fraction each
			// frame.
			move_speed = Mathf.Lerp(move_speed, 0.0f, Time.deltaTime);
			tank_move();
		}
		else if((action == 1))
		{
			move_speed = Mathf.Lerp(move_speed, tank_speed, Time.deltaTime);
			Vector3 body_angles = tank_body.transform.eulerAngles;
			if((random_zhi > 0.5f))
			{
				// Turn rate scales with speed: at move_speed 5 the body turns 30 degrees per
				// second.
				body_angles.y += Time.deltaTime * 6 * move_speed;
			}
			else
			{
				body_angles.y -= Time.deltaTime * 6 * move_speed;
			}
			tank_body.transform.eulerAngles = body_angles;
			tank_move();
		}
		else if((action == 2))
		{
			move_speed = Mathf.Lerp(move_speed, tank_speed, Time.deltaTime);
			tank_dir = to_player_dir;
			// The step is 0.01 per frame, so the turn rate depends on frame rate.
			tank_body.transform.forward = Vector3.MoveTowards(tank_body.transform.forward, tank_dir, 0.01f);
			tank_move();
		}
		if(tank_paotai)
		{
			tank_paotai.transform.forward = Vector3.MoveTowards(tank_paotai.transform.forward, to_player_dir, paotai_speed);
			Vector3 paotai_forward = tank_paotai.transform.forward;
			paotai_forward.y = 0;
			// Flattening keeps the turret level while it tracks a player above or below it.
			tank_paotai.transform.forward = paotai_forward;
		}
		// Pitch or roll more than 80 degrees from level counts as tipped over. Setting forward to
		// a flat vector rebuilds the rotation with world up, which rights the body.
		if((((((tank_body.transform.eulerAngles.x > 80) && (tank_body.transform.eulerAngles.x < 180))||((tank_body.transform.eulerAngles.x > 180) && (tank_body.transform.eulerAngles.x < 280)))||((tank_body.transform.eulerAngles.z > 80) && (tank_body.transform.eulerAngles.z < 180)))||((tank_body.transform.eulerAngles.z > 180) && (tank_body.transform.eulerAngles.z < 280))))
		{
			Vector3 body_forward = tank_body.transform.forward;
			body_forward.y = 0;
			tank_body.transform.forward = body_forward;
		}
		if(((weapon == 1)||(weapon == 2)))
		{
			if((jiqiang_chixu > 0))
			{
				do_jiqiang();
				jiqiang_chixu -= Time.deltaTime;
				// zidan_next counts down only while firing, so a new burst resumes the previous
				// shot timer.
				zidan_next -= Time.deltaTime;
			}
			else
			shut_jiqiang();
		}
	}

	public void tank_move ()
	{
		tank_body.transform.Translate(tank_body.transform.forward*Time.deltaTime*move_speed, Space.World);
	}

	public IEnumerator do_fire ()
	{
		if(paodan)
		{
			for (int i = 0;
			i < paotai_all.Length;
			i++)
			{
				// tank_fire is indexed like paotai_all and must be at least as long.
				tank_fire[i].SetActiveRecursively(true);
				GameObject new_paodan = (GameObject)(Instantiate(paodan, paotai_all[i].transform.position, paodan.transform.rotation));
				Vector3 paodan_pos = new_paodan.transform.position;
				// Shells start 2 units above the barrel and are detached so they fly independently
				// of the tank.
				paodan_pos.y = paodan_pos.y + 2;
				new_paodan.transform.position = paodan_pos;
				new_paodan.transform.parent = null;
				new_paodan.active = true;
				if(tank_paotai)
				tank_paotai.audio.Play();
				yield return new WaitForSeconds(0.15f);
			}
		}
	}

	public void do_jiqiang ()
	{
		if(!(tank_jiqiang.particleEmitter.emit))
		{
			tank_jiqiang.particleEmitter.emit = true;
			tank_jiqiang.audio.Play();
		}
		if((zidan_next <= 0))
		{
			GameObject new_zidan = (GameObject)(Instantiate(tank_zidan, tank_zidan.transform.position, tank_zidan.transform.rotation));
			new_zidan.transform.parent = null;
			new_zidan.active = true;
			new_zidan.rigidbody.AddRelativeForce(Vector3.forward * 4000);
			// One bullet every 0.4 seconds while the burst lasts.
			zidan_next = 0.4f;
		}
		if(!(jiqiang_fire.renderer.enabled))
		jiqiang_fire.renderer.enabled = true;
		else
		{
			// The flash shrinks 20 units per second from (2, 3, 2) and resets when x reaches 0,
			// about every 0.1 seconds.
			if((jiqiang_fire.transform.localScale.x <= 0))
			jiqiang_fire.transform.localScale = new Vector3(2, 3, 2);
			else
			jiqiang_fire.transform.localScale = jiqiang_fire.transform.localScale - (new Vector3(1, 1, 1) * Time.deltaTime * 20);
			jiqiang_fire.transform.Rotate(-jiqiang_fire.transform.up*Time.deltaTime* 30, Space.World);
		}
	}

	public void shut_jiqiang ()
	{
		if(tank_jiqiang.particleEmitter.emit)
		{
			tank_jiqiang.particleEmitter.emit = false;
			tank_jiqiang.audio.Stop();
		}
		if(jiqiang_fire.renderer.enabled)
		jiqiang_fire.renderer.enabled = false;
	}

	public IEnumerator bigboom ()
	{
		tank_bigboom.transform.parent = null;
		tank_bigboom.transform.position = this.transform.position;
		tank_bigboom.SetActiveRecursively(true);
		tank_bigboom.particleEmitter.Emit();
		tank_bigboom_suikuai.particleEmitter.Emit();
		tank_bigboom.audio.Play();
		Vector3 sunk_pos = this.transform.position;
		sunk_pos.y = -100;
		// Moving the tank to y -100 hides it while the explosion plays.
		this.transform.position = sunk_pos;
		shadow.SetActiveRecursively(false);
		yield return new WaitForSeconds(1);
		ai_hp ai_hp = (ai_hp)(this.gameObject.GetComponent("ai_hp"));
		// After one second this starts ai_hp's kill sequence if tank_hp_last was 300 or less.
		ai_hp.tank_hp_last -= 300;
	}

	public void Main ()
	{
		InvokeRepeating("ai", Random.value, ai_time);
		// Both first run after a random delay under one second; the fire interval is fire_time
		// shifted by -1, 0 or 1 seconds, fixed per tank.
		InvokeRepeating("fire_ai", Random.value, fire_time + Random.Range(-1, 2));
	}
}
