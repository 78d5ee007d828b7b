/*
 * Builds a fresh menu scene for each run. It clears GameObject.scene and puts mainbar_ui and
 * timelimited_sale_con on one "menu" object. It then fills every public GameObject or UILabel
 * field those two classes declare with a new object named after the field, so each one shows up
 * under that name in show(). Array fields, sounds, plane names and prices, and three planes under
 * an al component are set by hand afterwards. show() prints every label's text and then the names
 * of the active objects that carry no component.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;

// Unity's part: builds the menu scene as Unity would load it, with made-up planes.
public static class menu_scene
{
    public static GameObject build()
    {
        // Clearing first means objects from an earlier build no longer get frames from
        // Time.Advance and no longer appear in show().
        GameObject.scene.Clear();
        GameObject menu = new GameObject("menu");
        mainbar_ui ui = menu.AddComponent<mainbar_ui>();
        timelimited_sale_con sale = menu.AddComponent<timelimited_sale_con>();
        // DeclaredOnly limits the fields to those the two classes declare themselves. Array fields
        // match neither type check, so they are filled further down.
        foreach (MonoBehaviour script in new MonoBehaviour[] { ui, sale })
            foreach (var field in script.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
            {
                if (field.FieldType == typeof(GameObject)) field.SetValue(script, new GameObject(field.Name));
                // Each UILabel gets its own object, so show() prints its text under the field's
                // name.
                if (field.FieldType == typeof(UILabel)) field.SetValue(script, new GameObject(field.Name).AddComponent<UILabel>());
            }
        ui.no_sound = new AudioClip { name = "no_sound" };
        ui.buy_sound = new AudioClip { name = "buy_sound" };
        // many names each element after its index, here "stage_lock[0]" through "stage_lock[3]".
        ui.stage_lock = many(4, "stage_lock", name => new GameObject(name));
        ui.stage_complete_uilabel = many(4, "stage_complete_uilabel", name => new GameObject(name).AddComponent<UILabel>());
        ui.mission_lock = many(12, "mission_lock", name => new GameObject(name));
        ui.mission_complete = many(12, "mission_complete", name => new GameObject(name));
        ui.boss_coin_uilabel = many(2, "boss_coin_uilabel", name => new GameObject(name).AddComponent<UILabel>());
        ui.plane_name_all = new String[] { "Swift", "Falcon", "Thunder" };
        // Prices line up by index with plane_name_all and player_all.
        ui.plane_price_all = new int[] { 10000, 20000, 40000 };
        ui.born_enemy = new GameObject("born_enemy").AddComponent<al>();
        // The order here sets the plane ids: Swift 0, Falcon 1, Thunder 2. The flags decide which
        // weapon components each plane gets.
        ui.born_enemy.player_all = new GameObject[] {
            plane("Swift", 2, false, false, false), plane("Falcon", 2, true, true, false), plane("Thunder", 4, true, true, true) };
        return menu;
    }

    static T[] many<T>(int count, string name, Func<string, T> make) =>
        Enumerable.Range(0, count).Select(i => make(name + "[" + i + "]")).ToArray();

    /// <summary>
    /// The gun count drives several stats. For Thunder, guns = 4 gives machinegun_damage 40,
    /// plane_speed 24, four fire points and max_hp 900.
    /// </summary>
    static GameObject plane(string name, int guns, bool shootgun, bool sniper, bool missile)
    {
        GameObject plane = new GameObject(name);
        plane_sys sys = plane.AddComponent<plane_sys>();
        sys.machinegun_damage = 10 * guns;
        sys.shootgun_damage = 40;
        sys.sniper_damage = 120;
        sys.plane_speed = 20 + guns;
        sys.plane_enegy_max = 1.5f;
        sys.missile_damage = 200;
        sys.missile_count = 4;
        sys.machinegun_sys = plane.AddComponent<machinegun_sys>();
        // The array's length records the gun count; its slots stay null.
        sys.machinegun_sys.weapon_fire = new GameObject[guns];
        if (shootgun) sys.shootgun_sys = plane.AddComponent<shootgun_sys>();
        if (sniper) sys.sniper_sys = plane.AddComponent<sniper_sys>();
        if (missile) sys.missile_con = plane.AddComponent<missile_con>();
        // 500 + 100 * guns gives 700 for two guns and 900 for four.
        plane.AddComponent<plane_info>().max_hp = 500 + 100 * guns;
        return plane;
    }

    // Each label's text, then the objects that are shown.
    public static void show()
    {
        // GetComponent matches on the type name, so only objects holding a UILabel print a line.
        foreach (GameObject go in GameObject.scene)
            if (go.GetComponent("UILabel") is UILabel label) Console.WriteLine(go.name + ": " + label.text);
        // Objects with no components are the plain bars, locks and buttons; labels and scripts are
        // left out, as are inactive objects.
        Console.WriteLine("shown: " + string.Join(" ", GameObject.scene.Where(go => go.activeSelf && go.components.Count == 0).Select(go => go.name)));
    }
}
