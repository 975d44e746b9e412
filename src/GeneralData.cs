/*
 * Holds match settings as an asset made from the editor menu: the time limit, the day-cycle start
 * and end times and count, a flow-speed multiplier, and the minimum gaps between shrine, resource
 * and combat events.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "GeneralData", menuName = "General Data")]
public class GeneralData : ScriptableObject
{
    public int timeLimitMinutes;
    public int fullDayCycles;
    public int timeStartHours;
    public int timeStartMinutes;
    public int timeEndHours;
    public int timeEndMinutes;
    public float timeFlowSpeed;
    public int shrineEventMinimumSeparationSeconds;
    public int resourceEventMinimumSeparationSeconds;
    public int combatEventMinimumSeparationSeconds;
    void Start()
    {
        
    }
    
    void Update()
    {
        
    }
}
