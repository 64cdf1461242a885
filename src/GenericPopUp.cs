using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The popup prefab: a title, a message and one button whose action is kept until it is pressed.
/// </summary>
public class GenericPopUp : MonoBehaviour
{
    public Text title;
    public Text message;
    public Text buttonText;
    string action;

    public void setPopUp(string title, string message, string buttonText, string action)
    {
        this.title.text = title;
        this.message.text = message;
        this.buttonText.text = buttonText;
        this.action = action;
    }
    public void ButtonAction()
    {
        if (action == "RewardedVideo")
        {
            IntegrationManager.Instance.ShowRewardedVideo();
        }
        Destroy(gameObject);
    }
}
