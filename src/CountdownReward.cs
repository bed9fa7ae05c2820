/*
 * Runs a 50-second reward countdown that persists across sessions. Awake restores the saved
 * remaining seconds and timestamp from PlayerPrefs and subtracts the wall-clock time since then.
 * It then either shows 00:00 with the button enabled or shows the time left, and Start ticks the
 * counter once a second. GetReward disables the button and restarts at 50; quitting or destroying
 * saves the current time and remaining seconds for the next Awake.
 */
using UnityEngine;
using System.Collections;
using System;

public class CountdownReward : GameCtrlBase
{
    DateTime savedTime;
    private int minute;
    private int second;
    private int rewardTime = 50;   

    public void Awake()
    {
        if (PlayerPrefs.HasKey("dt1"))
        {
            savedTime = Convert.ToDateTime(PlayerPrefs.GetString("dt1"));
        }
        else
        {
            savedTime = DateTime.Now;
            PlayerPrefs.SetString("dt1", savedTime.ToString());
        }
        if (PlayerPrefs.HasKey("rewardTime"))
        {
            rewardTime = PlayerPrefs.GetInt("rewardTime");
        }
        else
            PlayerPrefs.SetInt("rewardTime", rewardTime);
        // Real time counts down while the game is away: 50 seconds saved 20 seconds ago leaves 30.
        rewardTime = rewardTime - (int)DateTime.Now.Subtract(savedTime).TotalSeconds;
        if (rewardTime <= 0)
        {
            this["second"].Set("00");
            this["minute"].Set("00");
            this["btn_reward"].target.GetComponent<BoxCollider>().enabled = true;
        }
        else
        {
            ShowText();
        }


    }
    // Use this for initialization
    void Start()
    {
        StartCoroutine(WaitSeconds());
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private IEnumerator WaitSeconds()
    {
        // Ticking runs one step past zero, so ShowText sees -1 and enables the button. A value
        // already below -1 after Awake ends the loop at once.
        while (true)
        {           
            if (rewardTime <= -1)
            {
                break;
            }
            yield return new WaitForSeconds(1);
            rewardTime -= 1;
            ShowText();
        }
    }

    private void ShowText()
    {
        if (rewardTime >= 0)
        {
            // Splits the seconds into two zero-padded fields: 125 gives "02" and "05", and 605
            // gives "10" and "05".
            minute = rewardTime / 60;
            second = rewardTime - minute * 60;
            if (minute >= 10)
            {
                if ((second / 10) > 0)
                {
                    this["minute"].Set(minute.ToString());
                    this["second"].Set(second.ToString());
                }
                else
                {
                    this["minute"].Set(minute.ToString());
                    this["second"].Set(string.Format("0{0}", second));
                }
              
            }
            else if (minute > 0)
            {
                if ((second / 10) > 0)
                {
                    this["minute"].Set(string.Format("0{0}", minute));
                    this["second"].Set(second.ToString());
                }
                else
                {
                    this["minute"].Set(string.Format("0{0}", minute));
                    this["second"].Set(string.Format("0{0}", second));
                }
            }
            else
            {
                this["minute"].Set("00");
                if ((second / 10) > 0)
                {
                    this["second"].Set(second.ToString());
                }
                else
                {
                    this["second"].Set(string.Format("0{0}", second));
                }
            }
        }
        else
        {
            this["btn_reward"].target.GetComponent<BoxCollider>().enabled = true;
        }
    }
    /// <summary>
    /// 领取奖励
    /// </summary>
    public void GetReward()
    {
        // Disabling the collider blocks further claims until the new countdown ticks past zero.
        this["btn_reward"].target.GetComponent<BoxCollider>().enabled = false;
        rewardTime = 50;
        StartCoroutine(WaitSeconds());
    }

    void OnApplicationQuit()
    {
        PlayerPrefs.SetString("dt1",DateTime.Now.ToString());
        PlayerPrefs.SetInt("rewardTime",rewardTime);
    }
    void OnDestroy()
    {
        PlayerPrefs.SetString("dt1", DateTime.Now.ToString());
        PlayerPrefs.SetInt("rewardTime", rewardTime);
    }
}
