/*
 * Holds the player's health in a static field that pickups and other code write to, and loads the
 * missile stock into the static doom field. Update copies health into hp_now and caps it at the
 * armor-dependent maximum. At zero or below it swaps the game UI for the final screen, saves the
 * stock and deactivates this object.
 */
using System;
using UnityEngine;

[System.Serializable]
public class player_hp : MonoBehaviour
{

    public int hp_now;
    
    [System.NonSerialized]
    public static int player_hp_static ;
    
    [System.NonSerialized]
    public static int doom;

    public GameObject game_ui;
    public GameObject final_ui;

    public int max_hp ;

    public virtual void Start()
    {
        // The stock starts 20 above the saved count; the saves here and in item_box subtract that
        // 20 again.
        doom = PlayerPrefs.GetInt("doom") + 20 ;

        if (PlayerPrefs.GetInt("sw_armor") == 1) {
            max_hp = 150 ;
        }
        else{
            max_hp = 100 ;
        }
        
        hp_now = max_hp ;
        player_hp_static = max_hp ;

        final_ui.SetActiveRecursively(false);
    }

    public virtual void Update()
    {
        hp_now = player_hp_static ;

        if (player_hp_static >= max_hp) {
            player_hp_static = max_hp ;
        }
        else if (player_hp_static <= 0)
        {
            game_ui.SetActiveRecursively(false);
            final_ui.SetActiveRecursively(true);
            PlayerPrefs.SetInt("doom", Mathf.Clamp(doom - 20,0,999999));

            gameObject.active = false ;
        }

    }

    public virtual void Main()
    {
    }
}
