/*
 * Builds each scene's objects in code. Register maps scene names to builder methods, which
 * Engine.Load calls. start_01 makes the menu camera and two buttons, loading holds the level
 * loader, and prefabs assembles the playing field. That field holds the player tank with its
 * weapons, the HUD, the final screen, three item boxes and four enemy tanks. Objects that are
 * copied or switched on later are deactivated through Template, so Load does not wake them.
 * Buttons and texts are placed by rays from the main camera, so that camera is made and posed
 * before them.
 */
using System.Linq;
using UnityEngine;

/// <summary>
/// The host's part: builds the game's three scenes in code from the scripts in src/, with the
/// objects and field values that the scripts imply. No art: renderers keep blank materials.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// This must run before the first Engine.Load, which reads the builder from this dictionary by
    /// name. The dictionary indexer throws KeyNotFoundException for a name that is not registered
    /// here.
    /// </summary>
    public static void Register()
    {
        Engine.scenes["start_01"] = start_01;
        Engine.scenes["loading"] = loading;
        Engine.scenes["prefabs"] = prefabs;
    }

    static void start_01()
    {
        var camera = MainCamera();
        var ui = Make("start_ui").AddComponent<start_ui>();
        ui.play = Button(camera, "play", 400, 200);
        ui.ad = Button(camera, "ad", 400, 100);
        ui.botton_sound = new AudioClip();
    }

    static void loading() => Make("loading").AddComponent<loadlevel_new>();

    static void prefabs()
    {
        // The box is 1 high and centred at y = -0.5, so the ground's top face lies at y = 0, where
        // tank origins sit.
        var ground = Make("ground", null, new Vector3(0, -0.5f, 0));
        ground.tag = "ground";
        Box(ground, new Vector3(400, 1, 400));
        foreach (var (x, z) in new[] { (100, 0), (-100, 0), (0, 100), (0, -100) })
        {
            var wall = Make("barrier", null, new Vector3(x, 5, z));
            // Walls at z = ±100 (x == 0) span 200 along x and 2 along z. Walls at x = ±100 span
            // 200 along z. Together they close a 200 by 200 square in the middle of the 400 by 400
            // ground.
            Box(wall, x == 0 ? new Vector3(200, 10, 2) : new Vector3(2, 10, 200));
            wall.AddComponent<Renderer>().enabled = false;
            wall.AddComponent<bound_render>().bound = wall;
        }
        var background = Make("background");
        background.AddComponent<Renderer>();
        background.AddComponent<back_scroll>().scroll_speed = 0.01f;

        // This one inactive smoke object serves the player's projectiles and every enemy shell. It
        // lies outside each projectile's hierarchy, so a cloned projectile keeps pointing at this
        // object rather than at a copy.
        var smork = Template(Explosion("smork", 1, null, Vector3.zero));

        var player = Make("player_tank");
        player.tag = "Player";
        // The box is 3 wide, 2 high and 4 long, centred 1 up, so its bottom rests at the tank's
        // origin on the ground's top.
        Box(player, new Vector3(3, 2, 4), new Vector3(0, 1, 0));
        player.AddComponent<Rigidbody>();
        var tank = player.AddComponent<player_tank_con>();
        tank.tank_body = player;
        tank.weapon = 1;
        var turret = Make("paotai", player.transform, new Vector3(0, 1.5f, 0));
        turret.AddComponent<AudioSource>();
        tank.paotai = turret;
        tank.paotai_all = new[] { turret };
        tank.paodan_fire_all = new[] { Template(Explosion("paodan_fire", 0, turret.transform, new Vector3(0, 0, 2.5f))) };
        // The out parameter hands back the projectile's script, so its fields can be filled in on
        // the following lines.
        tank.paodan = Template(Shot<paodan_con>("paodan", turret.transform, out var shell));
        shell.paodan_smork = smork;
        tank.tank_zidan = Template(Shot<zidan_con>("tank_zidan", turret.transform, out var bullet));
        bullet.left_time = 1;
        // This is a self-reference. When Engine.Clone copies this bullet, it remaps references
        // inside the copied hierarchy, so the copy's zidan points at the copy itself, not at this
        // template.
        bullet.zidan = tank.tank_zidan;
        bullet.zidan_smork = bullet.zidan_spark = smork;
        tank.tank_daodan = Template(Shot<daodan_con>("tank_daodan", turret.transform, out var missile));
        missile.daodan_smork = smork;
        tank.jiqiang_fire = Make("jiqiang_fire", turret.transform, new Vector3(0.6f, 0, 2));
        tank.jiqiang_fire.AddComponent<Renderer>().enabled = false;
        tank.tank_jiqiang = Make("tank_jiqiang", turret.transform, new Vector3(0.6f, 0, 2));
        tank.tank_jiqiang.AddComponent<ParticleEmitter>();
        tank.tank_jiqiang.AddComponent<AudioSource>();
        tank.tank_daodan_smork = Make("tank_daodan_smork", turret.transform);
        tank.tank_daodan_smork.AddComponent<ParticleEmitter>();
        var sight = Make("red_ray", turret.transform, new Vector3(0, 0, 2));
        sight.transform.localEulerAngles = new Vector3(90, 0, 0);
        sight.AddComponent<Renderer>();
        sight.AddComponent<red_ray>();
        tank.tank_doom = Make("tank_doom");
        tank.tank_doom.AddComponent<doom_con>();
        Template(tank.tank_doom);
        tank.daodan_smork = smork;
        player.AddComponent<shadow_con>().shadow = Shadow(player);

        var camera = MainCamera();
        // The camera is posed before any button or text is made, because OnScreen places them
        // along rays from the camera's current pose. As their ancestor, the camera carries them
        // along when it moves later.
        camera.transform.position = new Vector3(0, 3, -10);
        camera.transform.LookAt(player.transform);
        tank.camera_player = camera.GetComponent<UnityEngine.Camera>();
        camera.AddComponent<player_camera>().target = player;
        var ui = camera.AddComponent<game_ui>();
        ui.player_tank_con = tank;
        ui.botton_sound = new AudioClip();
        var hud = Make("game_ui", camera.transform);
        // Positions are pixels within Screen's fixed 800 by 480, so pause at 760, 440 sits 40
        // pixels in from two edges.
        ui.pause_button = Button(hud, "pause", 760, 440);
        ui.continiue_button = Button(hud, "continue", 400, 300);
        ui.home_button = Button(hud, "home", 300, 200);
        ui.retry_button = Button(hud, "retry", 500, 200);
        ui.doom_button = Button(hud, "doom", 720, 180);
        ui.fire_button = Button(hud, "fire", 720, 80);
        var text = hud.AddComponent<text_con>();
        text.doom = Text(hud, "doom", 40, 440);
        text.hp = Text(hud, "hp", 40, 400);
        text.score = Text(hud, "score", 400, 440);
        var final = Make("final_ui", camera.transform);
        ui.final_home = Button(final, "final_home", 300, 120);
        ui.final_retry = Button(final, "final_retry", 500, 120);
        var final_text = final.AddComponent<final_text_con>();
        final_text.best = Text(final, "best", 400, 320);
        final_text.score = Text(final, "score", 400, 260);
        final_text.new_text = Text(final, "new", 520, 320);
        final_text.new_text.GetComponent<TextMesh>().text = "NEW";
        // Program's status line lists only texts whose renderer is enabled, so NEW stays out of it
        // while this renderer is off.
        final_text.new_text.renderer.enabled = false;

        Template(final);
        var hp = Make("player_hp").AddComponent<player_hp>();
        hp.game_ui = hud;
        hp.final_ui = final;

        var items = new GameObject[3];
        for (var type = 0; type < 3; type++)
        {
            items[type] = Make("item_" + type);
            // This is a 1.5-unit trigger cube centred 0.75 up, so it rests on the ground. The tank
            // boxes, by contrast, are not triggers.
            Box(items[type], new Vector3(1.5f, 1.5f, 1.5f), new Vector3(0, 0.75f, 0), true);
            items[type].AddComponent<Renderer>();
            var item = items[type].AddComponent<item_box>();
            item.type = type;
            item.item_sound = new AudioClip();
            Template(items[type]);
        }

        var reborn = Make("reborn").AddComponent<reborn_con>();
        // Four spawn markers sit at (±50, 0, ±50), halfway between the centre and the walls at
        // ±100.
        reborn.reborn_pos = new[] { new Vector3(50, 0, 50), new Vector3(-50, 0, 50), new Vector3(50, 0, -50), new Vector3(-50, 0, -50) }
            .Select(p => Make("reborn_pos", null, p)).ToArray();
        // One enemy is made for each weapon value from 0 to 3. Each comes back inactive from
        // EnemyTank and shares the item templates and the smoke.
        reborn.tank_all = Enumerable.Range(0, 4).Select(weapon => EnemyTank(weapon, items, smork)).ToArray();
    }

    /// <summary>A wrapper holding an enemy tank of the given weapon; ship_fall removes the wrapper.</summary>
    static GameObject EnemyTank(int weapon, GameObject[] items, GameObject smork)
    {
        var wrapper = Make("ai_tank_" + weapon);
        var body = Make("tank", wrapper.transform);
        // The tag goes on the body, not the wrapper. Program's status line counts enemies by this
        // tag.
        body.tag = "ai_tank";
        Box(body, new Vector3(3, 2, 4), new Vector3(0, 1, 0));
        body.AddComponent<Rigidbody>();
        body.AddComponent<Renderer>();
        var ai = body.AddComponent<tank_ai>();
        ai.weapon = weapon;
        ai.tank_body = ai.tank_body_render = body;
        ai.tank_speed = 5;
        ai.shecheng = 35;
        ai.ai_time = 2;
        ai.fire_time = 3;
        ai.paotai_speed = 0.05f;
        var turret = Make("paotai", body.transform, new Vector3(0, 1.5f, 0));
        turret.AddComponent<AudioSource>();
        ai.tank_paotai = turret;
        ai.paotai_all = new[] { turret };
        // The enemy's muzzle effect and shots are not deactivated one by one. They go inactive
        // along with the whole wrapper at the Template call at the end.
        ai.tank_fire = new[] { Explosion("tank_fire", 0, turret.transform, new Vector3(0, 0, 2.5f)) };
        ai.paodan = Shot<ai_paodan_con>("paodan", turret.transform, out var shell);
        shell.damage = 8;
        shell.speed = 30;
        shell.paodan_smork = ai.paodan_smork = smork;
        ai.tank_jiqiang = Make("tank_jiqiang", turret.transform, new Vector3(0.6f, 0, 2));
        ai.tank_jiqiang.AddComponent<ParticleEmitter>();
        ai.tank_jiqiang.AddComponent<AudioSource>();
        ai.jiqiang_fire = Make("jiqiang_fire", turret.transform, new Vector3(0.6f, 0, 2));
        ai.jiqiang_fire.AddComponent<Renderer>().enabled = false;
        ai.zidan_smork = Particles("zidan_smork", body, 1);
        ai.zidan_spark = Particles("zidan_spark", body, 2);
        ai.tank_zidan = Shot<ai_zidan_con>("tank_zidan", turret.transform, out var bullet);
        bullet.damage = 2;
        // As with the player's bullet, Clone remaps this self-reference and the two particle links
        // below, since all three lie inside the wrapper. item_all and the smoke lie outside it and
        // stay shared.
        bullet.zidan = ai.tank_zidan;
        bullet.zidan_smork = ai.zidan_smork;
        bullet.zidan_spark = ai.zidan_spark;
        ai.tank_bigboom = Make("tank_bigboom", body.transform);
        ai.tank_bigboom.AddComponent<ParticleEmitter>();
        ai.tank_bigboom.AddComponent<AudioSource>();
        ai.tank_bigboom_suikuai = Make("tank_bigboom_suikuai", ai.tank_bigboom.transform);
        ai.tank_bigboom_suikuai.AddComponent<ParticleEmitter>();
        ai.shadow = Shadow(body);
        var hp = body.AddComponent<ai_hp>();
        // Example: weapon 0 gives 30 hp and 10 score, and weapon 3 gives 60 hp and 40 score.
        hp.tank_hp = 30 + 10 * weapon;
        hp.tank_score = 10 * (weapon + 1);
        hp.item_all = items;
        hp.gailv = 0.6f;
        hp.ship_fall = body.AddComponent<ship_fall>();
        hp.ship_fall.anitex_all = new[] { body };
        return Template(wrapper);
    }

    static GameObject Make(string name, Transform parent = null, Vector3 localPosition = default)
    {
        var o = new GameObject(name);
        // The parent is set first, so localPosition is an offset in the parent's space. With the
        // defaults, the object is an unrotated root at the origin.
        o.transform.parent = parent;
        o.transform.localPosition = localPosition;
        o.transform.localEulerAngles = Vector3.zero;
        return o;
    }

    static Collider Box(GameObject o, Vector3 size, Vector3 center = default, bool trigger = false)
    {
        var box = o.AddComponent<Collider>();
        (box.size, box.center, box.isTrigger) = (size, center, trigger);
        return box;
    }

    /// <summary>An inactive object, whole, that the scripts copy or switch on.</summary>
    static GameObject Template(GameObject o)
    {
        o.SetActiveRecursively(false);
        return o;
    }

    static GameObject MainCamera()
    {
        var camera = Make("camera");
        camera.tag = "MainCamera";
        camera.AddComponent<UnityEngine.Camera>();
        return camera;
    }

    /// <summary>A point 2 units from the main camera on the ray through the screen point x, y.</summary>
    static GameObject OnScreen(GameObject parent, string name, float x, float y)
    {
        var ray = UnityEngine.Camera.main.ScreenPointToRay(new Vector3(x, y, 0));
        var o = Make(name, parent.transform);
        // Ray normalizes its direction, so the point is exactly 2 world units from the ray origin.
        // The world position is set after parenting, so it stays there whatever the parent's pose.
        o.transform.position = ray.origin + ray.direction * 2;
        return o;
    }

    static GameObject Button(GameObject parent, string name, float x, float y)
    {
        var button = OnScreen(parent, name, x, y);
        Box(button, new Vector3(0.2f, 0.2f, 0.2f), default, true);
        button.AddComponent<Renderer>();
        return button;
    }

    static GameObject Text(GameObject parent, string name, float x, float y)
    {
        var text = OnScreen(parent, name, x, y);
        text.AddComponent<TextMesh>();
        text.AddComponent<Renderer>();
        return text;
    }

    /// <summary>A sprite explosion: a root over a child that steps through 4 x 4 tiles.</summary>
    static GameObject Explosion(string name, int type, Transform parent, Vector3 localPosition)
    {
        var root = Make(name, parent, localPosition);
        root.AddComponent<AudioSource>();
        var sprite = Make(name + "_sprite", root.transform);
        sprite.AddComponent<Renderer>();
        // The sprite steps through 4 x 4 = 16 tiles at 32 per second, which is half a second per
        // pass. parent_org links it back to the root that holds the AudioSource.
        var animation = sprite.AddComponent<tex_ani>();
        (animation.type, animation.parent_org) = (type, root);
        (animation.uvAnimationTileX, animation.uvAnimationTileY, animation.framesPerSecond) = (4, 4, 32);
        return root;
    }

    /// <summary>Particles that a script moves and switches on in place; ai_zidan_con hides them again.</summary>
    static GameObject Particles(string name, GameObject parent, int type)
    {
        var o = Make(name, parent.transform);
        o.AddComponent<ParticleEmitter>();
        var hide = o.AddComponent<ai_zidan_con>();
        (hide.isparticles, hide.type) = (true, type);
        return o;
    }

    /// <summary>A projectile in front of a turret: a small trigger with its script.</summary>
    static GameObject Shot<T>(string name, Transform turret, out T script) where T : MonoBehaviour, new()
    {
        var shot = Make(name, turret, new Vector3(0.6f, 0, 2));
        Box(shot, new Vector3(0.5f, 0.5f, 0.5f), default, true);
        shot.AddComponent<Renderer>();
        // Only the bullet scripts get a Rigidbody, with gravity off. Shells and missiles have only
        // the trigger box.
        if (typeof(T) == typeof(zidan_con) || typeof(T) == typeof(ai_zidan_con)) shot.AddComponent<Rigidbody>().useGravity = false;
        script = shot.AddComponent<T>();
        return shot;
    }

    static GameObject Shadow(GameObject tank)
    {
        var shadow = Make("shadow", tank.transform);
        shadow.AddComponent<Renderer>();
        return shadow;
    }
}
