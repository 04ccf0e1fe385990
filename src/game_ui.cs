/*
 * Runs the in-game touch buttons. Each frame it casts a ray from every touch, acts on whichever
 * button collider a beginning touch hits, and clears the pressed tint when the touch ends. Pause
 * and continue swap the visible buttons and set Time.timeScale. Home and retry pass a scene name
 * to loadlevel_new and open the loading scene. Doom and fire start coroutines on player_tank_con
 * and hide themselves, and the cooldown checks at the top of Update show them again.
 */
using UnityEngine;
public class game_ui : MonoBehaviour {

public GameObject continiue_button = null;
public GameObject pause_button = null;
public GameObject home_button = null;
public GameObject retry_button = null;
public GameObject doom_button = null;
public GameObject fire_button = null;
public player_tank_con player_tank_con;






public GameObject final_score_all = null; 
public GameObject final_home = null;
public GameObject final_retry = null;
public GameObject final_new = null;

public AudioClip botton_sound;

/// <summary>
/// Seconds left before the doom button returns. A doom press sets it to 16, and Update counts it
/// down.
/// </summary>
public float daodan_next = 0;


//Start
public void Start () 
{
pause_button.active = true;
continiue_button.active = false;
home_button.active = false;
retry_button.active = false;


daodan_next = 0;
}

//Update
public void Update () 
{
// Time.deltaTime is zero while paused, so this cooldown stops too. The button comes back only once
// the value drops below zero, about 16 s after a press, and only while the player has hit points.
if(daodan_next>=0)
	daodan_next -= Time.deltaTime;
else
if(doom_button.active == false && player_hp.player_hp_static>0)
	doom_button.SetActiveRecursively(true);

if(player_tank_con.paodan_next<=0)
if(fire_button.active == false && player_hp.player_hp_static>0)
	fire_button.SetActiveRecursively(true);



for (int i = 0; i < Input.touchCount; ++i) {
var ray = Camera.main.ScreenPointToRay(new Vector3(Input.touches[i].position.x,Input.touches[i].position.y, 0.0f));    
RaycastHit hit; 
// The ray reaches 20 units. With no hit, hit.collider is null and no button matches. Inactive
// buttons are not hit, so hidden buttons cannot be pressed.
Physics.Raycast(ray,out hit,20);

		if(Input.touches[i].phase == TouchPhase.Began)
		{
		                  
			if(hit.collider == continiue_button.collider)
            {
			AudioSource.PlayClipAtPoint(botton_sound,transform.position,1);					
            // Pressed tint; the TouchPhase.Ended block below resets every such tint to a zero
            // color.
            continiue_button.renderer.material.color = new Color(0.2f, 0.15f,0.15f, 0 );
                         Time.timeScale = 1; 
                         pause_button.active = true;
                         continiue_button.active = false ;
                         home_button.active = false;
                         retry_button.active = false;
					
            }
		
if(hit.collider == pause_button.collider)
	{
	AudioSource.PlayClipAtPoint(botton_sound,transform.position,1);	
	pause_button.renderer.material.color = new Color(0.2f, 0.15f,0.15f, 0 );
    pause_button.active = false;
    continiue_button.active = true;
	home_button.active = true;
	retry_button.active = true;
	// A timeScale of 0 freezes scaled time until continue sets it back to 1.
	Time.timeScale = 0;

	}

if(hit.collider == home_button.collider)
	{
	AudioSource.PlayClipAtPoint(botton_sound,transform.position,1);	
	home_button.renderer.material.color = new Color(0.2f, 0.15f,0.15f, 0 );
	// timeScale is global and survives scene loads, so it is reset before leaving a paused game.
	Time.timeScale = 1;
	loadlevel_new.level_name = "start_01";
	Application.LoadLevel("loading");
	}

if(hit.collider == retry_button.collider)
	{
	AudioSource.PlayClipAtPoint(botton_sound,transform.position,1);	
	retry_button.renderer.material.color = new Color(0.2f, 0.15f,0.15f, 0 );
	Time.timeScale = 1;
	loadlevel_new.level_name = "prefabs";
	Application.LoadLevel("loading");
	}

// A doom press needs the hit, a finished cooldown and at least one doom left; otherwise it is
// ignored.
if(hit.collider == doom_button.collider)
if(daodan_next <= 0)
	if(player_hp.doom > 0)
		{
	AudioSource.PlayClipAtPoint(botton_sound,transform.position,1);	
	doom_button.renderer.material.color = new Color(0.2f, 0.15f,0.15f, 0 );

		player_tank_con.StartCoroutine_Auto(player_tank_con.do_daodan());
		doom_button.SetActiveRecursively(false);
		daodan_next = 16;
		}

if(hit.collider == fire_button.collider)
	{
	AudioSource.PlayClipAtPoint(botton_sound,transform.position,1);	
	fire_button.renderer.material.color = new Color(0.2f, 0.15f,0.15f, 0 );
		// The fire button stays hidden until player_tank_con.paodan_next falls to zero or below.
		player_tank_con.StartCoroutine_Auto(player_tank_con.do_fire());	
	fire_button.SetActiveRecursively(false);



	}


// These end-screen buttons lead to the same scenes as home and retry.
if(hit.collider == final_home.collider) 
	{
	AudioSource.PlayClipAtPoint(botton_sound,transform.position,1);	
	final_home.renderer.material.color = new Color(0.2f, 0.15f,0.15f, 0 );

	loadlevel_new.level_name = "start_01";
	Application.LoadLevel("loading");	
	}
if(hit.collider == final_retry.collider) 
	{
	AudioSource.PlayClipAtPoint(botton_sound,transform.position,1);	
	final_retry.renderer.material.color = new Color(0.2f, 0.15f,0.15f, 0 );

		loadlevel_new.level_name = "prefabs";
		Application.LoadLevel("loading");	
	}



         

		}
if(Input.touches[i].phase == TouchPhase.Ended)
		{
            continiue_button.renderer.material.color = new Color(0, 0, 0, 0 );
            pause_button.renderer.material.color = new Color(0, 0, 0, 0 );
			home_button.renderer.material.color = new Color(0, 0, 0, 0 );
            retry_button.renderer.material.color = new Color(0, 0, 0, 0 );
			doom_button.renderer.material.color = new Color(0, 0, 0, 0 );
			
			
			final_home.renderer.material.color = new Color(0, 0, 0, 0 );
			final_retry.renderer.material.color = new Color(0, 0, 0, 0 );
			
			fire_button.renderer.material.color = new Color(0, 0, 0, 0 );
		}

}
}
}
