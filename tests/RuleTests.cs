/*
 * Checks the numeric rules behind the jobs one case at a time: health caps with and without
 * sw_armor, the tank cap for each number of kills, and the size of a missile volley. Some cases
 * call a script's method directly and skip the frame loop.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static World;

/// <summary>The rules that the jobs rest on, a test for each path of their own.</summary>
public class RuleTests
{
    [Fact]
    public void Heals_of_items_and_kills_cap_at_100_or_150_with_sw_armor()
    {
        Load("prefabs");
        var enemy = Enemy(new Vector3(0, 0, 20));
        var item = Drop(enemy, 1);
        var player = Player.collider;
        // Each item heals 50, capped at 100 or, with sw_armor, at 150. For example 120 plus 50
        // gives 150.
        foreach (var (armor, before, after) in new[] { (0, 40, 90), (0, 60, 100), (1, 100, 150), (1, 120, 150) })
        {
            PlayerPrefs.SetInt("sw_armor", armor);
            player_hp.player_hp_static = before;
            // Runs the trigger coroutine only up to its first yield. The test relies on the heal
            // being applied before that yield.
            item.OnTriggerEnter(player).MoveNext();
            Assert.Equal(after, player_hp.player_hp_static);
        }
        // With sw_killtohp a kill heals up to the cap. Without it 98 stays 98, yet 99 still rises
        // to 100, and with sw_armor 149 rises to 150.
        foreach (var (armor, killtohp, before, after) in new[] { (0, 1, 98, 100), (0, 0, 98, 98), (0, 0, 99, 100), (1, 1, 148, 150), (1, 0, 149, 150) })
        {
            PlayerPrefs.SetInt("sw_armor", armor);
            PlayerPrefs.SetInt("sw_killtohp", killtohp);
            player_hp.player_hp_static = before;
            enemy.Update();
            Assert.Equal(after, player_hp.player_hp_static);
        }
    }

    [Fact]
    public void Player_health_is_capped_at_100_or_150_with_sw_armor()
    {
        foreach (var (armor, cap) in new[] { (0, 100), (1, 150) })
        {
            Load("prefabs", ("sw_armor", armor));
            Assert.Equal(cap, player_hp.player_hp_static);
            player_hp.player_hp_static = 200;
            Engine.Frame();
            Assert.Equal(cap, player_hp.player_hp_static);
        }
    }

    [Fact]
    public void Tank_caps_rise_with_kills_and_hold_at_13_from_41_to_60()
    {
        Load("prefabs");
        var reborn = Script<reborn_con>();
        // The cap rises with kills: 7 gives 3, 14 gives 6 and 27 gives 10. It holds at 13 from 40
        // to 60 kills, and 61 gives 16.
        foreach (var (killed, cap) in new[] { (7, 3), (14, 6), (27, 10), (40, 13), (60, 13), (61, 16) })
        {
            reborn_con.killed = killed;
            reborn.find_all_tank();
            Assert.Equal(cap, reborn.maximum_tank);
        }
    }

    [Fact]
    public void Missile_volley_fires_the_whole_stock_under_20_and_nothing_with_none()
    {
        foreach (var stock in new[] { 5, 0 })
        {
            Load("prefabs");
            Enemy(new Vector3(0, 0, 30));
            player_hp.doom = stock;
            Tap(720, 180);
            var fired = 0;
            // Tracks the largest number of missiles in flight at once, since missiles disappear as
            // they land.
            for (var i = 0; i < 50; i++) { Engine.Frame(); fired = System.Math.Max(fired, Object.FindObjectsOfType(typeof(daodan_con)).Length); }
            Assert.Equal(stock, fired);
            Assert.Equal(0, player_hp.doom);
            // With no missiles to fire, the button never goes away.
            Assert.Equal(stock == 0, Script<game_ui>().doom_button.active);
        }
    }
}
