/// <summary>
/// An evaluated span of the timeline: it ends at minutes:seconds and starts timeLength seconds
/// earlier; TimelineManager tells the kinds apart by their exact type.
/// </summary>
public class TimelineEvent
{
    public int minutes;
    public int seconds;
    public int timeLength;
    public string description;
    public string detail;
    public string comment;
}

public class TimelineCombatEvent : TimelineEvent {}

public class TimelineShrineChangeEvent : TimelineEvent {}

public class TimelineResourceEvent : TimelineEvent {}
