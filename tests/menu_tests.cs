/*
 * Xunit tests that build the menu scene, press buttons through ui_message and advance engine
 * frames. They check labels, PlayerPrefs, the static loading hand-over and the log. The
 * constructor resets PlayerPrefs and the static state, then sends Console output to a
 * StringWriter, so every Debug.Log line (sounds, ads, URLs) can be searched. A test must save its
 * values before calling start(), because the first frame reads them. click() runs one frame after
 * each press so that Update and any due timers react.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

// The menu scene as the example builds it, driven by clicks and frames. One class, so the tests
// that share PlayerPrefs and the static hand-over run one at a time.
public class menu_tests
{
    GameObject menu;
    mainbar_ui ui;
    timelimited_sale_con sale;
    /// <summary>
    /// Gathers all Console output from the constructor onward, so log.ToString() holds this test's
    /// Debug.Log lines.
    /// </summary>
    StringWriter log = new StringWriter();

    public menu_tests()
    {
        // DeleteAll also rewrites PlayerPrefs.txt, so saved values from an earlier test or run do
        // not carry over.
        PlayerPrefs.DeleteAll();
        loading.plane_id = 0;
        loading.gamestart = false;
        AdVedioCallBack.type = AdVedioCallBack.Video.VIDEO_NONE;
        // A new instance drops any reward callback another test left pending.
        AdVedioCallBack.Instance = new AdVedioCallBack();
        Application.loadedLevelName = "";
        Console.SetOut(log);
    }

    // Loads the scene and runs its first frame.
    void start()
    {
        menu = menu_scene.build();
        // GetComponent matches by type name, so the cast gets the script that build() added.
        ui = (mainbar_ui)menu.GetComponent("mainbar_ui");
        sale = (timelimited_sale_con)menu.GetComponent("timelimited_sale_con");
        // This first frame calls Main, then Start, then Update on every component of every active
        // object.
        Time.Advance(Time.deltaTime);
    }

    void click(string func, int value = 0)
    {
        // Each press makes a new button object. It stays in the scene and gets frames like any
        // other object.
        ui_message button = new GameObject("button").AddComponent<ui_message>();
        button.target = menu;
        button.func = func;
        button.values = value;
        button.OnClick();
        Time.Advance(Time.deltaTime);
    }

    [Fact]
    public void first_entry_shows_the_saved_plane_pays_the_rating_and_shows_the_start_bar_after_2_5_s()
    {
        // With rating 1 saved, the test expects the first entry to pay 2000 (5000 to 7000) and set
        // rating to 2.
        PlayerPrefs.SetInt("plane_id", 2);
        PlayerPrefs.SetInt("money", 5000);
        PlayerPrefs.SetInt("rating", 1);
        start();
        Assert.Equal("Thunder", ui.plane_name_uilabel.text);
        Assert.Equal("7000", ui.money_uilabel.text);
        Assert.Equal(2, PlayerPrefs.GetInt("rating"));
        Assert.NotEqual("", PlayerPrefs.GetString("game_start_time"));
        // The timer starts in the first frame at 0.05 s, so 49 more frames reach 2.50 s and the
        // bar is still hidden. One more frame reaches 2.55 s, its due time.
        Time.Advance(2.45);
        Assert.False(ui.startbar.activeSelf);
        Time.Advance(Time.deltaTime);
        Assert.True(ui.startbar.activeSelf);
        Assert.True(loading.gamestart);
    }

    [Fact]
    public void return_from_a_level_takes_the_handed_over_plane_and_shows_the_start_bar_after_1_s()
    {
        PlayerPrefs.SetInt("plane_id", 2);
        // With gamestart set, the handed-over plane_id 1 is expected to win over the saved 2.
        loading.plane_id = 1;
        loading.gamestart = true;
        start();
        Assert.Equal("Falcon", ui.plane_name_uilabel.text);
        // 0.05 + 0.95 = 1.00 s, one frame short of the 1.05 s due time.
        Time.Advance(0.95);
        Assert.False(ui.startbar.activeSelf);
        Time.Advance(Time.deltaTime);
        Assert.True(ui.startbar.activeSelf);
    }

    [Fact]
    public void browsing_clamps_at_both_ends_and_shows_the_plane_and_the_weapons_it_lacks()
    {
        start();
        // At plane 0, ui_pre is expected to stay at 0. Swift's two guns give 20 damage, shown as
        // "20.0 * 2".
        click("ui_pre");
        Assert.Equal(0, ui.plane_id);
        Assert.True(ui.shootgun_no.activeSelf && ui.sniper_no.activeSelf && ui.missile_no.activeSelf);
        Assert.Equal("20.0 * 2", ui.machinrgun_uilabel.text);
        // Three presses from 0 are expected to stop at the last plane, id 2.
        for (int i = 0; i < 3; i++) click("ui_next");
        Assert.Equal(2, ui.plane_id);
        Assert.Equal("Thunder", ui.plane_name_uilabel.text);
        Assert.Equal("40000", ui.plane_price_uilabel.text);
        Assert.Equal("40.0 * 4", ui.machinrgun_uilabel.text);
        Assert.Equal("900", ui.armor_uilabel.text);
        Assert.False(ui.shootgun_no.activeSelf || ui.sniper_no.activeSelf || ui.missile_no.activeSelf);
    }

    [Fact]
    public void buying_charges_once_and_short_of_money_changes_nothing()
    {
        // 25000 covers Falcon's 20000 and leaves 5000, which is short of Thunder's 40000.
        PlayerPrefs.SetInt("money", 25000);
        start();
        click("ui_next");
        Assert.True(ui.plane_lock.activeSelf && ui.plane_buy.activeSelf);
        Assert.False(ui.upgrade_button.activeSelf);
        click("ui_buy");
        Assert.Equal(5000, PlayerPrefs.GetInt("money"));
        Assert.Equal("5000", ui.money_uilabel.text);
        Assert.Equal(1, PlayerPrefs.GetInt("plane_id"));
        Assert.False(ui.plane_lock.activeSelf || ui.plane_buy.activeSelf);
        Assert.True(ui.upgrade_button.activeSelf && ui.button_mission.activeSelf);
        Assert.Contains("play buy_sound", log.ToString());

        click("ui_next");
        click("ui_buy");
        Assert.Contains("play no_sound", log.ToString());
        Assert.Equal(5000, PlayerPrefs.GetInt("money"));
        Assert.Equal(1, PlayerPrefs.GetInt("plane_id"));
        Assert.True(ui.plane_lock.activeSelf);

        // Falcon is already bought, so pressing buy again is expected to charge nothing.
        click("ui_pre");
        click("ui_buy");
        Assert.Equal(5000, PlayerPrefs.GetInt("money"));
    }

    [Fact]
    public void upgrading_charges_the_shown_price_and_hides_the_button_at_level_8()
    {
        // lv0armor 7 leaves one armor upgrade before level 8.
        PlayerPrefs.SetInt("money", 10000);
        PlayerPrefs.SetInt("lv0armor", 7);
        start();
        Assert.Equal("750", ui.up_mg_price_uilabel.text);
        // Swift has no shootgun_sys, and the test expects its upgrade slot hidden.
        Assert.False(ui.up_sg.activeSelf);
        // 10000 - 750 = 9250. After level 1 the price is expected to double to 1500 and the damage
        // to rise from 20 to 20.5.
        click("ui_upgrade", 0);
        Assert.Equal(9250, PlayerPrefs.GetInt("money"));
        Assert.Equal("等级.1", ui.up_mg_lv_uilabel.text);
        Assert.Equal("20.5 * 2", ui.machinrgun_uilabel.text);
        Assert.Equal("1500", ui.up_mg_price_uilabel.text);
        Assert.True(ui.up_hp.activeSelf);
        // The armor upgrade is expected to cost 6000 (9250 to 3250) and to hide up_hp at level 8.
        click("ui_upgrade", 3);
        Assert.Equal(3250, PlayerPrefs.GetInt("money"));
        Assert.False(ui.up_hp.activeSelf);
    }

    [Fact]
    public void an_upgrade_that_cannot_be_paid_offers_a_video_that_pays_2000_once()
    {
        start();
        // Money is 0, so the 750 upgrade cannot be paid. The test expects a video offer and an
        // unchanged level.
        click("ui_upgrade", 0);
        Assert.Contains("ad: show video icon 2000_icon", log.ToString());
        Assert.Contains("ad: show video 14", log.ToString());
        Assert.Equal(0, PlayerPrefs.GetInt("lv0mg"));
        // The second call finds the callback already cleared, so money is 2000 and not 4000.
        AdVedioCallBack.Instance.VideoFinished();
        AdVedioCallBack.Instance.VideoFinished();
        Assert.Equal(2000, PlayerPrefs.GetInt("money"));
        Assert.Equal("2000", ui.money_uilabel.text);
    }

    [Fact]
    public void a_plane_video_reaches_the_plane_callback()
    {
        start();
        click("ui_next");
        // The type is set directly, then one frame runs. The test expects the menu to request the
        // video and report the shown plane, Falcon, as id 1.
        AdVedioCallBack.type = AdVedioCallBack.Video.VIDEO_PLANE;
        Time.Advance(Time.deltaTime);
        Assert.Contains("ad: show video 14", log.ToString());
        AdVedioCallBack.Instance.VideoFinished();
        Assert.Contains("ad: plane callback 1", log.ToString());
    }

    [Fact]
    public void stages_and_missions_open_in_order_and_hand_over_the_mission()
    {
        // Mission 15 means stage 0's 12 missions are done and 3 of stage 1's are done (15 - 12).
        // Stage 1 is open and stage 2 is locked.
        PlayerPrefs.SetInt("mission", 15);
        start();
        Assert.False(ui.stage_lock[1].activeSelf);
        Assert.True(ui.stage_lock[2].activeSelf);
        Assert.Equal("12 / 12", ui.stage_complete_uilabel[0].text);
        Assert.Equal("3 / 12", ui.stage_complete_uilabel[1].text);
        // Hiding the bar first shows that the locked stage 2 leaves it hidden.
        ui.mission_bar.SetActive(false);
        click("ui_select_stage", 2);
        Assert.False(ui.mission_bar.activeSelf);
        click("ui_select_stage", 1);
        Assert.True(ui.mission_bar.activeSelf);
        Assert.Equal("关卡 - 2", ui.mission_stage_uilabel.text);
        // Missions 0 to 2 are complete, 3 is the next one (neither complete nor locked), and 4
        // onward is locked.
        Assert.True(ui.mission_complete[2].activeSelf);
        Assert.False(ui.mission_complete[3].activeSelf || ui.mission_lock[3].activeSelf);
        Assert.True(ui.mission_lock[4].activeSelf);
        Assert.Equal("+6000", ui.boss_coin_uilabel[0].text);
        Assert.Equal("+10000", ui.boss_coin_uilabel[1].text);

        // A locked mission loads nothing. Mission 3 of stage 1 hands over 12 * 1 + 3 = 15.
        click("ui_select_mission", 4);
        Assert.Equal("", Application.loadedLevelName);
        click("ui_select_mission", 3);
        Assert.Equal("loading", Application.loadedLevelName);
        Assert.Equal(15, loading.select_mission);
        Assert.Equal(1, loading.select_stage);
        Assert.Equal(0, loading.bosstype);
        Assert.False(loading.acefight);
    }

    [Fact]
    public void boss_slots_set_the_boss_type()
    {
        // Mission 30 opens every slot of stage 1, so the boss slots 5 and 11 can be chosen.
        PlayerPrefs.SetInt("mission", 30);
        start();
        click("ui_select_stage", 1);
        click("ui_select_mission", 5);
        Assert.Equal(1, loading.bosstype);
        click("ui_select_mission", 11);
        Assert.Equal(2, loading.bosstype);
    }

    [Fact]
    public void ace_fight_mission_mode_and_help_hand_over_to_the_loading_scene()
    {
        start();
        click("ui_next");
        // Ace fight is expected to hand over the shown plane, id 1, and the level name "test".
        click("ui_go_ace");
        Assert.True(loading.acefight);
        Assert.Equal(1, loading.plane_id);
        Assert.Equal("test", loading.levelname);
        Assert.Equal("loading", Application.loadedLevelName);
        click("ui_go_mission");
        Assert.False(loading.acefight);
        click("ui_help");
        Assert.Equal("help", loading.levelname);
    }

    [Fact]
    public void rating_opens_the_store_and_pays_2000_after_1_s_and_declining_hides_the_bar()
    {
        start();
        click("ui_no_rating");
        Assert.False(ui.rating_bar.activeSelf);
        Assert.Equal(2, PlayerPrefs.GetInt("rating"));
        // Declining hid the bar, so it is shown again before the other button is tried.
        ui.rating_bar.SetActive(true);
        // Going to rate sets rating to 1 at once. After one second, rating 2 and the 2000 reward
        // are expected.
        click("ui_go_rating");
        Assert.Contains("open url ", log.ToString());
        Assert.False(ui.rating_bar.activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("rating"));
        Time.Advance(1);
        Assert.Equal(2, PlayerPrefs.GetInt("rating"));
        Assert.Equal("2000", ui.money_uilabel.text);
    }

    [Fact]
    public void a_finished_purchase_shows_the_saved_money()
    {
        start();
        // The money is saved after start, so only the purchase handler can bring it into the
        // label.
        PlayerPrefs.SetInt("money", 999);
        click("ui_com_iap", 999);
        Assert.Equal("999", ui.money_uilabel.text);
    }

    [Fact]
    public void a_button_forwards_its_value_and_a_missing_handler_is_ignored()
    {
        PlayerPrefs.SetInt("mission", 30);
        start();
        // The test expects a press naming no handler to be ignored, with later presses still
        // working.
        click("no_such_handler", 1);
        click("ui_select_stage", 2);
        Assert.Equal(2, ui.select_stage);
    }

    [Fact]
    public void the_sale_counts_down_and_shows_its_button_while_it_runs()
    {
        // Saved one hour ago. With a 48-hour run the remaining time is 47:0:0, or 46:59:59 if a
        // second boundary passes; the parts are not zero-padded.
        PlayerPrefs.SetString("start_time", DateTime.Now.AddHours(-1).ToString());
        start();
        Time.Advance(Time.deltaTime);
        Assert.Matches("^(47:0:0|46:59:59)$", sale.button_time_label.text);
        Assert.Equal("结束于: " + sale.button_time_label.text, sale.bar_time_label.text);
        Assert.True(sale.time_limited_button.activeSelf);
    }

    [Fact]
    public void a_sold_out_sale_moves_24_h_on_and_offers_the_packs_again()
    {
        PlayerPrefs.SetString("start_time", DateTime.Now.AddHours(-1).ToString());
        // With all three packs bought, the sale is expected to move start_time about 24 h ahead,
        // clear the flags and show the packs again.
        foreach (string pack in new[] { "ac_time_499", "ac_time_999", "ac_time_1999" }) PlayerPrefs.SetInt(pack, 1);
        start();
        Assert.False(sale.button_time_499.activeSelf);
        Time.Advance(Time.deltaTime);
        Assert.InRange((DateTime.Parse(PlayerPrefs.GetString("start_time")) - DateTime.Now).TotalHours, 23.9, 24);
        Assert.Equal(0, PlayerPrefs.GetInt("ac_time_1999"));
        Assert.True(sale.button_time_499.activeSelf && sale.button_time_1999.activeSelf);
        Assert.False(sale.time_limited_button.activeSelf);
    }

    [Fact]
    public void a_start_time_out_of_range_restarts_the_cycle()
    {
        // A start 100 hours back is expected to reset start_time to between 5 and 10 seconds from
        // now and reoffer the bought pack.
        PlayerPrefs.SetString("start_time", DateTime.Now.AddHours(-100).ToString());
        PlayerPrefs.SetInt("ac_time_999", 1);
        start();
        Time.Advance(Time.deltaTime);
        Assert.False(sale.time_limited_button.activeSelf);
        Assert.InRange((DateTime.Parse(PlayerPrefs.GetString("start_time")) - DateTime.Now).TotalSeconds, 5, 10);
        Assert.True(sale.button_time_999.activeSelf);
    }
}
