/*
 * Scrolls the main texture sideways over time, wrapping the offset into the 0 to 1 range so it
 * loops without end.
 */
using System;
using UnityEngine;

[System.Serializable]
public class back_scroll : MonoBehaviour
{

    public float scroll_speed ;
    public virtual void Update()
    {
        renderer.material.SetTextureOffset("_MainTex", new Vector2(Mathf.Repeat(Time.time*scroll_speed, 1),0));
    }

    public virtual void Main()
    {
    }
}
