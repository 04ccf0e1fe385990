/*
 * Drives the player tank: movement, turret aiming and three weapons. Update reads a virtual stick
 * from touches on the left half of the screen, or else the keyboard axes, turns the body toward
 * that direction relative to the camera and moves it; the turret then follows the camera's
 * flattened forward. Space fires the selected weapon: 0 starts a shell volley from every barrel, 1
 * runs the machine gun while held, and 2 launches a fan of missiles drawn from the static doom
 * stock. do_doom, which item_box calls, hits each enemy tank that has ai_hp for 900 hp at once.
 */
using System;
using UnityEngine;

[System.Serializable]
public class player_tank_con : MonoBehaviour
{

    // Script Assets

    public GameObject paotai ;
    /// <summary>
    /// Barrel mounts; do_fire spawns one shell per entry and uses the same index into
    /// paodan_fire_all, so that array needs at least as many entries.
    /// </summary>
    public GameObject[] paotai_all ;

    public GameObject paotai_body ;
    public GameObject tank_body ;
    public  float tank_speed ;
    public  Vector3 tank_dir ;

    public Camera camera_player ;

    public GameObject tank_fire_smork ;
    public GameObject tank_smork ;

    public GameObject paodan_fire ;
    public GameObject[] paodan_fire_all ;
    public GameObject paodan ;

    /// <summary>
    /// Seconds until the cannon may fire again; Update counts it down and do_fire sets it to
    /// reload_speed.
    /// </summary>
    public float paodan_next ;

    public GameObject tank_jiqiang ;
    public GameObject tank_zidan ;
    public GameObject jiqiang_fire ;

    public GameObject tank_daodan ;
    public GameObject tank_daodan_smork ;
    public GameObject tank_doom ;
    public GameObject daodan_smork ;

    public int screen_width ;

    public int screen_height ;

    public Vector2 move_org ;

    public Vector2 move_joy ;

    public Vector2 move_dir ;

    public bool move ;

    public int weapon ;

    /// <summary>
    /// Seconds until the next machine-gun bullet may spawn.
    /// </summary>
    public float zidan_next ;

    public int daodan_left ;

    public float reload_speed;

    public int range;

    /// <summary>
    /// Multiplier on tank_speed; at a tank_speed of 10 the body moves at 7 or 9 units per second.
    /// </summary>
    public float max_speed;



    // Script

    public virtual void Start()
    {

        screen_width = Screen.width ;
        screen_height = Screen.height ;

        // These templates stay inactive in the scene; the weapons clone them and activate only the
        // clones.
        paodan.active = false;
        tank_zidan.active = false ;
        tank_daodan.active = false ;

        tank_doom.SetActiveRecursively(false);

        paodan_next = 0 ;
        
        if (PlayerPrefs.GetInt("sw_speed") == 1) {
            max_speed = 0.9f ;
        }
        else {
            max_speed = 0.7f ;
        }
        
        if (PlayerPrefs.GetInt("sw_reload") == 1) {
            reload_speed = 1.5f;
        }
        else {
            reload_speed = 2.8f;
        }
    }

    public virtual void Update()
    {
        
        if (paodan_next > 0) {
            paodan_next -= Time.deltaTime ;
        }

        for (int i = 0; i<Input.touchCount; ++i) {

            if (Input.touches[i].position.x < screen_width/2) {

                if (Input.touches[i].phase == TouchPhase.Began) {
                    move_org = Input.touches[i].position ;
                }
                move_joy = Input.touches[i].position ;

                // A drag counts only when the squared pixel distance from the origin, divided by
                // screen width, exceeds 3: on a 960-pixel-wide screen that is about 54 pixels.
                if ((move_org - Input.touches[i].position).sqrMagnitude/screen_width > 3) {
                    move_org = Vector2.Lerp(move_org, Input.touches[i].position,Time.deltaTime*0.5f);
                    // Only the direction is kept, so the tank's speed does not depend on how far
                    // the finger moves.
                    move_dir = (move_org - Input.touches[i].position).normalized ;
                    move = true ;
                }

                if (Input.touches[i].phase == TouchPhase.Ended) {
                    move = false ;
                    move_joy = move_org ;
                }
                    
            }
        }

        if (Input.touchCount == 0) {
            move = false ;

            move_joy = move_org ;
        }

        if (move) {
            // The stick vector points from the finger back to the origin, so it is negated;
            // converting through the camera makes an upward drag mean away from the camera, and y
            // is zeroed so the tank stays level.
            tank_dir = camera_player.transform.TransformDirection(new Vector3(-move_dir.x,0,-move_dir.y)).normalized ;
            tank_dir.y = 0 ;

            tank_speed = 10 ;
            tank_body.transform.forward = Vector3.Lerp(tank_body.transform.forward, tank_dir, Time.deltaTime*2);
        }
        else if (Input.GetAxis("Horizontal") != 0 || Input.GetAxis("Vertical") != 0){
            tank_dir = camera_player.transform.TransformDirection(new Vector3(Input.GetAxis("Horizontal"),0,Input.GetAxis("Vertical"))).normalized ;
            tank_dir.y = 0 ;

            tank_speed = 10 ;
            tank_body.transform.forward = Vector3.Lerp(tank_body.transform.forward, tank_dir, Time.deltaTime*2);
        }
        else {
            // With no input the tank coasts, its speed easing toward zero rather than stopping at
            // once.
            tank_speed = Mathf.Lerp(tank_speed, 0, Time.deltaTime*1);
        }
        
        tank_move();


        // At 60 fps the factor is about 1.33, which Lerp clamps to 1, so the turret matches the
        // camera in the same frame.
        paotai.transform.forward = Vector3.Lerp(paotai.transform.forward, camera_player.transform.forward, Time.deltaTime*80);

        var temp_forward = paotai.transform.forward ;
        // Flattened so the turret only turns horizontally even though the camera looks down at the
        // tank.
        temp_forward.y = 0 ;
        paotai.transform.forward = temp_forward ;

        for (int i = 0; i<paotai_all.Length; ++i) {
            paotai_all[i].transform.forward = paotai.transform.forward;
        }

        if (Input.GetKeyDown("space")) {
            if (weapon == 0) {
                StartCoroutine(do_fire());
            }
            else if (weapon == 2) {
                StartCoroutine(do_daodan());
            }
        }


        if (Input.GetKey("space") && weapon == 1) {
            do_jiqiang();
        }

        // Releasing space always shuts the machine gun off, whatever weapon is selected.
        if (Input.GetKeyUp("space")) {
            shut_jiqiang();
        }

        if (zidan_next > 0) {
            zidan_next -= Time.deltaTime ;
        }

    }

    public virtual void tank_move()
    {
        tank_body.transform.Translate(tank_body.transform.forward * Time.deltaTime * tank_speed * max_speed, Space.World);
    }

    public virtual System.Collections.IEnumerator do_fire()
    {
        // The reload starts with the first shot, so the staggered shots of a volley count toward
        // it.
        if (paodan_next <= 0) {
            paodan_next = reload_speed ;

            for (int i = 0; i<paotai_all.Length; ++i) {
                // The single turret audio source is restarted for each barrel so every shot is
                // heard.
                paotai.audio.Stop();
                paotai.audio.Play();
                paodan_fire_all[i].SetActiveRecursively(true);

                var paodan_temp_in = Instantiate(paodan,paotai_all[i].transform.position,paodan.transform.rotation) as GameObject ;
                paodan_temp_in.transform.parent = null ;
                paodan_temp_in.active = true;

                yield return new WaitForSeconds(0.1f);
            }

        }
    }

    public virtual void do_jiqiang()
    {
        // The emitter and its sound start only on the first held frame rather than every frame.
        if (tank_jiqiang.particleEmitter.emit == false) {
            tank_jiqiang.particleEmitter.emit = true ;
            tank_jiqiang.audio.Play();
        }

        if (zidan_next <= 0) {

            var zidan_temp_in = Instantiate(tank_zidan,tank_zidan.transform.position,tank_zidan.transform.rotation) as GameObject ;
            zidan_temp_in.transform.parent = null ;
            zidan_temp_in.active = true;

            zidan_temp_in.rigidbody.AddRelativeForce(Vector3.forward * 4000);

            // This gives about 6.7 bullets per second while space is held.
            zidan_next = 0.15f ;

        }

        if (jiqiang_fire.renderer.enabled == false) {
            jiqiang_fire.renderer.enabled = true ;
        }
        else {
            // The flash shrinks at 20 per second from 1.5 and resets once it reaches zero, so it
            // loops every 0.075 seconds.
            if (jiqiang_fire.transform.localScale.x <= 0) {
                jiqiang_fire.transform.localScale = new Vector3(1.5f,1.5f,1.5f);
            }
            else {
                jiqiang_fire.transform.localScale = jiqiang_fire.transform.localScale - new Vector3(1,1,1) * Time.deltaTime * 20 ;
            }
            jiqiang_fire.transform.Rotate(-jiqiang_fire.transform.up * Time.deltaTime * 30, Space.World);

        }
        
    }

    public virtual void shut_jiqiang()
    {
        if (tank_jiqiang.particleEmitter.emit == true) {
            tank_jiqiang.particleEmitter.emit = false ;
            tank_jiqiang.audio.Stop();
        }

        if (jiqiang_fire.renderer.enabled == true) {
            jiqiang_fire.renderer.enabled = false ;
        }
    }

    public virtual System.Collections.IEnumerator do_daodan()
    {
        // A volley fires up to 20 missiles, or the whole stock if it is smaller. With no stock
        // nothing is fired, and a volley stops once another has spent the stock.
        if (player_hp.doom >= 20) {
            daodan_left = 20 ;
        }
        else {
            daodan_left = player_hp.doom ;
        }

        var ai_tanks = GameObject.FindGameObjectsWithTag("ai_tank") ;

        for (int i = 0; i<daodan_left && player_hp.doom > 0; ++i) {
            var daodan_temp_in = Instantiate(tank_daodan,tank_daodan.transform.position,tank_daodan.transform.rotation) as GameObject ;
            daodan_temp_in.transform.parent = null ;

            var temp_dd = daodan_temp_in.GetComponent("daodan_con") as daodan_con ;
            // Each missile picks a random enemy. With no enemies it has no target and flies straight.
            if (ai_tanks.Length > 0)
            temp_dd.target = ai_tanks[UnityEngine.Random.Range(0, ai_tanks.Length)];

            var temp_rot = daodan_temp_in.transform.localEulerAngles ;
            // Fans the missiles 18 degrees apart: i 0 is at minus 180 degrees, i 10 points
            // straight ahead and i 19 is at plus 162, so a full volley of 20 covers a whole
            // circle.
            temp_rot.y += (i - 10) * 18 ;
            daodan_temp_in.transform.localEulerAngles = temp_rot ;

            daodan_temp_in.active = true;

            tank_daodan_smork.particleEmitter.Emit();

            player_hp.doom --;

            yield return new WaitForSeconds(0.05f);
        }
            PlayerPrefs.SetInt("doom", Mathf.Clamp(player_hp.doom - daodan_left,0,9999));
    }

    public virtual void do_doom()
    {
        var ai_tanks = GameObject.FindGameObjectsWithTag("ai_tank") ;

        for (int i = 0; i<ai_tanks.Length; ++i) {
            var tank_doom_temp = Instantiate(tank_doom,ai_tanks[i].transform.position,tank_doom.transform.rotation) as GameObject ;
            tank_doom_temp.SetActiveRecursively(true);

            var daodan_smork_temp = Instantiate(daodan_smork,ai_tanks[i].transform.position,daodan_smork.transform.rotation) as GameObject ;
            daodan_smork_temp.SetActiveRecursively(true);

            // Tanks without ai_hp still get both effects but take no damage.
            if (ai_tanks[i].GetComponent("ai_hp")) {
                var temp_aihp = ai_tanks[i].GetComponent("ai_hp") as ai_hp ;
                temp_aihp.tank_hp_last -= 900 ;
            }
        }
    }

    public virtual void Main()
    {
    }
}
