using UnityEngine;

public class InputControl : MonoBehaviour
{
    /// <summary>
    /// Sends the player to the target's position through its NavMeshAgent.
    /// </summary>
    public void SetPlayerDest(Transform target)
    {
        KS_GameController.Instance.Player.GetComponent<NavMeshAgent>().SetDestination(target.position);
    }
}
