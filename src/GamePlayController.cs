using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// The gameplay scene's controller: the mission to play, the HUD, the message panel, the played
/// time of the daily timer task, and the switch of control that a step asks for.
/// </summary>
public class GamePlayController : MonoBehaviour
{
    public int level;
    public Text pressText;
    public GameObject messagePanel;
    public Text messageTitle;
    public Text messageText;
    public Text messageButton;
    public Transform playerTransform;

    // Runs before KS_GameController's Awake, which reads the level.
    void Awake()
    {
        level = PlayerPrefs.GetInt("Level");
    }
    void Update()
    {
        PlayerPrefs.SetFloat("Timer", PlayerPrefs.GetFloat("Timer") + Time.deltaTime);
    }
    public void UpdatePressText(int enemiesLeft)
    {
        pressText.text = "Enemies Left: " + enemiesLeft;
    }
    public void ShowMessage(string title, string message, string button)
    {
        messagePanel.SetActive(true);
        messageTitle.text = title;
        messageText.text = message;
        messageButton.text = button;
    }
    public void LevelCompleted()
    {
        PlayerPrefs.SetInt("Level", level + 1);
    }
    public IEnumerator OnGameOver()
    {
        yield return new WaitForSeconds(2f);
        ShowMessage("Mission Failed", "You were attacked", "RETRY");
    }
    public void SwitchControl(int step)
    {
        KS_GameController gameController = KS_GameController.Instance;
        if (gameController.GetCurrentGameLevel().playerTypeOnSteps[step] != gameController.playerType)
        {
            gameController.ChangeControl();
        }
    }
    public void SetPlayerTransfrom(Transform player)
    {
        playerTransform = player;
    }
}
