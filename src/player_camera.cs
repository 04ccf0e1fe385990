/*
 * Orbit camera that follows a target at a fixed distance in LateUpdate. Touches on the right half
 * of the screen drag a virtual stick whose horizontal offset, clamped to 30 pixels either way,
 * turns the camera around the target. The J and L keys turn it at 60 degrees per second. Height
 * eases toward 3, and the camera is turned to look at the target at the end of each frame.
 */
using System;
using UnityEngine;

[System.Serializable]
public class player_camera : MonoBehaviour
{

    public GameObject target ;
    public float dis;

    public int screen_width ;
    public Vector2 move_org ;
    public Vector2 move_joy ;
    public Vector2 move_dir ;
    public bool move ;

    public virtual void Start()
    {
        dis = 10 ;
        screen_width = Screen.width ;
    }

    public virtual void LateUpdate()
    {
        transform.position = target.transform.position;
        // The camera is set back along its previous forward, so the orbit angle left by earlier
        // rotations is kept.
        transform.position = transform.position - transform.forward * dis ;

        for (int i = 0; i<Input.touchCount; ++i) {

            if (Input.touches[i].position.x > screen_width/2) {

                if (Input.touches[i].phase == TouchPhase.Began) {
                    move_org = Input.touches[i].position ;
                }
                move_joy = Input.touches[i].position ;

                // The origin drifts toward the finger, so a held drag slowly recenters and the
                // turning fades out.
                move_org = Vector2.Lerp(move_org, Input.touches[i].position,Time.deltaTime*2);
                move_dir = move_org - Input.touches[i].position ;
                if (move_dir.x > 30) {  
                    move_dir.x = 30; 
                }
                else if (move_dir.x < -30) {
                    move_dir.x = -30 ;
                }

                move = true ;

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

        // At the clamp of 30 pixels the camera turns 60 degrees per second, the same rate as the
        // keys.
        if (move) transform.RotateAround(target.transform.position,Vector3.up, -move_dir.x * Time.deltaTime * 2);

        if (Input.GetKey(KeyCode.L)) transform.RotateAround(target.transform.position,Vector3.up, 60*Time.deltaTime);
        if (Input.GetKey(KeyCode.J)) transform.RotateAround(target.transform.position,Vector3.up, -60*Time.deltaTime);

        var temp_pos = transform.position ;
        temp_pos.y = Mathf.Lerp(temp_pos.y,3,Time.deltaTime*4) ;
        transform.position = temp_pos ;

        transform.LookAt(target.transform);

    }

    public virtual void Main()
    {
    }
}
