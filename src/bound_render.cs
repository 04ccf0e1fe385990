/*
 * Flashes a boundary object whenever the player collides with this one, fading its material alpha
 * from 1 down to 0 over one second and then hiding its renderer.
 */
using System;
using UnityEngine;

[System.Serializable]
public class bound_render : MonoBehaviour
{

    public GameObject bound ;
    public float show_bound_time ;

    public virtual void Update()
    {
        // show_bound_time doubles as the alpha, so a hit resets it to 1 and each frame subtracts
        // elapsed time; half a second after a hit the alpha is 0.5.
        if (show_bound_time > 0) {
            if (bound.renderer.enabled == false) {
                bound.renderer.enabled = true ;
            }
            var temp_color = bound.renderer.material.color ;
            temp_color.a = show_bound_time ;
            bound.renderer.material.color = temp_color ;
            show_bound_time -= Time.deltaTime ;
        }
        else {
            if (bound.renderer.enabled == true) {
                bound.renderer.enabled = false ;
            }
        }
    }

    public virtual void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.CompareTag("Player")) {
            show_bound_time = 1 ;
        }
    }

    public virtual void Main()
    {
    }
}
