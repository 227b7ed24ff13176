/*
 * Accumulates and shows the run's distance while MatchManager.InGame is set, and from Reset until
 * Stop calls the spawner's SpeedUp every 6 seconds after a 3-second delay.
 */
using UnityEngine;

public class scr_timer : MonoBehaviour
{
    [System.NonSerialized]
    public static scr_timer instance = null;

    private TextMesh text_distance;
    private float Distance;

    private void Awake()
    {
        text_distance = GetComponent<TextMesh>();
        instance = this;
    }

    void LateUpdate()
    {
        if (MatchManager.InGame)
        {
            // Distance grows by SpeedGame/3 per second, e.g. SpeedGame 6 adds 2 per second; the
            // text shows it rounded up.
            Distance += Time.deltaTime * MatchManager.SpeedGame / 3;
            text_distance.text = Mathf.CeilToInt(Distance).ToString();
        }
    }

    private void SpeedUp()
    {
        if (MatchManager.InGame)
        {
            scr_Spawner.instance.SpeedUp();
        }
    }

    public void Reset()
    {
        Distance = 0f;
        text_distance.text = "0";
        // Each Reset adds another repeating invoke, so Stop must run before the next Reset to keep
        // a single schedule.
        InvokeRepeating("SpeedUp", 3f, 6f);
    }

    public void Stop()
    {
        CancelInvoke("SpeedUp");
    }

    public float GetDistance() => Distance;
}
