/*
 * Pickup that spins, expires and applies one of three effects when the player touches it. Start
 * gives it a 20 second life; after that, Update shrinks the box and destroys it once its scale
 * falls to 0.5. On player contact, type 0 calls the tank's do_doom, type 1 heals the static
 * player_hp and type 2 adds two to the static doom stock and saves it. Each of these plays the
 * item sound. After any player contact the box then grows and is destroyed a tenth of a second
 * later.
 */
using System;
using System.Collections;
using UnityEngine;

[System.Serializable]
public class item_box : MonoBehaviour
{

    // 0 doom; 1 hp; 2 ammo;
    public int type ;
    public player_tank_con Player_tank_con;

    public AudioClip item_sound ;

    public float life ;

    public virtual void Start()
    {

        life = 20 ;

    }

    public virtual void Update()
    {
        
        // Y-Axis Rotate;
        var temp_angles = transform.eulerAngles ;
        temp_angles.y += 20*  Time.deltaTime ;
        transform.eulerAngles = temp_angles ;

        // the life period influences the scale of itself.
        if (life <= 0) {
            // Only the x scale is tested and shrunk, and y and z copy it, so the box stays
            // uniform; from scale 1 it takes 0.1 seconds at 5 per second to reach 0.5.
            if (transform.localScale.x > 0.5) {
                var temp_scale = transform.localScale ;
                temp_scale.x -= Time.deltaTime * 5 ;
                temp_scale.y = temp_scale.x ;
                temp_scale.z = temp_scale.x ;
                transform.localScale = temp_scale ;
            }
            else {
                Destroy(gameObject);
            }            
        }
        else {
            life -= Time.deltaTime ;
        }
    }

    public virtual System.Collections.IEnumerator OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player")) {
            // Player gets the item of doom or hp (heal), then the item will disappear.
            if (type == 0) {
                Player_tank_con = other.GetComponent("player_tank_con") as player_tank_con;
                Player_tank_con.do_doom();

                AudioSource.PlayClipAtPoint(item_sound,transform.position,1);
            }
            else if (type == 1) {
            
                // With armor the cap is 150, so anything at or below 100 gains 50 and anything
                // above jumps to 150: hp 80 becomes 130, and hp 120 becomes 150.
                if (PlayerPrefs.GetInt("sw_armor") == 1) {
                
                    if (player_hp.player_hp_static <= 100) {
                        player_hp.player_hp_static += 50 ;
                    }
                    else {
                        player_hp.player_hp_static = 150 ;
                    }
                }
                else {
                    // Without armor the cap is 100: hp 30 becomes 80, and hp 60 becomes 100.
                    if (player_hp.player_hp_static < 50) {
                        player_hp.player_hp_static += 50 ;
                    }
                    else {
                        player_hp.player_hp_static = 100 ;
                    }
                }

                AudioSource.PlayClipAtPoint(item_sound,transform.position,1);
            }
            else if (type == 2) {
                player_hp.doom += 2 ;
                // The saved value takes off the 20 that player_hp.Start adds when it loads the
                // stock, so the next load restores the current count.
                PlayerPrefs.SetInt("doom", Mathf.Clamp(player_hp.doom - 20,0,999999));

                AudioSource.PlayClipAtPoint(item_sound,transform.position,1);
            }

            transform.localScale = transform.localScale + new Vector3(2,2,2);
            // Unity runs an IEnumerator trigger handler as a coroutine, so this wait lets the
            // enlarged box show for a moment before it is removed.
            yield return new WaitForSeconds(0.1f);

            Destroy(gameObject);
        }
    }

    public virtual void Main()
    {
    }
}
