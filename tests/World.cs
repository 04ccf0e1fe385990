using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Plays play/'s scenes as the host does: load, set the device, run frames.</summary>
static class World
{
    public static void Load(string scene, params (string key, int value)[] prefs)
    {
        foreach (var key in new[] { "doom", "best", "sw_armor", "sw_attack", "sw_killtohp" }) PlayerPrefs.SetInt(key, 0);
        foreach (var (key, value) in prefs) PlayerPrefs.SetInt(key, value);
        Time.timeScale = 1;
        Input.keys.Clear();
        Input.touches = new Touch[0];
        Scenes.Register();
        Engine.Load(scene);
        Engine.Frame();
    }

    public static void Run(float seconds)
    {
        for (var i = 0; i < seconds / 0.02f; i++) Engine.Frame();
    }

    public static void Touch(float x, float y, TouchPhase phase)
    {
        Input.touches = new[] { new Touch { position = new Vector2(x, y), phase = phase } };
        Engine.Frame();
        Input.touches = new Touch[0];
    }

    public static void Tap(float x, float y)
    {
        Touch(x, y, TouchPhase.Began);
        Touch(x, y, TouchPhase.Ended);
    }

    public static void Hold(string key, float seconds)
    {
        Input.keys.Add(key);
        Run(seconds);
        Input.keys.Clear();
        Engine.Frame();
    }

    public static T Script<T>() where T : Component => (T)Object.FindObjectsOfType(typeof(T)).FirstOrDefault();
    public static GameObject Player => GameObject.FindWithTag("Player");
    public static GameObject[] Tanks => GameObject.FindGameObjectsWithTag("ai_tank");

    /// <summary>
    /// The spawner's first tank, standing still at the given point and facing the player; the spawner
    /// is then switched off.
    /// </summary>
    public static ai_hp Enemy(Vector3 at, int weapon = 0, int tanks = 1)
    {
        while (Tanks.Length < tanks) Engine.Frame();
        Script<reborn_con>().gameObject.active = false;
        var tank = Tanks[0];
        tank.transform.position = at;
        tank.transform.forward = Player.transform.position - at;
        var ai = tank.GetComponent("tank_ai") as tank_ai;
        (ai.weapon, ai.tank_speed) = (weapon, 0);
        Engine.Frame();
        return tank.GetComponent("ai_hp") as ai_hp;
    }

    /// <summary>Kills the enemy so that it drops an item of the given type, and returns the item.</summary>
    public static item_box Drop(ai_hp enemy, int type)
    {
        enemy.gailv = 0;
        enemy.item_all = Enumerable.Repeat(enemy.item_all[type], 3).ToArray();
        enemy.tank_hp_last = 0;
        Engine.Frame();
        return Script<item_box>();
    }
}
