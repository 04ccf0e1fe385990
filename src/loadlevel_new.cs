/*
 * Loads the scene named in the static level_name as soon as this object starts.
 */
using UnityEngine;
using System;
public class loadlevel_new : MonoBehaviour {

[NonSerialized]
public static string level_name;
    public void Start()
    {
    
    Application.LoadLevel(level_name);
    return;
    }
}
