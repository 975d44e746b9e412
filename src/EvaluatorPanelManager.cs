using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// After the match: evaluates the log, then switches the timeline between the whole log, one kind
/// of event and that kind's evaluated spans.
/// </summary>
public class EvaluatorPanelManager : MonoBehaviour
{
    public TimelineManager timeline;
    public GeneralData GData;
    public Image snapshot;

    private List<GameEvent> log;
    private CombatEvaluator combat;
    private ShrineEvaluator shrines;
    private ResourceEvaluator resources;

    public void ProcessLog(List<GameEvent> log, List<Sprite> shots)
    {
        this.log = log;
        combat = new CombatEvaluator(GData.combatEventMinimumSeparationSeconds);
        shrines = new ShrineEvaluator(GData.shrineEventMinimumSeparationSeconds);
        resources = new ResourceEvaluator(GData.resourceEventMinimumSeparationSeconds);
        combat.Evaluate(log);
        shrines.Evaluate(log);
        resources.Evaluate(log);

        timeline.DisplayLog(log);
        if (shots.Count > 0)
            snapshot.sprite = shots[shots.Count - 1];
    }

    // Button: every event of one kind; type is a TimelineEventType.
    public void DisplayEvents(int type)
    {
        switch ((TimelineEventType)type)
        {
            case TimelineEventType.RESOURCE:
                timeline.DisplayResource(log);
                break;
            case TimelineEventType.SHRINE_CHANGE:
                timeline.DisplayShrine(log);
                break;
            case TimelineEventType.COMBAT:
                timeline.DisplayCombat(log);
                break;
            default:
                timeline.DisplayLog(log);
                break;
        }
    }

    // Button: the evaluated spans of one kind; type is a TimelineEventType.
    public void DisplayEvaluated(int type)
    {
        switch ((TimelineEventType)type)
        {
            case TimelineEventType.RESOURCE:
                timeline.DisplayType(resources.spans, log);
                break;
            case TimelineEventType.SHRINE_CHANGE:
                timeline.DisplayType(shrines.spans, log);
                break;
            case TimelineEventType.COMBAT:
                timeline.DisplayType(combat.spans, log);
                break;
            default:
                timeline.DisplayLog(log);
                break;
        }
    }
}
