/*
 * Runs a repeating time-limited sale from a start time kept in PlayerPrefs, counted in units of
 * time_scale seconds. The sale is open for 48 units after that start. Once Main has run,
 * tl_refresh_time repeats every second: it updates the countdown and calls
 * tl_refresh_enter_button, which shows or hides the sale and moves the start time. Each of the
 * three pack buttons shows while its "ac_time_" flag is 0, and tl_reset_iap clears all three flags
 * whenever a new sale is scheduled.
 */
using System;
using UnityEngine;

[Serializable]
public class timelimited_sale_con : MonoBehaviour
{
    public GameObject time_limited_button;
    public GameObject time_limited_bar;
    public UILabel button_time_label;
    public UILabel bar_time_label;
    public GameObject button_time_499;
    public GameObject button_time_999;
    public GameObject button_time_1999;
    public String start_time;
    public int hour_c;
    public int minute_c;
    public int sec_c;
    /// <summary>
    /// Seconds in one sale unit; at 3600 each unit is an hour.
    /// </summary>
    public int time_scale = 3600;


    public void Start()
    {
        // The first run starts a sale at once.
        if ((PlayerPrefs.GetString("start_time")).Length < 1) PlayerPrefs.SetString("start_time", System.DateTime.Now.ToString());
        print(PlayerPrefs.GetString("start_time"));
        time_limited_button.SetActive(false);
        time_limited_bar.SetActive(false);
        tl_refresh_iap_button();
    }

    public void tl_refresh_time()
    {
        // Now goes through ToString and Parse so it has the same whole-second precision as the
        // stored time. Example: 90061 seconds left gives 25, 1 and 1, shown unpadded as "25:1:1".
        System.TimeSpan remaining = (System.DateTime.Parse(PlayerPrefs.GetString("start_time"))).AddSeconds(48 * time_scale) - (System.DateTime.Parse(System.DateTime.Now.ToString()));
        int seconds_left = (int)(remaining.TotalSeconds);
        // After the end, the last counts stay, so the label freezes rather than going negative.
        if (seconds_left > 0)
        {
            hour_c = seconds_left / 3600;
            minute_c = (seconds_left - hour_c * 3600) / 60;
            sec_c = seconds_left - hour_c * 3600 - minute_c * 60;
        }

        String countdown = hour_c.ToString() + ":" + minute_c.ToString() + ":" + sec_c.ToString();
        button_time_label.text = countdown;
        bar_time_label.text = "结束于: " + countdown;

        tl_refresh_enter_button();
    }


    public void tl_refresh_iap_button()
    {
        if (PlayerPrefs.GetInt("ac_time_499") == 0) button_time_499.SetActive(true); else button_time_499.SetActive(false);
        if (PlayerPrefs.GetInt("ac_time_999") == 0) button_time_999.SetActive(true); else button_time_999.SetActive(false);
        if (PlayerPrefs.GetInt("ac_time_1999") == 0) button_time_1999.SetActive(true); else button_time_1999.SetActive(false);
    }


    public void tl_refresh_enter_button()
    {
        System.TimeSpan until_start = (System.DateTime.Parse(PlayerPrefs.GetString("start_time"))) - (System.DateTime.Parse(System.DateTime.Now.ToString()));
        int seconds_to_start = (int)(until_start.TotalSeconds);
        // seconds_to_start is start_time minus now, so the sale is live from start_time until 48
        // units after it. If all three packs are sold, the next sale is scheduled 24 units ahead.
        if (seconds_to_start <= 0 && seconds_to_start > -48 * time_scale)
        {
            time_limited_button.SetActive(true);
            if (tl_check_soldout())
            {
                PlayerPrefs.SetString("start_time", System.DateTime.Now.AddSeconds(24 * time_scale).ToString());
                tl_reset_iap();
                time_limited_button.SetActive(false);
                time_limited_bar.SetActive(false);
            }
        }
        else
        {
            time_limited_button.SetActive(false);
            time_limited_bar.SetActive(false);

            // After a sale ends, nothing changes until its start is more than 72 units past; a
            // start more than 24 units ahead is also reset. With hours, a sale starting at T runs
            // to T + 48, stays hidden until T + 72, then restarts 10 seconds later.
            if (seconds_to_start < -72 * time_scale || seconds_to_start > 24 * time_scale)
            {
                PlayerPrefs.SetString("start_time", System.DateTime.Now.AddSeconds(10).ToString());
                start_time = PlayerPrefs.GetString("start_time");
                tl_reset_iap();
            }
        }
    }


    public void tl_reset_iap()
    {
        PlayerPrefs.SetInt("ac_time_499", 0);
        PlayerPrefs.SetInt("ac_time_999", 0);
        PlayerPrefs.SetInt("ac_time_1999", 0);
        tl_refresh_iap_button();
    }


    public bool tl_check_soldout()
    {
        return PlayerPrefs.GetInt("ac_time_1999") != 0 && PlayerPrefs.GetInt("ac_time_999") != 0 && PlayerPrefs.GetInt("ac_time_499") != 0;
    }

    public void Main() { InvokeRepeating("tl_refresh_time", 0.05f, 1); }
}
