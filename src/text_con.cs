/*
 * Fills the labels for doom count, hit points and score from static fields of player_hp and
 * reborn_con. Start caches each TextMesh and sets the first text, and Update rewrites all three
 * labels every frame.
 */
using UnityEngine;
public class text_con : MonoBehaviour
{

public TextMesh text_mesh_doom = null; 
public TextMesh text_mesh_hp = null; 
public TextMesh text_mesh_score = null; 

public GameObject  doom = null; 
public GameObject  hp = null; 
public GameObject score = null; 


//Start
public void Start () 
    {
    text_mesh_doom = (TextMesh)doom.GetComponent(typeof(TextMesh));
    text_mesh_doom.text = player_hp.doom.ToString("f0");
    
    text_mesh_hp = (TextMesh)hp.GetComponent(typeof(TextMesh));
	
	if(PlayerPrefs.GetInt("sw_armor") == 1)
	 text_mesh_hp.text = player_hp.player_hp_static.ToString("f0");
	else
	 text_mesh_hp.text = player_hp.player_hp_static.ToString("f0");
    
    text_mesh_score = (TextMesh)score.GetComponent(typeof(TextMesh));
    // The first score text comes from reborn_con.killed, while Update overwrites it with
    // reborn_con.score from the first frame on.
    text_mesh_score.text = reborn_con.killed.ToString("f0");
    }
    
    //Update
    public void Update () 
    {
    
    text_mesh_doom.text = player_hp.doom.ToString("f0");
	
	if(PlayerPrefs.GetInt("sw_armor") == 1)
		   text_mesh_hp.text = player_hp.player_hp_static.ToString("f0");
		else
		   text_mesh_hp.text = player_hp.player_hp_static.ToString("f0");
	
	
    text_mesh_score.text = reborn_con.score.ToString("f0");

    
    }
    
}
