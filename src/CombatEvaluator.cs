/*
 * Plugs damage entries into SpanEvaluator's walk: Matches picks DAMAGE_DEALT and DAMAGE_RECIEVED,
 * Judge marks each one, and Describe sums a closed group into the span's counts and verdict.
 */
using System.Collections.Generic;

/// <summary>
/// Hits dealt are good, hits taken bad; a fight is won when more damage was dealt than taken.
/// </summary>
public class CombatEvaluator : SpanEvaluator<TimelineCombatEvent>
{
    /// <summary>
    /// separation is the largest gap, in whole seconds, between consecutive damage entries that
    /// still keeps them in one span.
    /// </summary>
    public CombatEvaluator(int separation) : base(separation) {}

    protected override bool Matches(GameEvent ge)
    {
        return ge.type == GameEvent.GameEventType.DAMAGE_DEALT || ge.type == GameEvent.GameEventType.DAMAGE_RECIEVED;
    }

    protected override void Judge(GameEvent ge)
    {
        if (ge.type == GameEvent.GameEventType.DAMAGE_DEALT)
        {
            ge.severity = GameEvent.GameEventSeverity.GOOD;
            ge.comment = "A hit on the enemy";
        }
        else
        {
            ge.severity = GameEvent.GameEventSeverity.BAD;
            ge.comment = "The enemy hit you";
        }
    }

    protected override void Describe(TimelineCombatEvent span, List<GameEvent> group)
    {
        int dealt = 0, took = 0;
        float dealtDamage = 0, tookDamage = 0;
        foreach (GameEvent ge in group)
        {
            if (ge.type == GameEvent.GameEventType.DAMAGE_DEALT)
            {
                dealt++;
                // The cast holds because Logger builds each DAMAGE_DEALT entry as a
                // DamageDealtEvent.
                dealtDamage += ((DamageDealtEvent)ge).amount;
            }
            else
            {
                took++;
                tookDamage += ((DamageRecievedEvent)ge).amount;
            }
        }
        span.description = "Combat";
        span.detail = "dealt " + dealt + ", took " + took;
        // A tie falls to the second text: 10 dealt against 10 taken is not greater.
        span.comment = dealtDamage > tookDamage ? "You dealt more damage than you took" : "You took as much damage as you dealt, or more";
    }
}
