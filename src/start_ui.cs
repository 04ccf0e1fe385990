/*
 * Handles start-screen touches. A beginning touch on play tints it, stores the game scene name in
 * loadlevel_new and opens the loading scene. A touch on the other object opens a URL. An ending
 * touch clears the tint.
 */
using UnityEngine;
public class start_ui : MonoBehaviour {

public GameObject play;
public GameObject ad;

public AudioClip botton_sound;

//Update
public void Update ()
{

for (int i = 0; i < Input.touchCount; ++i) {
var ray = Camera.main.ScreenPointToRay(new Vector3(Input.touches[i].position.x,Input.touches[i].position.y, 0.0f));    
RaycastHit hit;
	
		Physics.Raycast(ray,out hit,20);

		if(Input.touches[i].phase == TouchPhase.Began)
		{
			if(hit.collider == play.collider)
			{
			AudioSource.PlayClipAtPoint(botton_sound,transform.position,1);					
			play.renderer.material.color = new Color(0.2f, 0.15f,0.15f, 0 );
			loadlevel_new.level_name = "prefabs";
            Application.LoadLevel("loading");	
			}

			else
			if(hit.collider == ad.collider)
			{
			AudioSource.PlayClipAtPoint(botton_sound,transform.position,1);					
			Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.othergame");
			}
			
		}


		if(Input.touches[i].phase == TouchPhase.Ended)
		{
            play.renderer.material.color = new Color(0, 0, 0, 0 );
		}
			
		}
		
}
}
