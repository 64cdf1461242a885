using UnityEngine;

/// <summary>
/// An enemy of a wave; it aims at playerHead once alerted.
/// </summary>
public class SniperEnemies : MonoBehaviour
{
    public GameObject player;
    public GameObject playerHead;
    public bool isAlert;

    public void getAlert()
    {
        isAlert = true;
    }
}
