/*
 * Stretches this object along its up axis to the distance of the first collider hit within 10000
 * units.
 */
using System;
using UnityEngine;

[System.Serializable]
public class red_ray : MonoBehaviour
{

    public virtual void Update()
    {
        RaycastHit hit = default( RaycastHit ) ;

        Physics.Raycast(transform.position , transform.up , out hit , 10000);

        var temp_scale = transform.localScale ;
        // With no hit the distance stays 0, which flattens the object.
        temp_scale.y = hit.distance ;
        transform.localScale = temp_scale ;

    }

    public virtual void Main()
    {
    }
}
