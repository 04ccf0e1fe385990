/*
 * Keeps a shadow object on the ground plane at y 0 and facing level. When Main runs, it also snaps
 * the shadow back under its parent every 2 seconds.
 */
using System;
using UnityEngine;

[System.Serializable]
public class shadow_con : MonoBehaviour
{

    public GameObject shadow;

    public virtual void Update()
    {
        var temp_pos = shadow.transform.position ;
        temp_pos.y = 0 ;
        shadow.transform.position = temp_pos ;
        var temp_forward = shadow.transform.forward ;
        temp_forward.y = 0 ;
        shadow.transform.forward = temp_forward ;
    }

    public virtual void reset()
    {
        shadow.transform.localPosition = Vector3.zero ;

        shadow.transform.localEulerAngles = Vector3.zero ;
    }

    public virtual void Main()
    {
        // The random first delay of under one second staggers the resets across many shadows.
        InvokeRepeating("reset",UnityEngine.Random.value,2);
    }
}
