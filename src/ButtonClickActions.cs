/*
 * Runs the menu's button actions and keeps the sound and music toggles in line with saved
 * preferences. Awake defaults both preferences to "True" and applies them. musicSetting and
 * soundSetting lazily find each toggle's Image and Text and show ON or OFF. actionOfButton
 * dispatches a button's string id to the GameController fetched in Start.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class ButtonClickActions : MonoBehaviour
{
    public GameController GC;

    public Toggle Sounds;
    public Toggle Musics;
    public AudioSource MusicSource;
    public AudioClip ClickSound;
    Image musicOff;
    Text musicOnOff;

    Image soundOff;
    Text soundOnOff;
    void Awake()
    {
        // Preferences hold the strings "True" or "False", matching bool.ToString in setSound and
        // setMusic; a missing key is treated as on.
        if (!PlayerPrefs.HasKey("Sounds"))
        {
            PlayerPrefs.SetString("Sounds", "True");
        }
        if (!PlayerPrefs.HasKey("Musics"))
        {
            PlayerPrefs.SetString("Musics", "True");
        }
        // Runs in Awake so the toggles and music reflect saved state before any Start runs.
        musicSetting();
        soundSetting();
    }
    void Start ()
    {
        GC = FindObjectOfType<GameController>();
    }
    void Update()
    {
   }
    public void click()
    {
        // Plays the click only when the Sounds preference is exactly the string "True".
        if (PlayerPrefs.GetString("Sounds").Equals("True")) {
            GetComponent<AudioSource>().PlayOneShot(ClickSound);
        }
    }
    void musicSetting() {
        // GetComponentInChildren searches the toggle itself and then its children and takes the
        // first match, so the Image and Text found depend on hierarchy order.
        if (!musicOff) {
            musicOff = Musics.gameObject.GetComponentInChildren<Image>();
        }
        if (!musicOnOff) {
            musicOnOff = Musics.gameObject.GetComponentInChildren<Text>();
        }
        
        if (PlayerPrefs.GetString("Musics").Equals("True"))
        {
            MusicSource.Play();
            Musics.isOn = true;
            musicOnOff.text = "ON";
            // The found Image is hidden while music is on and shown while it is off.
            musicOff.enabled = false;
        }
        else {
            MusicSource.Stop();
            Musics.isOn = false;
            musicOnOff.text = "OFF";
            musicOff.enabled = true;
        }
    }
    void soundSetting() {
        if (!soundOff) {
            soundOff = Sounds.gameObject.GetComponentInChildren<Image>();
        }
        if (!soundOnOff) {
            soundOnOff = Sounds.gameObject.GetComponentInChildren<Text>();
        }
        if (PlayerPrefs.GetString("Sounds").Equals("True"))
        {
            Sounds.isOn = true;
            soundOnOff.text = "ON";
            soundOff.enabled = false;
        }
        else {
            Sounds.isOn = false;
            soundOnOff.text = "OFF";
            soundOff.enabled = true;
        }
    }
    public void setSound(bool s) {
        // Saved before soundSetting runs, because soundSetting reads the preference back rather
        // than taking s.
        PlayerPrefs.SetString("Sounds", s.ToString());
        if (!soundOff) {
            soundOff = Sounds.gameObject.GetComponentInChildren<Image>();
        }
        if (!soundOnOff) {
            soundOnOff = Sounds.gameObject.GetComponentInChildren<Text>();
        }
        soundSetting();
        print("Sound is " + s.ToString());
    }
    public void setMusic(bool m) {
        PlayerPrefs.SetString("Musics", m.ToString());
        if (!musicOff) {
            musicOff = Musics.gameObject.GetComponentInChildren<Image>();
        }
        if (!musicOnOff)
        {
            musicOnOff = Musics.gameObject.GetComponentInChildren<Text>();
        }
       musicSetting();
        print("Music is " + m.ToString());
    }
    /// <summary>
    /// Compares btn_type against fixed ids; an id matching no branch, or "energy", does nothing. GC
    /// is set in Start, so this must not be called before Start.
    /// </summary>
    public void actionOfButton(string btn_type)
    {
        if (btn_type == "store")        {
            click();
            GC.OpenMenu("GameStore");
        }
        else if (btn_type == "play_to_levels")
        {
            IntegrationManager.Instance.UpdateAnalytics("MissionSelectionScreen");
            click();
            GC.OpenMenu("SeasonSelection");
        }
        else if (btn_type == "game_tasks")
        {
            click();
            GC.OpenMenu("Tasks");
            GC.OpenTask("DailyTasks");
        }
        else if (btn_type == "achievements")
        {
            IntegrationManager.Instance.UpdateAnalytics("Game Achevements Screen");
            click();
            GC.OpenTask("GameAch");
        }
        else if (btn_type == "leaderboard")
        {
            click();
            // Loads the scene at build index 3.
            Application.LoadLevel(3);
        }
        else if (btn_type == "daily_tasks") {
            IntegrationManager.Instance.UpdateAnalytics("Daily Task Screen");
            click();
            GC.OpenTask("DailyTasks");
            }
        else if (btn_type == "back_to_main") {
            IntegrationManager.Instance.UpdateAnalytics("Home Screen");
            click();
            GC.OpenMenu("MainMenu");
            }
        else if (btn_type == "GunStore") {
            IntegrationManager.Instance.UpdateAnalytics("GunStore Screen");
            click();
            GC.OpenMenu("GunStore");
        }
        else if (btn_type == "settings") {
            IntegrationManager.Instance.UpdateAnalytics("settings Screen");
            IntegrationManager.Instance.SettingsGamePanel();
            GC.OpenMenu("Settings");
            click();
        }       
        else if (btn_type == "cash")
        {
            // The cash, gold and xp ids grant fixed amounts (50, 100 and 10) without the click
            // sound.
            GC.UpdateCash(50);
        }
        else if (btn_type == "gold")
        {
            GC.UpdateGold(100);
        }
        else if (btn_type == "xp")
        {
            GC.UpdateXP(10);
        }
        else if (btn_type == "energy")
        {
        }
        else if (btn_type == "back")
        {
           click();
            GC.Back();
        }
        else if(btn_type == "PopUpBeforeVideo") 
        {
            click();
            // A fresh popup is created on each press and parented under GC with worldPositionStays
            // false, so it keeps its prefab's local layout inside GC's object.
            GameObject popup = Instantiate(GC.popup);
            popup.name = "WatchVideo";
            popup.GetComponent<GenericPopUp>().setPopUp("Watch Video!", "Watch Video and get reward of 100 Cash", "Watch Now", "RewardedVideo");
            popup.gameObject.transform.SetParent(GC.gameObject.transform, false);
        }
        else if (btn_type == "rateus")
        {
           click();
           // Opens the store listing for this app, built from the bundle identifier.
           Application.OpenURL("https://play.google.com/store/apps/details?id=" + Application.bundleIdentifier);
        }
    }


}
