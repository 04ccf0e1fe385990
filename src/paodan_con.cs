/*
 * Shell fired by the player tank. It flies along its forward while sinking and expires after 2.5
 * seconds. On hitting ground or an enemy tank it spawns a smoke effect and destroys itself, and an
 * enemy hit also pushes the tank and lowers its hp. Damage and speed come from upgrade flags saved
 * in PlayerPrefs.
 */
using System;
using UnityEngine;

[System.Serializable]
public class paodan_con : MonoBehaviour
{

    public GameObject paodan_smork ;
    public float lefttime ;
    public int damage ;
    public float speed ;

    public virtual void Start()
    {
        if (PlayerPrefs.GetInt("sw_attack") == 1) {
            damage = 11 ;
        }
        else {
            damage = 7 ;
        }
        if (PlayerPrefs.GetInt("sw_range") == 1) {
            speed = 105 ;
        }
        else {
            speed = 100 ;
        }

        lefttime = 2.5f ;

    }

    public virtual void Update()
    {
        transform.Translate(transform.forward * Time.deltaTime * speed, Space.World);
        var temp_pos = transform.position ;
        // A constant sink of 3.55 units per second rather than physics gravity, so the drop grows
        // linearly: over the full 2.5 seconds the shell falls about 8.9 units.
        temp_pos.y -= Time.deltaTime * 3.55f ;
        transform.position = temp_pos ;
        if (lefttime<=0) {
            Destroy(gameObject);
        }
        else {
            lefttime -= Time.deltaTime ;
        }
    }

    public virtual void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("ground")) {
            var paodan_smork_in = Instantiate(paodan_smork,transform.position,paodan_smork.transform.rotation) as GameObject;
            paodan_smork_in.SetActiveRecursively(true);
            Destroy(gameObject);
        }

        if (other.CompareTag("ai_tank")) {
            var paodan_smork_in = Instantiate(paodan_smork,transform.position,paodan_smork.transform.rotation) as GameObject;
            paodan_smork_in.SetActiveRecursively(true);
            // The impact sound plays on about 35 percent of enemy hits.
            if (UnityEngine.Random.value > 0.65f) {
                paodan_smork_in.audio.Play();
            }
            // Only tanks near ground level, below y 0.3, get an upward shove at the impact point.
            if (other.transform.position.y < 0.3f) {
                other.gameObject.rigidbody.AddForceAtPosition(Vector3.up * 20, transform.position);
            }

            // Unity defers Destroy to the end of the frame, so the damage step below still runs.
            Destroy(gameObject);
            var temp_ai_hp = other.GetComponent("ai_hp") as ai_hp ;
            // Damage is a random float between damage and 1.5 times damage, cast to int: with
            // damage 7 that is 7 to 10.5, truncated to 7 to 10.
            temp_ai_hp.tank_hp_last = temp_ai_hp.tank_hp_last - (int)UnityEngine.Random.Range(damage, damage+damage*0.5f);
        }
        
    }

    public virtual void Main()
    {
    }
}
