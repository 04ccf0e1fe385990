/*
 * Shows the stored best score and the live score on the end screen, and writes reborn_con.score to
 * PlayerPrefs "best" as soon as it passes the stored value, revealing new_text.
 */
using UnityEngine;
public class final_text_con : MonoBehaviour {
public TextMesh text_mesh_best = null;
public TextMesh text_mesh_score = null;



public GameObject best = null;
public GameObject score = null;
public GameObject new_text = null;


    //Start
    public void Start () 
    {
        text_mesh_best = (TextMesh)best.GetComponent(typeof(TextMesh));
        // The best label is filled only here, so it keeps showing the best from before this round
        // even after Update raises the stored value.
        text_mesh_best.text = PlayerPrefs.GetInt("best").ToString("f0");

        text_mesh_score = (TextMesh)score.GetComponent(typeof(TextMesh));
        text_mesh_score.text = reborn_con.score.ToString("f0");
    }
    
    //Update
    public void Update () 
    {
    
    text_mesh_score.text = reborn_con.score.ToString("f0");

		if(PlayerPrefs.GetInt("best") < reborn_con.score)
		{

			PlayerPrefs.SetInt("best",reborn_con.score);
			if(new_text.renderer.enabled == false)
				new_text.renderer.enabled = true;
		}
    
    }
}
