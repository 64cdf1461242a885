/*
 * Drives one daily-task row in the menu and stores its state in PlayerPrefs under the GameObject's
 * name as "NotDone", "Done" or "Claimed". Timer tasks are armed by setTimerStatus and counted down
 * in Update. Kill tasks are armed by setKillStatus and refreshed through Start, UpdateRecords or
 * UpdateKills from GameConstants.getDailyChiefs. Either path flips NotDone to Done and shows the
 * Claim UI. ActionBtn then pays the reward through the GameController, marks the task Claimed and
 * decrements the shared TotalDailyTask count, setting DailyTaskAll to Done when it reaches zero.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
public class DailyTaskComponent : MonoBehaviour
{

    public Text TaskTitle;
    public AudioClip clicked;
    public AudioClip Completed;
    public AudioClip Collected;
    public Sprite icooGold;
    public Sprite iconCash;

    public Text rewardText;
    public Image RewardIcon;

    public string taskType;

    public Text taskStatus;
    public Image bar;
    public Button btn;


    /// <summary>
    /// True while a timer task is counting down; cleared once the countdown ends or the stored
    /// state is already Done or Claimed.
    /// </summary>
    bool isTime;

    int totalKill;
    int kills;

    public float timer;
    public float totalTime;
    GameController GC;

    /// <summary>
    /// Set once kill progress reaches the target, so later UpdateKills calls only redraw the
    /// completed UI.
    /// </summary>
    bool isKilled;
    public string rewardType;
    public int rewardValue;
    // Use this for initialization
    void OnEnable ()
    {
        // Runs on every enable, so the button label is reset to In Progress before Start or Update
        // restore the real state.
        Text txt = btn.GetComponentInChildren<Text>();
        txt.text = "In Progress";
        GC = FindObjectOfType<GameController>();
        btn.interactable = true;

    }
    public void UpdateRecords() {
        // Calls Start directly so a kill task can re-read its progress without re-enabling the
        // object.
        Start();
    }
    void Start()
    {


        if (taskType.Equals("kill_target"))
        {
            UpdateKills();
        }
    }
    void Sound(AudioClip aud) {
        if (PlayerPrefs.GetString("Sounds").Equals("True"))
        {
            GetComponent<AudioSource>().PlayOneShot(aud);
            print("Name Sound of  : " + gameObject.name);
        }
    }
	// Update is called once per frame
	void Update ()
    {
       
        if (isTime == true)
        {

                // A task already Done is shown as claimable and the countdown stops without
                // touching the timer.
                if (PlayerPrefs.GetString(gameObject.name).Equals("Done"))
                {
                    OnCompletedUI();
                    btn.interactable = true;
                    isTime = false;
                }
                else if (PlayerPrefs.GetString(gameObject.name).Equals("Claimed"))
                {
                    Text txt = btn.GetComponentInChildren<Text>();
                    // Decrements the shared counter each time a claimed timer task is shown;
                    // setting isTime to false below limits this to once per setTimerStatus call.
                    PlayerPrefs.SetInt("TotalDailyTask", PlayerPrefs.GetInt("TotalDailyTask")-1);
                    taskStatus.text = string.Format("{0:0}:{1:00}",0, 0);
                bar.fillAmount = 1f;
                txt.text = "Claimed";
                    isTime = false;
                }
                else
                {
                    timer -= Time.deltaTime;

                    // Splits the remaining seconds into m:ss; e.g. 450 s gives minutes 7 and
                    // seconds 30, shown as 7:30, and with totalTime 600 the bar fills to 0.75.
                    int minutes = Mathf.FloorToInt(timer / 60f);
                    int seconds = Mathf.FloorToInt(timer - minutes * 60f);
                taskStatus.text = string.Format("{0:0}:{1:00}", minutes, seconds);
                bar.fillAmount = timer / totalTime;
                    
                    if (timer <= 0)
                    {
                        isTime = false;
                        // Only a NotDone task becomes Done when time runs out; a task in any other
                        // state just stops counting.
                        if (PlayerPrefs.GetString(gameObject.name).Equals("NotDone"))
                        {
                            PlayerPrefs.SetString(gameObject.name, "Done");
                            Text txt = btn.GetComponentInChildren<Text>();
                            txt.text = "Claim";
                        Sound(Completed);
                            OnCompletedUI();
                        }
                    }
                }   
            
        }
    

    }
    void OnCompletedUI() {

        bar.fillAmount = 1f;

        // Only timer and kill_target tasks get the Claim label and final status text; other types
        // just fill the bar.
        if (taskType == "timer")
            {

            Text txt = btn.GetComponentInChildren<Text>();
            txt.text = "Claim";
            taskStatus.text = string.Format("{0:0}:{1:00}", 0, 0);
            }
            else if (taskType == "kill_target")
            {
            btn.GetComponentInChildren<Text>().text = "Claim";
            taskStatus.text = totalKill.ToString() + "/" + totalKill.ToString();
            }
        }
    public void UpdateKills() {
        if (taskType.Equals("kill_target"))
        {
           if (PlayerPrefs.GetString(gameObject.name).Equals("Claimed"))
                {
                taskStatus.text = totalKill.ToString() + "/" + totalKill.ToString();

                btn.GetComponentInChildren<Text>().text = "Claimed";
                // Also decrements TotalDailyTask each time this branch runs for a claimed kill
                // task.
                PlayerPrefs.SetInt("TotalDailyTask", PlayerPrefs.GetInt("TotalDailyTask") - 1);
                bar.fillAmount = 1f;
            }
                else if (isKilled)
                {
                    OnCompletedUI();
                }
                else
                {
                    

                    // Cast to float so partial progress fills the bar; e.g. 3 kills out of 5 gives
                    // 0.6 and shows 3/5. totalKill must be set by setKillStatus first.
                    bar.fillAmount = (float)GameConstants.getDailyChiefs() / totalKill;
                    taskStatus.text = GameConstants.getDailyChiefs().ToString() + "/" + totalKill.ToString();
                    // Reaching or passing the target marks the task Done once, plays the
                    // completion sound and sets isKilled so none of this repeats.
                    if (GameConstants.getDailyChiefs()>=totalKill && !isKilled)
                    {
                    taskStatus.text = totalKill.ToString() + "/" + totalKill.ToString();

                    if (PlayerPrefs.GetString(gameObject.name).Equals("NotDone"))
                    {
                        PlayerPrefs.SetString(gameObject.name, "Done");
                        
                    }
                    Sound(Completed);
                    
                    OnCompletedUI();
                        isKilled = true;
                    }
                }
            
        }
    }
    public void setTimerStatus(float time) {
        // time is in minutes, and the saved Timer value is subtracted as elapsed seconds, so
        // setTimerStatus(10) with Timer 150 starts the countdown at 450 s.
        totalTime = time * 60f;
        timer = (totalTime - PlayerPrefs.GetFloat("Timer"));
        print("Game Time : " + PlayerPrefs.GetFloat("Timer") + "  Total Time : " + totalTime);
        isTime = true;
    }
    public void setKillStatus(int totalTarget) {
        totalKill = totalTarget;
    }
   public void setReward(string type,int value) {
        // Any type other than cash or gold leaves the label and icon unchanged but is still
        // stored.
        if (type == "cash")
        { rewardText.text = "Cash " + value.ToString(); RewardIcon.sprite = iconCash; }
        else if (type == "gold") { rewardText.text = "Gold " + value.ToString(); RewardIcon.sprite = icooGold; }
        rewardType = type;
        rewardValue = value;
   }
    public void setTaskTitle(string title) {
        TaskTitle.text = title;
    }
    public  void ActionBtn() {
        Sound(clicked);

        print(PlayerPrefs.GetInt("TotalDailyTask"));
        if (PlayerPrefs.GetString(gameObject.name).Equals("NotDone"))
        {
            GameController GC = FindObjectOfType<GameController>();
            GameObject pop = GC.popup;
            GameObject temp = Instantiate(pop);
            temp.name = "TaskNotDone";
            temp.GetComponent<GenericPopUp>().setPopUp("Task is in progress!", "Complete it to claim your reward.", "OK", "ok");
            temp.gameObject.transform.SetParent(GC.gameObject.transform, false);
        }
        else if (PlayerPrefs.GetString(gameObject.name).Equals("Claimed"))
        {
            GameController GC = FindObjectOfType<GameController>();
            GameObject pop = GC.popup;
            GameObject temp = Instantiate(pop);
            // A count at or below zero means every daily task is claimed, so the message points to
            // the next day.
            if (PlayerPrefs.GetInt("TotalDailyTask") <= 0)
            {
                temp.GetComponent<GenericPopUp>().setPopUp("Already Claimed", "You have claimed this reward \n already Come back tomorrow for more", "OK", "ok");
            }
            else {
                temp.GetComponent<GenericPopUp>().setPopUp("Already Claimed", "You have claimed this reward", "OK", "ok");
            }
            temp.name = "TaskClaimedDone";
            temp.gameObject.transform.SetParent(GC.gameObject.transform, false);
            print("Total daily tasks : _ " + PlayerPrefs.GetString("DailyTaskAll") + " _ " + PlayerPrefs.GetInt("TotalDailyTask"));
        }
        else if (PlayerPrefs.GetString(gameObject.name).Equals("Done"))
        {
            GameController GC = FindObjectOfType<GameController>();
            GameObject pop = GC.popup;
            GameObject temp = Instantiate(pop);
            // A reward type other than cash or gold pays nothing and leaves the popup unset, yet
            // the task is still marked Claimed below.
            if (rewardType == "cash")
            {
                GC.UpdateCash(rewardValue);
                string txt = "Congrats! You got " + rewardValue.ToString() + " Cash Reward!";
                temp.GetComponent<GenericPopUp>().setPopUp("Task Completed!", txt, "CONTINUE","ok");
               
            }
            else if (rewardType == "gold")
            {
                GC.UpdateGold(rewardValue);
                string txt = "Congrats! You got " + rewardValue.ToString() + " Gold Reward!";
                temp.GetComponent<GenericPopUp>().setPopUp("Task Completed!", txt, "CONTINUE","ok");
            }
            temp.name = "TaskDone";
            temp.gameObject.transform.SetParent(GC.gameObject.transform, false);
            Sound(Collected);
            btn.GetComponentInChildren<Text>().text = "Claimed!";
            PlayerPrefs.SetString(gameObject.name, "Claimed");
            PlayerPrefs.SetInt("TotalDailyTask", PlayerPrefs.GetInt("TotalDailyTask")-1);
           
            // Clamps the counter at 0 and records that all daily tasks are claimed.
            if (PlayerPrefs.GetInt("TotalDailyTask") <= 0)
            {
                PlayerPrefs.SetString("DailyTaskAll", "Done");
                PlayerPrefs.SetInt("TotalDailyTask", 0);
            }
            print("Total daily tasks : _ " + PlayerPrefs.GetString("DailyTaskAll") + " _ " + PlayerPrefs.GetInt("TotalDailyTask"));
        }
    }

}
