/*
 * Plays the game's scenes frame by frame through the World helpers. Load opens a scene, optionally
 * with preset PlayerPrefs values. Tap, Touch and Hold feed input, and Run or Engine.Frame advance
 * time. The assertions then read the scripts' static and instance fields, such as player_hp.doom
 * or reborn_con.killed. Most tests load a fresh scene for each case of a tuple loop, so one case's
 * health, missiles or kills do not carry into the next.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;
using static World;

/// <summary>One test a job of the game, through the scenes that play/ builds.</summary>
public class JobTests
{
    /// <summary>
    /// Drops the height so the camera's pitch does not shorten the direction that the drive is
    /// measured along.
    /// </summary>
    static Vector3 Flat(Vector3 v) => new Vector3(v.x, 0, v.z);

    [Fact]
    public void Title_play_reaches_the_battle_through_loading_and_the_other_button_opens_the_store()
    {
        Load("start_01");
        var output = new StringWriter();
        var console = Console.Out;
        Console.SetOut(output);
        // Redirects Console.Out to catch the URL that the title screen's other button writes. The
        // finally block restores the console even if Tap throws.
        try { Tap(400, 100); }
        finally { Console.SetOut(console); }
        Assert.StartsWith("open URL https://", output.ToString());
        Assert.Equal("start_01", Application.loadedLevelName);

        // A touch that begins at (400, 200) switches to loading at once, and one frame later the
        // battle scene, prefabs, is loaded.
        Touch(400, 200, TouchPhase.Began);
        Assert.Equal("loading", Application.loadedLevelName);
        Engine.Frame();
        Assert.Equal("prefabs", Application.loadedLevelName);
    }

    [Fact]
    public void Driving_with_the_up_arrow_or_a_left_half_drag_moves_away_from_the_camera()
    {
        foreach (var drive in new Action[] { () => Hold("up", 1), () => {
            Touch(200, 100, TouchPhase.Began);
            // Replaces the touch list with a Moved touch 200 pixels above where it began, in the
            // screen's left half, and holds it through Run(1).
            Input.touches = new[] { new Touch { position = new Vector2(200, 300), phase = TouchPhase.Moved } };
            Run(1);
            Touch(200, 300, TouchPhase.Ended);
        } })
        {
            Load("prefabs");
            Run(0.5f);
            var away = Flat(Script<player_camera>().transform.forward).normalized;
            var start = Player.transform.position;
            drive();
            // The player must have moved more than 4 units along the camera's flattened forward
            // direction within the one second of driving.
            Assert.True(Vector3.Dot(Player.transform.position - start, away) > 4);
        }
    }

    [Fact]
    public void Camera_turns_round_the_player_about_60_degrees_a_second_with_l_and_back_with_j()
    {
        Load("prefabs");
        Run(0.5f);
        // Compass bearing of the camera seen from the player, in degrees from atan2(x, z). A
        // camera straight along +z gives 0, and one along +x gives 90.
        float Bearing() { var d = Script<player_camera>().transform.position - Player.transform.position; return (float)(Math.Atan2(d.x, d.z) * 180 / Math.PI); }
        var before = Bearing();
        Hold("l", 1);
        // Mathf.Repeat wraps the change into [0, 360), so crossing ±180 still reads right. From
        // 170 to -130 the difference is -300, and Repeat gives 60.
        Assert.InRange(Mathf.Repeat(Bearing() - before, 360), 55, 65);
        Hold("j", 1);
        // Adding 180, wrapping, then taking 180 maps the change into [-180, 180). A small drift of
        // -2 therefore stays -2 instead of becoming 358.
        Assert.InRange(Mathf.Repeat(Bearing() - before + 180, 360) - 180, -3, 3);
    }

    [Fact]
    public void Cannon_shell_takes_7_to_10_and_11_to_16_with_sw_attack_and_the_button_comes_back_after_reload()
    {
        foreach (var (attack, low, high) in new[] { (0, 7, 10), (1, 11, 16) })
        {
            Load("prefabs", ("sw_attack", attack));
            var enemy = Enemy(new Vector3(0, 0, 20));
            var ui = Script<game_ui>();
            // The tap at (720, 80) fires the cannon and hides its button at once. The shell has
            // 0.5 s to cross 20 units, and the button is back after 2.9 s in all.
            Tap(720, 80);
            Assert.False(ui.fire_button.active);
            Run(0.5f);
            // Damage is read as tank_hp minus tank_hp_last.
            Assert.InRange(enemy.tank_hp - enemy.tank_hp_last, low, high);
            Run(2.4f);
            Assert.True(ui.fire_button.active);
        }
    }

    [Fact]
    public void Machine_gun_held_on_space_takes_9_a_hit()
    {
        Load("prefabs");
        var enemy = Enemy(new Vector3(0, 0, 20));
        Hold("space", 0.4f);
        Run(0.3f);
        var damage = enemy.tank_hp - enemy.tank_hp_last;
        // Holding space for 0.4 s, plus 0.3 s for the bullets to land, must give at least two hits
        // of exactly 9 each.
        Assert.True(damage >= 18 && damage % 9 == 0, $"damage {damage}");
    }

    [Fact]
    public void Missiles_fire_a_volley_of_20_that_take_70_lower_and_save_the_stock_and_the_button_stays_away_16_s()
    {
        // A stored doom of 25 gives 45 missiles in battle, 20 more than the save. The assertions
        // keep that gap: 25 left is saved as 5.
        Load("prefabs", ("doom", 25));
        var enemy = Enemy(new Vector3(0, 0, 30));
        var ui = Script<game_ui>();
        Assert.Equal(45, player_hp.doom);
        Tap(720, 180);
        Assert.False(ui.doom_button.active);
        Run(0.1f);
        // After 0.1 s, part of the volley is in the air: at least 2 missiles and never more than
        // 20.
        Assert.InRange(Object.FindObjectsOfType(typeof(daodan_con)).Length, 2, 20);
        Run(3);
        Assert.Equal(25, player_hp.doom);
        Assert.Equal(5, PlayerPrefs.GetInt("doom"));
        // Every hit takes 70, so the health lost is a multiple of 70.
        Assert.True((enemy.tank_hp - enemy.tank_hp_last) % 70 == 0 && enemy.tank_hp_last < enemy.tank_hp);
        Run(12.5f);
        // At 15.6 s after the tap the button is still hidden, and at 16.1 s it is back.
        Assert.False(ui.doom_button.active);
        Run(0.5f);
        Assert.True(ui.doom_button.active);

        // Space with missiles as the weapon starts a volley too; one started during another fires only what is left.
        Script<player_tank_con>().weapon = 2;
        // Two short holds each start a volley. The second starts while the first runs, and
        // together they use up all 25 remaining missiles.
        Hold("space", 0.02f);
        Hold("space", 0.02f);
        Run(2);
        Assert.Equal(0, player_hp.doom);
    }

    [Fact]
    public void Waves_fill_the_field_to_3_tanks_with_no_kills_and_to_6_after_8()
    {
        Load("prefabs");
        // No frame of the first 500 may show more than 3 tanks, and by the end the field holds
        // exactly 3.
        for (var i = 0; i < 500; i++) { Engine.Frame(); Assert.True(Tanks.Length <= 3); }
        Assert.Equal(3, Tanks.Length);
        // Eight kills raise the cap, and within 10 s the waves fill the field to 6.
        reborn_con.killed = 8;
        Run(10);
        Assert.Equal(6, Tanks.Length);
    }

    [Fact]
    public void Enemy_shells_and_bullets_hurt_the_player_and_a_weapon_3_tank_self_destructs_and_takes_its_kill()
    {
        // Weapon 0 fires shells of 8 and weapon 1 bullets of 2, so the health lost must be a
        // multiple of that size.
        foreach (var (weapon, damage) in new[] { (0, 8), (1, 2) })
        {
            Load("prefabs");
            Enemy(new Vector3(0, 0, 20), weapon);
            Run(4.5f);
            Assert.True(player_hp.player_hp_static < 100 && (100 - player_hp.player_hp_static) % damage == 0);
        }
        Load("prefabs");
        var bomber = Enemy(new Vector3(0, 0, 20), 3);
        // Runs up to 5000 frames until the weapon 3 tank has removed itself. Its end is counted as
        // one kill with its own score.
        for (var i = 0; i < 5000 && Tanks.Length > 0; i++) Engine.Frame();
        Assert.Empty(Tanks);
        Assert.Equal(1, reborn_con.killed);
        Assert.Equal(bomber.tank_score, reborn_con.score);
    }

    [Fact]
    public void Kill_counts_scores_sinks_and_removes_the_tank()
    {
        Load("prefabs");
        var enemy = Enemy(new Vector3(0, 0, 20));
        var tank = enemy.gameObject;
        // Zeroing tank_hp_last kills the tank on its next update.
        enemy.tank_hp_last = 0;
        Run(1);
        Assert.Equal(1, reborn_con.killed);
        Assert.Equal(enemy.tank_score, reborn_con.score);
        Assert.Null(tank.GetComponent("ai_hp"));
        Assert.True(tank.transform.position.y < -0.3f);
        Run(4);
        // After 5 s the tank object is destroyed, which the implicit bool reports as false.
        Assert.False(tank);
        Assert.Empty(Tanks);
    }

    [Fact]
    public void Pickups_heal_add_two_missiles_or_wipe_out_every_tank()
    {
        // Puts the item on the player and gives the trigger 0.2 s to fire. The item must then be
        // destroyed.
        void PickUp(item_box item) { item.transform.position = Player.transform.position; Run(0.2f); Assert.False(item); }

        Load("prefabs");
        // Drop type 1 heals 50, 40 to 90; type 2 adds two missiles, 20 to 22, saved as 2; type 0,
        // with two tanks on the field, kills both.
        var heal = Drop(Enemy(new Vector3(0, 0, 20)), 1);
        player_hp.player_hp_static = 40;
        PickUp(heal);
        Assert.Equal(90, player_hp.player_hp_static);

        Load("prefabs");
        var missiles = Drop(Enemy(new Vector3(0, 0, 20)), 2);
        PickUp(missiles);
        Assert.Equal(22, player_hp.doom);
        Assert.Equal(2, PlayerPrefs.GetInt("doom"));

        Load("prefabs");
        var wipe = Drop(Enemy(new Vector3(0, 0, 20), tanks: 2), 0);
        PickUp(wipe);
        Assert.Equal(2, reborn_con.killed);
        Assert.Empty(Object.FindObjectsOfType(typeof(ai_hp)));
    }

    [Fact]
    public void Game_over_switches_the_hud_off_and_the_final_screen_on_and_saves_the_stock()
    {
        Load("prefabs", ("doom", 25));
        var hud = Script<text_con>().gameObject;
        player_hp.doom = 30;
        // Game over with 30 missiles saves 10, which keeps the gap of 20 between the battle stock
        // and the save.
        player_hp.player_hp_static = 0;
        Engine.Frame();
        Assert.False(hud.active);
        Assert.NotNull(Script<final_text_con>());
        Assert.Equal(10, PlayerPrefs.GetInt("doom"));
    }

    [Fact]
    public void Pause_continue_home_retry_and_the_final_home_and_retry_do_what_game_ui_says()
    {
        Load("prefabs");
        var ui = Script<game_ui>();
        // The tap at (760, 440) pauses the game. The tap at (400, 300) continues it.
        Tap(760, 440);
        Assert.Equal(0, Time.timeScale);
        Assert.True(ui.continiue_button.active && ui.home_button.active && ui.retry_button.active && !ui.pause_button.active);
        Tap(400, 300);
        Assert.Equal(1, Time.timeScale);
        Assert.True(!ui.continiue_button.active && !ui.home_button.active && ui.pause_button.active);

        // Home at (300, 200) leads to start_01 and retry at (500, 200) to prefabs. Both must leave
        // timeScale back at 1.
        foreach (var (x, y, scene) in new[] { (300, 200, "start_01"), (500, 200, "prefabs") })
        {
            Load("prefabs");
            Tap(760, 440);
            Tap(x, y);
            Engine.Frame();
            Assert.Equal(1, Time.timeScale);
            Assert.Equal(scene, Application.loadedLevelName);
        }
        // Once a frame has passed at zero health, the final screen's home and retry sit at y 120.
        foreach (var (x, y, scene) in new[] { (300, 120, "start_01"), (500, 120, "prefabs") })
        {
            Load("prefabs");
            player_hp.player_hp_static = 0;
            Engine.Frame();
            Tap(x, y);
            Engine.Frame();
            Assert.Equal(scene, Application.loadedLevelName);
        }
    }

    [Fact]
    public void Hud_shows_the_missiles_health_and_score_as_they_change()
    {
        Load("prefabs");
        var hud = Script<text_con>();
        // At the start the HUD shows 20 missiles, full health of 100 and a score of 0.
        Assert.Equal(("20", "100", "0"), (hud.text_mesh_doom.text, hud.text_mesh_hp.text, hud.text_mesh_score.text));
        (player_hp.doom, player_hp.player_hp_static, reborn_con.score) = (7, 70, 30);
        Engine.Frame();
        Assert.Equal(("7", "70", "30"), (hud.text_mesh_doom.text, hud.text_mesh_hp.text, hud.text_mesh_score.text));
    }

    [Fact]
    public void Final_screen_saves_a_score_above_the_best_and_shows_the_new_label()
    {
        // With a best of 50 a score of 30 is not saved and no new label shows. With a best of 10
        // it is saved as 30 and the label shows. The best field always shows the old best.
        foreach (var (best, score, beaten) in new[] { (50, 30, false), (10, 30, true) })
        {
            Load("prefabs", ("best", best));
            reborn_con.score = score;
            player_hp.player_hp_static = 0;
            Run(0.1f);
            var final = Script<final_text_con>();
            Assert.Equal((Math.Max(best, score).ToString(), score.ToString()), (PlayerPrefs.GetInt("best").ToString(), final.text_mesh_score.text));
            Assert.Equal(best.ToString(), final.text_mesh_best.text);
            Assert.Equal(beaten, final.new_text.renderer.enabled);
        }
    }

    [Fact]
    public void Effects_explosions_play_out_doom_goes_barriers_flash_background_scrolls_shadow_stays_down()
    {
        Load("prefabs");
        var tank = Player.GetComponent("player_tank_con") as player_tank_con;
        // The first muzzle flash shows when the cannon fires and is hidden again once the blast
        // has played out.
        var flash = tank.paodan_fire_all[0];
        Tap(720, 80);
        Assert.True(flash.active);
        Run(0.5f);
        // Exactly one type 1 tex_ani, the blast, exists at this point. Its frame index must
        // advance within 0.1 s, and the blast must be destroyed 0.5 s later.
        var blast = Object.FindObjectsOfType(typeof(tex_ani)).Cast<tex_ani>().Single(t => t.type == 1);
        var index = blast.index;
        Run(0.1f);
        Assert.True(blast.index > index);
        Run(0.5f);
        Assert.False(blast);
        Assert.False(flash.active);

        var enemy = Enemy(new Vector3(0, 0, 30));
        // Calling do_doom directly makes one doom_con, which is gone after 1.1 s.
        tank.do_doom();
        Assert.Single(Object.FindObjectsOfType(typeof(doom_con)));
        Run(1.1f);
        Assert.Empty(Object.FindObjectsOfType(typeof(doom_con)));

        Player.transform.position = new Vector3(0, 0, 96);
        // The first barrier beyond z 90 is the one the player drives into from z 96.
        var wall = Object.FindObjectsOfType(typeof(bound_render)).Cast<bound_render>().First(b => b.transform.position.z > 90);
        Hold("up", 0.5f);
        Assert.True(wall.renderer.enabled);
        // Stopped at the wall, less one frame's drive into it that the next push-out takes back.
        Assert.InRange(Player.transform.position.z, 96.5f, 97.2f);
        // The barrier's flash is off again 1.2 s after the drive stops.
        Run(1.2f);
        Assert.False(wall.renderer.enabled);

        var scroll = Script<back_scroll>().renderer.material.mainTextureOffset.x;
        Run(0.5f);
        Assert.NotEqual(scroll, Script<back_scroll>().renderer.material.mainTextureOffset.x);

        // Every 2 s shadow_con's reset puts the shadow back under its parent for a frame.
        Player.transform.position = new Vector3(0, 3, 0);
        // One of two consecutive frames must find the shadow at y 0 to three decimals. The player
        // must still be above 2, so the shadow's height does not come from the player landing.
        var shadow = (Player.GetComponent("shadow_con") as shadow_con).shadow.transform;
        Engine.Frame();
        var height = shadow.position.y;
        Engine.Frame();
        Assert.Equal(0, Math.Min(Math.Abs(height), Math.Abs(shadow.position.y)), 3);
        Assert.True(Player.transform.position.y > 2);
    }
}
