/*
 * Picks shrine built and destroyed entries for SpanEvaluator and judges each by whose shrine it
 * was. It then summarises a span by counting the two kinds and weighing good verdicts against bad
 * ones.
 */
using System.Collections.Generic;

/// <summary>
/// Your shrines built and enemy shrines broken are good, enemy shrines built neutral, your shrines
/// lost bad.
/// </summary>
public class ShrineEvaluator : SpanEvaluator<TimelineShrineChangeEvent>
{
    public ShrineEvaluator(int separation) : base(separation) {}

    protected override bool Matches(GameEvent ge)
    {
        return ge.type == GameEvent.GameEventType.SHRINE_BUILT || ge.type == GameEvent.GameEventType.SHRINE_DESTROYED;
    }

    protected override void Judge(GameEvent ge)
    {
        if (ge.type == GameEvent.GameEventType.SHRINE_BUILT)
        {
            bool players = ((ShrineBuiltEvent)ge).players;
            ge.severity = players ? GameEvent.GameEventSeverity.GOOD : GameEvent.GameEventSeverity.NEUTRAL;
            ge.comment = players ? "Your shrine stands" : "The enemy raised a shrine";
        }
        else
        {
            bool players = ((ShrineDestroyedEvent)ge).players;
            ge.severity = players ? GameEvent.GameEventSeverity.BAD : GameEvent.GameEventSeverity.GOOD;
            ge.comment = players ? "You lost a shrine" : "You broke an enemy shrine";
        }
    }

    protected override void Describe(TimelineShrineChangeEvent span, List<GameEvent> group)
    {
        // These counts can read severity because SpanEvaluator judges every entry before adding it
        // to the group.
        int built = 0, lost = 0, good = 0, bad = 0;
        foreach (GameEvent ge in group)
        {
            if (ge.type == GameEvent.GameEventType.SHRINE_BUILT)
                built++;
            else
                lost++;
            // NEUTRAL entries (enemy shrines built) count toward neither side.
            if (ge.severity == GameEvent.GameEventSeverity.GOOD)
                good++;
            else if (ge.severity == GameEvent.GameEventSeverity.BAD)
                bad++;
        }
        span.description = "Shrine changes";
        // lost counts destroyed shrines of either side, not only yours.
        span.detail = "built " + built + ", destroyed " + lost;
        // Example: you build one shrine and lose one, so good 1 and bad 1, and the span reads
        // even.
        span.comment = good > bad ? "The shrines went your way" : good < bad ? "The shrines went the enemy's way" : "The shrines stayed even";
    }
}
