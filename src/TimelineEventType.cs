/*
 * Four kinds of timeline event, from resource to game over.
 */
using UnityEngine;

public enum TimelineEventType
{
    RESOURCE,
    SHRINE_CHANGE, 
    COMBAT,
    GAME_OVER        
}
