// Stand-in for the tank-controller asset (RTC_*), outside code that can't be had here: only the
// members the game calls, with the engine's running state.
using UnityEngine;

public class RTC_TankGunController : MonoBehaviour
{
    public RTC_MainCamera tankCamera;
}

public class RTC_MainCamera : MonoBehaviour { }

public class RTC_TankController : MonoBehaviour
{
    public bool engineRunning;
    public void StartEngine() { engineRunning = true; print("[tank] engine starts"); }
    public void KillEngine() { engineRunning = false; print("[tank] engine stops"); }
}
