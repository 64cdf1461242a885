using UnityEngine;

/// <summary>
/// A screen fade: while enabled, alpha moves toward 1 (direction 1) or 0 (direction -1).
/// </summary>
public class Fading : MonoBehaviour
{
    public float alpha;
    public float fadeSpeed = 0.8f;
    int fadeDir = -1;

    void Update()
    {
        alpha = Mathf.Clamp01(alpha + fadeDir * fadeSpeed * Time.deltaTime);
    }
    public float BeginFade(int direction)
    {
        fadeDir = direction;
        return 1f / fadeSpeed;
    }
}
