/*
 * Defines the match log's records: a base GameEvent with its kind and clock stamp, a TimeStamp
 * that splits a seconds value, and one subclass per kind carrying its data. Logger builds them
 * during play; the evaluators later cast by type and fill in severity and comment.
 */
using UnityEngine;

/// <summary>
/// One entry of the match log; the evaluators fill in severity and comment after the match.
/// </summary>
[System.Serializable]
public class GameEvent
{
    public enum GameEventType
    {
        RESOURCE_GATHERED,
        SHRINE_BUILT,
        SHRINE_DESTROYED,
        DAMAGE_DEALT,
        DAMAGE_RECIEVED,
        END_GAME_EVENT
    }

    public enum GameEventSeverity
    {
        GOOD, NEUTRAL, BAD
    }

    /// <summary>
    /// Evaluators select and cast by this value, so it must agree with the subclass whose
    /// constructor sets it.
    /// </summary>
    public GameEventType type;
    public TimeStamp ts;
    public string comment;
    /// <summary>
    /// Stays at GOOD, the enum's first value, until an evaluator sets it; END_GAME_EVENT entries
    /// match none of the evaluators here.
    /// </summary>
    public GameEventSeverity severity;

    public GameEvent(GameEventType type, TimeStamp ts)
    {
        this.type = type;
        this.ts = ts;
    }
}

/// <summary>
/// Match clock in whole minutes and seconds; 65 s is "1:05".
/// </summary>
[System.Serializable]
public class TimeStamp
{
    public int minutes;
    public int seconds;

    public TimeStamp(float time)
    {
        // The float is cut to an int before dividing, so fractions of a second drop: 125.9 gives 2
        // minutes and 5 seconds.
        minutes = (int)time / 60;
        seconds = (int)time % 60;
    }

    public override string ToString()
    {
        // D2 pads seconds to two digits while minutes are left unpadded, so 605 s shows as
        // "10:05".
        return minutes + ":" + seconds.ToString("D2");
    }
}

[System.Serializable]
public class ResourceGatheredEvent : GameEvent
{
    // Order matches TimelineManager's resource names.
    public enum ResourceType
    {
        STICK, ROPE, CRYSTAL, MUSHROOM, FLOWER, STATUE, SKULL
    }

    /// <summary>
    /// Stored as the enum's int value.
    /// </summary>
    public int resource;

    public ResourceGatheredEvent(TimeStamp ts, ResourceType resource) : base(GameEventType.RESOURCE_GATHERED, ts)
    {
        this.resource = (int)resource;
    }
}

[System.Serializable]
public class ShrineBuiltEvent : GameEvent
{
    public bool players;
    public int shrine_type;

    public ShrineBuiltEvent(TimeStamp ts, bool players, int shrine_type) : base(GameEventType.SHRINE_BUILT, ts)
    {
        this.players = players;
        this.shrine_type = shrine_type;
    }
}

[System.Serializable]
public class ShrineDestroyedEvent : GameEvent
{
    public bool players;
    public int shrine_type;

    public ShrineDestroyedEvent(TimeStamp ts, bool players, int shrine_type) : base(GameEventType.SHRINE_DESTROYED, ts)
    {
        this.players = players;
        this.shrine_type = shrine_type;
    }
}

[System.Serializable]
public class DamageDealtEvent : GameEvent
{
    public float amount;

    public DamageDealtEvent(TimeStamp ts, float amount) : base(GameEventType.DAMAGE_DEALT, ts)
    {
        this.amount = amount;
    }
}

[System.Serializable]
public class DamageRecievedEvent : GameEvent
{
    public float amount;

    public DamageRecievedEvent(TimeStamp ts, float amount) : base(GameEventType.DAMAGE_RECIEVED, ts)
    {
        this.amount = amount;
    }
}
