/*
 * Turns a directional light about its X axis so the lighting moves from the configured start time
 * to the end time over the match's time limit. Start resets the flow speed and sets the start
 * angle and rate from the GeneralData asset. Update and SkipTime then rotate the light by that
 * rate.
 */
using UnityEngine;

public class DayNightCycle : MonoBehaviour
{
    public GameObject dirLight;
    public GeneralData GData;
    public float rotSpeed;
    
    void Start()
    {
        GData.timeFlowSpeed = 1.0f;
        // Minutes to cover are end minus start plus the full days; if the end is earlier than the
        // start, one more day is added. For example, 18:00 to 6:00 with 0 cycles gives -720 + 1440
        // = 720.
        int remainingTime = (GData.timeEndHours * 60 + GData.timeEndMinutes) - (GData.timeStartHours * 60 + GData.timeStartMinutes) >= 0 ?
            (GData.timeEndHours * 60 + GData.timeEndMinutes) - (GData.timeStartHours * 60 + GData.timeStartMinutes) + 24 * 60 * GData.fullDayCycles
            : (GData.timeEndHours * 60 + GData.timeEndMinutes) - (GData.timeStartHours * 60 + GData.timeStartMinutes) + 24 * 60 * (GData.fullDayCycles + 1);
        float totalDeg = (360f * remainingTime) / (24 * 60);
        // Degrees per real second: 720 minutes is 180°, and over a 10-minute limit that is 0.3°/s.
        rotSpeed = totalDeg / (GData.timeLimitMinutes*60);
        // Start angle is the minute of the day mapped onto 360°, less 90, so 6:00 gives 90 − 90 =
        // 0°.
        dirLight.transform.rotation = Quaternion.Euler((360*(GData.timeStartMinutes + GData.timeStartHours*60))/(24f*60) - 90, 0, 15);
    }

    
    void Update()
    {
        dirLight.transform.Rotate(rotSpeed * Time.deltaTime * Time.timeScale * GData.timeFlowSpeed, 0, 0);
    }

    public void SkipTime(float time)
    {
        dirLight.transform.Rotate(rotSpeed * time, 0, 0);
    }
}
