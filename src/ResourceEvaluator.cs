/*
 * Marks every gathered-resource entry good and sums each span only by how many entries it groups,
 * not which resources they were.
 */
using System.Collections.Generic;

/// <summary>
/// Every resource gathered is good.
/// </summary>
public class ResourceEvaluator : SpanEvaluator<TimelineResourceEvent>
{
    public ResourceEvaluator(int separation) : base(separation) {}

    protected override bool Matches(GameEvent ge)
    {
        return ge.type == GameEvent.GameEventType.RESOURCE_GATHERED;
    }

    protected override void Judge(GameEvent ge)
    {
        ge.severity = GameEvent.GameEventSeverity.GOOD;
        ge.comment = "A resource for your shrines";
    }

    protected override void Describe(TimelineResourceEvent span, List<GameEvent> group)
    {
        span.description = "Gathering";
        span.detail = "gathered " + group.Count;
        // A span always holds at least one entry, so the second text means exactly one.
        span.comment = group.Count > 1 ? "A good haul of resources" : "A single resource";
    }
}
