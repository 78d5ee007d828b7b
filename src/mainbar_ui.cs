/*
 * Drives the main menu of a plane game: choosing, buying and upgrading planes, picking stages and
 * missions, and a rating reward, all kept in PlayerPrefs. The shown plane is plane_id:
 * refresh_plane loads its plane_sys from born_enemy.player_all, then refresh_upgrade_bar fills the
 * stat and price labels, and refresh_plane copies that text to the main stat labels. The stage and
 * mission screens read one stored "mission" value, the global index of the next playable mission,
 * with twelve missions per stage. Leaving the menu writes the choice into fields on loading and
 * then loads the "loading" scene.
 */
using System;
using UnityEngine;
using System.Collections;

[Serializable]
public partial class mainbar_ui : MonoBehaviour
{
    public GameObject mainbar;
    public GameObject playerbar;
    public GameObject startbar;
    public GameObject rating_bar;
    public GameObject ace_button;
    public UILabel ace_uilabel;
    public GameObject mission_button;
    public UILabel mission_uilabel;
    public UILabel money_uilabel;
    public AudioClip no_sound;
    public AudioClip buy_sound;
    /// <summary>
    /// Indexed by plane_id, like plane_price_all and born_enemy.player_all.
    /// </summary>
    public String[] plane_name_all;
    public UILabel plane_name_uilabel;
    public UILabel plane_price_uilabel;
    public GameObject plane_buy;
    public int[] plane_price_all;
    public GameObject plane_lock;
    public GameObject button_mission;
    public GameObject shootgun_no;
    public GameObject sniper_no;
    public UILabel machinrgun_uilabel;
    public UILabel shootgun_uilabel;
    public UILabel sniper_uilabel;
    public UILabel armor_uilabel;
    public UILabel speed_uilabel;
    public UILabel energy_uilabel;
    public UILabel missile_uilabel;
    public GameObject missile_no;
    public al born_enemy;
    /// <summary>
    /// Index of the shown plane; ui_next and ui_pre keep it between 0 and player_all.Length - 1.
    /// </summary>
    public int plane_id;
    /// <summary>
    /// Component of the shown plane, replaced by refresh_plane; refresh_upgrade_bar reads its
    /// damage, speed, energy and weapon fields.
    /// </summary>
    public plane_sys plane_sys;
    public GameObject upgrade_button;
    public GameObject upgrade_bar;
    public GameObject mission_bar;
    public UILabel mission_stage_uilabel;
    /// <summary>
    /// One entry per mission of a stage; refresh_mission indexes both arrays 0 to 11.
    /// </summary>
    public GameObject[] mission_lock;
    public GameObject[] mission_complete;
    /// <summary>
    /// Parallel to stage_complete_uilabel, one entry per stage; refresh_stage walks the length of
    /// stage_lock.
    /// </summary>
    public GameObject[] stage_lock;
    public UILabel[] stage_complete_uilabel;
    /// <summary>
    /// Set by ui_select_stage; ui_select_mission adds it times 12 to the clicked mission to get the
    /// global index.
    /// </summary>
    public int select_stage;
    public UILabel[] boss_coin_uilabel;
    public UILabel up_mg_uilabel;
    public UILabel up_mg_lv_uilabel;
    public UILabel up_mg_price_uilabel;
    public UILabel up_sg_uilabel;
    public UILabel up_sg_lv_uilabel;
    public UILabel up_sg_price_uilabel;
    public UILabel up_sn_uilabel;
    public UILabel up_sn_lv_uilabel;
    public UILabel up_sn_price_uilabel;
    public UILabel up_armor_uilabel;
    public UILabel up_armor_lv_uilabel;
    public UILabel up_armor_price_uilabel;
    public UILabel up_speed_uilabel;
    public UILabel up_speed_lv_uilabel;
    public UILabel up_speed_price_uilabel;
    public UILabel up_energy_uilabel;
    public UILabel up_energy_lv_uilabel;
    public UILabel up_energy_price_uilabel;
    public GameObject up_mg;
    public GameObject up_sg;
    public GameObject up_sn;
    public GameObject up_hp;
    public GameObject up_spd;
    public GameObject up_eng;
    public GameObject up_missile;
    public UILabel up_missile_uilabel;
    public UILabel up_missile_lv_uilabel;
    public UILabel up_missile_price_uilabel;


    public IEnumerator Start()
    {
        // A plane_id of 0 from loading counts as unset, so the saved plane_id is used instead.
        if (loading.plane_id != 0) plane_id = loading.plane_id; else plane_id = PlayerPrefs.GetInt("plane_id");
        // Both bars start hidden; the end of this coroutine shows startbar after a delay.
        mainbar.SetActive(false);
        startbar.SetActive(false);
        money_uilabel.text = PlayerPrefs.GetInt("money").ToString();
        refresh_plane();
        refresh_stage();


        // ui_go_rating stores rating 1 before its one-second wait; if its reward step never ran,
        // the 2000 coins are granted here and rating becomes 2, so the reward is not paid again.
        if (PlayerPrefs.GetInt("rating") == 1)
        {
            PlayerPrefs.SetInt("money", PlayerPrefs.GetInt("money") + 2000);
            PlayerPrefs.SetInt("rating", 2);
            money_uilabel.text = PlayerPrefs.GetInt("money").ToString();
        }

        // Stored on the first run, when the value is shorter than two characters; later runs keep
        // it.
        if ((PlayerPrefs.GetString("game_start_time")).Length < 2)
        {
            PlayerPrefs.SetString("game_start_time", System.DateTime.Now.ToString());
            print(PlayerPrefs.GetString("game_start_time"));
        }
        else
        {
            print(PlayerPrefs.GetString("game_start_time"));
        }



        // Once loading.gamestart is set, later visits wait 1 second instead of 2.5 before startbar
        // shows.
        if (!loading.gamestart)
        {
            yield return new WaitForSeconds(2.5f);
            startbar.SetActive(true);
            loading.gamestart = true;
        }
        else
        {
            yield return new WaitForSeconds(1);
            startbar.SetActive(true);
        }
    }







    /// <summary>
    /// Polled every frame; when the check for either video type passes, a video ad is shown and the
    /// matching reward method is registered as the callback.
    /// </summary>
    public void Update()
    {
        // ui_upgrade selects VIDEO_SOLDIER when money is short; its reward, VideoCallback_2000,
        // adds 2000 coins.
        if (AdVedioCallBack.Instance.CheckVideo(AdVedioCallBack.Video.VIDEO_SOLDIER))
        {
            Adunion4Unity.Instance.ShowVideoAd("14");
            AdVedioCallBack.Instance.SetCallback(this.VideoCallback_2000);
        }


        // The reward for this video, VideoCallback_Plane, passes the shown plane_id on and
        // refreshes the plane.
        if (AdVedioCallBack.Instance.CheckVideo(AdVedioCallBack.Video.VIDEO_PLANE))
        {
            Adunion4Unity.Instance.ShowVideoAd("14");
            AdVedioCallBack.Instance.SetCallback(this.VideoCallback_Plane);
        }
    }





    public void ui_ad_01()
    {

    }

    public void ui_ad_02()
    {

    }

    public void ui_ad_04()
    {
    }


    public void ui_more_game()
    {
    }

    /// <summary>
    /// Runs as a coroutine; rating is set to 1 before the wait so Start can still pay the reward if
    /// this coroutine stops before the second ends.
    /// </summary>
    public IEnumerator ui_go_rating()
    {
        PlayerPrefs.SetInt("rating", 1);
        Debug.Log("+++ Rate_default");
        rating_bar.SetActive(false);

        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.airwar3d");

        yield return new WaitForSeconds(1);
        PlayerPrefs.SetInt("money", PlayerPrefs.GetInt("money") + 2000);
        PlayerPrefs.SetInt("rating", 2);
        Debug.Log("+++ Rate_case2");
        money_uilabel.text = PlayerPrefs.GetInt("money").ToString();
    }

    public void ui_no_rating()
    {
        PlayerPrefs.SetInt("rating", 2);
        rating_bar.SetActive(false);
    }

    /// <summary>
    /// The fields on loading carry the plane and mode across the scene load, so they are set before
    /// LoadLevel.
    /// </summary>
    public void ui_go_ace()
    {
        loading.plane_id = plane_id;
        loading.acefight = true;
        loading.levelname = "test";
        Application.LoadLevel("loading");
    }


    public void ui_go_mission()
    {
        loading.acefight = false;
        loading.plane_id = plane_id;
        loading.levelname = "test";
        Application.LoadLevel("loading");
    }


    /// <summary>
    /// Stage i opens once mission reaches i * 12; its label shows that stage's cleared count
    /// clamped to 0..12. Example: mission 17 gives stage 0 open with 12 / 12, stage 1 open with 5 /
    /// 12, and stage 2 locked with 0 / 12.
    /// </summary>
    public void refresh_stage()
    {
        for (int i = 0; i < stage_lock.Length; i++)
        {
            if (PlayerPrefs.GetInt("mission") >= i * 12)
                stage_lock[i].SetActive(false);
            else
                stage_lock[i].SetActive(true);

            int completed = Mathf.Clamp(PlayerPrefs.GetInt("mission") - i * 12, 0, 12);
            stage_complete_uilabel[i].text = completed.ToString() + " / 12";
        }
    }


    /// <summary>
    /// For mission i of stage id, d = mission - id * 12 - i: d &gt; 0 shows it complete, d == 0
    /// open but not complete, d &lt; 0 locked. Example: mission 17 with id 1 marks missions 0 to 4
    /// complete, 5 open and 6 to 11 locked.
    /// </summary>
    public void refresh_mission(int id)
    {
        mission_stage_uilabel.text = "关卡 - " + (id + 1).ToString();

        for (int i = 0; i < 12; i++)
        {
            if (PlayerPrefs.GetInt("mission") - id * 12 - i > 0)
            {
                mission_lock[i].SetActive(false);
                mission_complete[i].SetActive(true);
            }
            else if (PlayerPrefs.GetInt("mission") - id * 12 - i == 0)
            {
                mission_lock[i].SetActive(false);
                mission_complete[i].SetActive(false);
            }
            else
            {
                mission_lock[i].SetActive(true);
                mission_complete[i].SetActive(false);
            }
        }

        // Boss rewards grow linearly with the stage: stage 0 shows +3000 and +5000, stage 2 shows
        // +9000 and +15000.
        boss_coin_uilabel[0].text = "+" + (3000 + id * 3000).ToString();
        boss_coin_uilabel[1].text = "+" + (5000 + id * 5000).ToString();
    }


    /// <summary>
    /// A click on a locked stage does nothing: the mission bar stays closed and select_stage keeps
    /// its old value.
    /// </summary>
    public void ui_select_stage(int id)
    {
        if (PlayerPrefs.GetInt("mission") >= id * 12)
        {
            mission_bar.SetActive(true);
            select_stage = id;
            refresh_mission(id);
        }
    }


    /// <summary>
    /// Relies on ui_select_stage having set select_stage. A mission plays when its global index
    /// select_stage * 12 + id is at most the stored mission value, so the next uncleared mission is
    /// playable too.
    /// </summary>
    public void ui_select_mission(int id)
    {
        print("select mission- " + id);
        if (PlayerPrefs.GetInt("mission") - (select_stage * 12 + id) >= 0)
        {
            loading.acefight = false;
            loading.plane_id = plane_id;
            loading.levelname = "test";
            loading.select_mission = select_stage * 12 + id;
            loading.select_stage = select_stage;
            // The sixth and twelfth missions of each stage (id 5 and 11) get boss types 1 and 2;
            // the rest get 0.
            if (id == 5)
            {
                loading.bosstype = 1;
            }
            else if (id == 11)
            {
                loading.bosstype = 2;
            }
            else
            {
                loading.bosstype = 0;
            }
            Application.LoadLevel("loading");
        }
    }

    /// <summary>
    /// Buys the plane shown when it is not owned yet, charging its price; short of money it plays
    /// no_sound and changes nothing. An owned plane is only recorded as selected.
    /// </summary>
    public void ui_buy()
    {
        if (!plane_owned())
        {
            if (PlayerPrefs.GetInt("money") < plane_price_all[plane_id])
            {
                AudioSource.PlayClipAtPoint(no_sound, Vector3.zero);
                return;
            }
            PlayerPrefs.SetInt("money", PlayerPrefs.GetInt("money") - plane_price_all[plane_id]);
            PlayerPrefs.SetInt("plane_buy" + plane_id, 1);
        }
        // Reached after a purchase and for an owned plane alike, saving plane_id for Start to use
        // when loading.plane_id is 0.
        PlayerPrefs.SetInt("plane_id", plane_id);
        money_uilabel.text = PlayerPrefs.GetInt("money").ToString();
        AudioSource.PlayClipAtPoint(buy_sound, Vector3.zero);
        refresh_plane();
    }


    public void ui_com_iap(int coins)
    {
        money_uilabel.text = PlayerPrefs.GetInt("money").ToString();
    }


    /// <summary>
    /// Needs plane_sys from refresh_plane. Levels are stored per plane and stat under "lv" +
    /// plane_id + suffix, such as "lv3mg". Each stat shows base * (1 + rate * level), and each
    /// price is plane price * 0.075 * (level + 1).
    /// </summary>
    public void refresh_upgrade_bar()
    {
        String temp = "mg";
        // Example: damage 10 at level 4 shows 10 * 1.1 = "11.0"; the number after " * " is the
        // count of weapon_fire entries.
        up_mg_uilabel.text = ((plane_sys.machinegun_damage * (1 + 0.025f * PlayerPrefs.GetInt("lv" + plane_id.ToString() + temp))).ToString("f1")) + " * " + (plane_sys.machinegun_sys.weapon_fire.Length).ToString();
        up_mg_lv_uilabel.text = "等级." + PlayerPrefs.GetInt("lv" + plane_id.ToString() + temp).ToString();
        // Example: plane price 10000 at level 2 makes the next level cost 10000 * 0.075 * 3 =
        // 2250.
        up_mg_price_uilabel.text = (plane_price_all[plane_id] * 0.075f * (PlayerPrefs.GetInt("lv" + plane_id.ToString() + temp) + 1)).ToString("f0");

        temp = "sg";
        up_sg_uilabel.text = (plane_sys.shootgun_damage * (1 + 0.025f * PlayerPrefs.GetInt("lv" + plane_id.ToString() + temp))).ToString("f0");
        up_sg_lv_uilabel.text = "等级." + PlayerPrefs.GetInt("lv" + plane_id.ToString() + temp).ToString();
        up_sg_price_uilabel.text = (plane_price_all[plane_id] * 0.075f * (PlayerPrefs.GetInt("lv" + plane_id.ToString() + temp) + 1)).ToString("f0");

        temp = "sn";
        up_sn_uilabel.text = (plane_sys.sniper_damage * (1 + 0.025f * PlayerPrefs.GetInt("lv" + plane_id.ToString() + temp))).ToString("f0");
        up_sn_lv_uilabel.text = "等级." + PlayerPrefs.GetInt("lv" + plane_id.ToString() + temp).ToString();
        up_sn_price_uilabel.text = (plane_price_all[plane_id] * 0.075f * (PlayerPrefs.GetInt("lv" + plane_id.ToString() + temp) + 1)).ToString("f0");

        plane_info info = plane_sys.gameObject.GetComponent("plane_info") as plane_info;
        temp = "armor";
        up_armor_uilabel.text = (info.max_hp * (1 + 0.025f * PlayerPrefs.GetInt("lv" + plane_id.ToString() + temp))).ToString("f0");
        up_armor_lv_uilabel.text = "等级." + PlayerPrefs.GetInt("lv" + plane_id.ToString() + temp).ToString();
        up_armor_price_uilabel.text = (plane_price_all[plane_id] * 0.075f * (PlayerPrefs.GetInt("lv" + plane_id.ToString() + temp) + 1)).ToString("f0");

        temp = "speed";
        // Speed grows 1.8 % and energy 1.5 % per level; the other stats grow 2.5 %.
        up_speed_uilabel.text = (plane_sys.plane_speed * (1 + 0.018f * PlayerPrefs.GetInt("lv" + plane_id.ToString() + temp))).ToString("f1");
        up_speed_lv_uilabel.text = "等级." + PlayerPrefs.GetInt("lv" + plane_id.ToString() + temp).ToString();
        up_speed_price_uilabel.text = (plane_price_all[plane_id] * 0.075f * (PlayerPrefs.GetInt("lv" + plane_id.ToString() + temp) + 1)).ToString("f0");

        temp = "energy";
        up_energy_uilabel.text = (plane_sys.plane_enegy_max * (1 + 0.015f * PlayerPrefs.GetInt("lv" + plane_id.ToString() + temp))).ToString("f2");
        up_energy_lv_uilabel.text = "等级." + PlayerPrefs.GetInt("lv" + plane_id.ToString() + temp).ToString();
        up_energy_price_uilabel.text = (plane_price_all[plane_id] * 0.075f * (PlayerPrefs.GetInt("lv" + plane_id.ToString() + temp) + 1)).ToString("f0");

        temp = "missile";
        up_missile_uilabel.text = (plane_sys.missile_damage * (1 + 0.025f * PlayerPrefs.GetInt("lv" + plane_id.ToString() + temp))).ToString("f1") + " * " + (plane_sys.missile_count).ToString();
        up_missile_lv_uilabel.text = "等级." + PlayerPrefs.GetInt("lv" + plane_id.ToString() + temp).ToString();
        up_missile_price_uilabel.text = (plane_price_all[plane_id] * 0.075f * (PlayerPrefs.GetInt("lv" + plane_id.ToString() + temp) + 1)).ToString("f0");


        // A weapon the plane lacks hides its upgrade button; otherwise the button hides at level
        // 8. ui_upgrade does not check the level itself, so hiding the button is what caps each
        // stat at 8.
        if (plane_sys.shootgun_sys)
        {
            up_sg.SetActive(true);
            if (PlayerPrefs.GetInt("lv" + plane_id.ToString() + "sg") < 8)
                up_sg.SetActive(true);
            else
                up_sg.SetActive(false);
        }
        else
        {
            up_sg.SetActive(false);
        }


        if (plane_sys.sniper_sys)
        {
            up_sn.SetActive(true);
            if (PlayerPrefs.GetInt("lv" + plane_id.ToString() + "sn") < 8)
                up_sn.SetActive(true);
            else
                up_sn.SetActive(false);
        }
        else
        {
            up_sn.SetActive(false);
        }

        if (plane_sys.missile_con)
        {
            up_missile.SetActive(true);
            if (PlayerPrefs.GetInt("lv" + plane_id.ToString() + "missile") < 8)
                up_missile.SetActive(true);
            else
                up_missile.SetActive(false);
        }
        else
        {
            up_missile.SetActive(false);
        }

        if (PlayerPrefs.GetInt("lv" + plane_id.ToString() + "mg") < 8)
            up_mg.SetActive(true);
        else
            up_mg.SetActive(false);

        if (PlayerPrefs.GetInt("lv" + plane_id.ToString() + "armor") < 8)
            up_hp.SetActive(true);
        else
            up_hp.SetActive(false);

        if (PlayerPrefs.GetInt("lv" + plane_id.ToString() + "speed") < 8)
            up_spd.SetActive(true);
        else
            up_spd.SetActive(false);

        if (PlayerPrefs.GetInt("lv" + plane_id.ToString() + "energy") < 8)
            up_eng.SetActive(true);
        else
            up_eng.SetActive(false);
    }




    /// <summary>
    /// Stops at the last plane instead of wrapping; ui_pre stops at 0 the same way.
    /// </summary>
    public void ui_next()
    {
        plane_id++;
        if (plane_id == born_enemy.player_all.Length)
            plane_id = born_enemy.player_all.Length - 1;
        refresh_plane();
    }


    public void ui_pre()
    {
        plane_id--;
        if (plane_id == -1)
            plane_id = 0;
        refresh_plane();
    }


    public void ui_quit()
    {
        Application.Quit();
    }


    public void ui_help()
    {
        loading.levelname = "help";
        Application.LoadLevel("loading");
    }


    /// <summary>
    /// id 0 to 6 picks mg, sg, sn, armor, speed, energy or missile. The cost follows the formula in
    /// refresh_upgrade_bar, with the product cut to an int.
    /// </summary>
    public void ui_upgrade(int id)
    {
        String temp = null;
        if (id == 0)
            temp = "mg";
        else if (id == 1)
            temp = "sg";
        else if (id == 2)
            temp = "sn";
        else if (id == 3)
            temp = "armor";
        else if (id == 4)
            temp = "speed";
        else if (id == 5)
            temp = "energy";
        else if (id == 6)
            temp = "missile";

        int price = (int)(plane_price_all[plane_id] * 0.075f * (PlayerPrefs.GetInt("lv" + plane_id.ToString() + temp) + 1));

        if (PlayerPrefs.GetInt("money") >= price)
        {
            PlayerPrefs.SetInt("money", PlayerPrefs.GetInt("money") - price);
            PlayerPrefs.SetInt("lv" + plane_id + temp, PlayerPrefs.GetInt("lv" + plane_id + temp) + 1);
            // refresh_plane reruns refresh_upgrade_bar, so the new level, stat and price show at
            // once.
            refresh_plane();
            money_uilabel.text = PlayerPrefs.GetInt("money").ToString();
        }
        else
        {
            // When money is short, the video icon is shown and the soldier video type is chosen;
            // Update handles that video, and VideoCallback_2000 pays its reward.
            Adunion4Unity.Instance.ShowVideoIcon("2000_icon");
            AdVedioCallBack.type = AdVedioCallBack.Video.VIDEO_SOLDIER;
        }
    }

    public void Main() { }




    public void VideoCallback_2000()
    {
        PlayerPrefs.SetInt("money", PlayerPrefs.GetInt("money") + 2000);
        money_uilabel.text = PlayerPrefs.GetInt("money").ToString();
    }


    /// <summary>
    /// Plane 0 is owned from the start; ui_buy records every other plane bought.
    /// </summary>
    public bool plane_owned()
    {
        return plane_id == 0 || PlayerPrefs.GetInt("plane_buy" + plane_id) == 1;
    }


    /// <summary>
    /// Shows the plane at plane_id: its name and price, whether it is owned, the weapons it lacks,
    /// and its stats as the upgrade bar shows them.
    /// </summary>
    public void refresh_plane()
    {
        // The component is looked up by name on the plane object at plane_id.
        plane_sys = born_enemy.player_all[plane_id].GetComponent("plane_sys") as plane_sys;
        plane_name_uilabel.text = plane_name_all[plane_id];
        plane_price_uilabel.text = plane_price_all[plane_id].ToString();
        // Unowned planes show the lock and the buy button; owned planes show the mission and
        // upgrade buttons instead.
        bool owned = plane_owned();
        plane_lock.SetActive(!owned);
        plane_buy.SetActive(!owned);
        button_mission.SetActive(owned);
        upgrade_button.SetActive(owned);
        shootgun_no.SetActive(!plane_sys.shootgun_sys);
        sniper_no.SetActive(!plane_sys.sniper_sys);
        missile_no.SetActive(!plane_sys.missile_con);
        // Must run before the copies below, which reuse the upgrade bar's label text as the main
        // stat text.
        refresh_upgrade_bar();
        machinrgun_uilabel.text = up_mg_uilabel.text;
        shootgun_uilabel.text = up_sg_uilabel.text;
        sniper_uilabel.text = up_sn_uilabel.text;
        armor_uilabel.text = up_armor_uilabel.text;
        speed_uilabel.text = up_speed_uilabel.text;
        energy_uilabel.text = up_energy_uilabel.text;
        missile_uilabel.text = up_missile_uilabel.text;
    }


    /// <summary>
    /// The plane id is passed on first, then the refresh shows any change in ownership.
    /// </summary>
    public void VideoCallback_Plane()
    {
        Adunion4Unity.Instance.PlaneCallback(plane_id);
        refresh_plane();
    }
}
