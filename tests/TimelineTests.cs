/*
 * Checks the evaluation timeline drawn from a fixed list of ten events instead of the match's own
 * log. The constructor ends the game, swaps in that list, and then opens the log display; each
 * test reads the TimelineManager's notches. DisplayEvaluated 0, 1 and 2 show resources, shrines
 * and combat grouped by separation, and 3 shows every event. DisplayEvents shows each kind
 * ungrouped, with the Game Over event added.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Severity = GameEvent.GameEventSeverity;

public class TimelineTests : GameTest
{
    /// <summary>
    /// These are the events the timeline draws, kept so that tests can read the severity and
    /// comment given to each.
    /// </summary>
    readonly List<GameEvent> log;
    readonly TimelineManager timeline;

    // Separations: resources 5 s, combat 3 s, shrines 10 s; each kind has a pair exactly that far
    // apart, then one more a second too far.
    public TimelineTests()
    {
        NewGame();
        log = new List<GameEvent>
        {
            new ResourceGatheredEvent(new TimeStamp(5), ResourceGatheredEvent.ResourceType.STICK),
            new ResourceGatheredEvent(new TimeStamp(10), ResourceGatheredEvent.ResourceType.ROPE),
            new ResourceGatheredEvent(new TimeStamp(16), ResourceGatheredEvent.ResourceType.CRYSTAL),
            new DamageDealtEvent(new TimeStamp(60), 10),
            new DamageRecievedEvent(new TimeStamp(63), 5),
            new DamageDealtEvent(new TimeStamp(67), 10),
            new ShrineBuiltEvent(new TimeStamp(120), true, 1),
            new ShrineDestroyedEvent(new TimeStamp(130), false, 2),
            new ShrineBuiltEvent(new TimeStamp(141), false, 3),
            new GameEvent(GameEvent.GameEventType.END_GAME_EVENT, new TimeStamp(180)),
        };
        // The log is swapped only after GameOverMenu, which logs its own end event, so the
        // timeline sees exactly this list with its end at 180 s.
        Do("click QuitGame.GameOverMenu");
        Find<Logger>().events = log;
        Do("click QuitGame.DisplayLog", "wait 0.04");
        timeline = Find<TimelineManager>();
    }

    List<TimelineNotch> Notches()
    {
        // Entries of notches can be null, so they are dropped before each TimelineNotch is read.
        return timeline.notches.Where(n => n != null).Select(n => n.GetComponent<TimelineNotch>()).ToList();
    }

    [Fact]
    public void EventsAreJudgedAndGroupedAtTheSeparation()
    {
        // Only the damage taken is judged bad and only the enemy's build neutral; the end event is
        // left out of the check.
        Assert.Equal(new[] { Severity.GOOD, Severity.GOOD, Severity.GOOD, Severity.GOOD, Severity.BAD, Severity.GOOD,
            Severity.GOOD, Severity.GOOD, Severity.NEUTRAL }, log.Take(9).Select(e => e.severity));
        Assert.All(log.Take(9), e => Assert.False(string.IsNullOrEmpty(e.comment)));

        Do("click EvaluatorPanelManager.DisplayEvaluated 0", "wait 0.04");
        // Worked: 5 s and 10 s are exactly 5 s apart and form a group; 16 s is 6 s after 10 s and
        // stands alone.
        Assert.Equal(new[] { "0:05 - 0:10", "0:16" }, Notches().Select(n => n.time));
        Assert.Equal("gathered 2", Notches()[0].detailed);

        Do("click EvaluatorPanelManager.DisplayEvaluated 1", "wait 0.04");
        // Shrine events at 120 s and 130 s group at 10 s apart, while 141 s is 11 s on; 120 s
        // prints as 2:00.
        Assert.Equal(new[] { "2:00 - 2:10", "2:21" }, Notches().Select(n => n.time));
        Assert.Equal("built 1, destroyed 1", Notches()[0].detailed);
        Assert.Equal("The shrines went your way", Notches()[0].comment);

        Do("click EvaluatorPanelManager.DisplayEvaluated 2", "wait 0.04");
        List<TimelineNotch> fights = Notches();
        // Combat at 60 s and 63 s groups at 3 s apart; 67 s is 4 s after 63 s.
        Assert.Equal(new[] { "1:00 - 1:03", "1:07" }, fights.Select(n => n.time));
        Assert.Equal("dealt 1, took 1", fights[0].detailed);
        Assert.Equal("You dealt more damage than you took", fights[0].comment);
        // Colours: a single good hit green; a group holding a hit taken pink, its subnotches by
        // severity.
        Assert.Equal(new Color(0, 1, 0), fights[1].GetComponent<Image>().color);
        // The group's colour sits on a child Image named Image, not on the notch itself.
        Image group = fights[0].GetComponentsInChildren<Image>().First(i => i.gameObject.name == "Image");
        Assert.Equal(new Color(1, 0.5f, 0.5f), group.color);
        GameObject[] subnotches = timeline.detailedNotches.Where(n => n != null).ToArray();
        Assert.Equal(2, subnotches.Length);
        // Subnotches are drawn for the group's two events but stay hidden until the view is zoomed
        // in.
        Assert.All(subnotches, n => Assert.False(n.activeSelf));

        Do("click TimelineManager.ZoomChange 2", "wait 0.04");
        Assert.All(subnotches, n => Assert.True(n.activeSelf));
        // The second subnotch, the hit taken, is translucent red.
        Assert.Equal(new Color(1, 0, 0, 0.6f), subnotches[1].GetComponent<Image>().color);
        // Another view drawn while zoomed in shows its subnotches at once.
        Do("click EvaluatorPanelManager.DisplayEvaluated 0", "wait 0.04");
        subnotches = timeline.detailedNotches.Where(n => n != null).ToArray();
        Assert.Equal(2, subnotches.Length);
        Assert.All(subnotches, n => Assert.True(n.activeSelf));
    }

    [Fact]
    public void ButtonsShowEachKindAndPointingShowsANotch()
    {
        Assert.Equal(10, Notches().Count);

        Do("click EvaluatorPanelManager.DisplayEvents 0", "wait 0.04");
        Assert.Equal(new[] { "1 stick gathered", "1 rope gathered", "1 crystal gathered", "Game Over" }, Notches().Select(n => n.description));
        Do("click EvaluatorPanelManager.DisplayEvents 1", "wait 0.04");
        Assert.Equal(new[] { "you built a crystal shrine", "enemy lost a statue shrine", "enemy built a flower shrine", "Game Over" },
            Notches().Select(n => n.description));
        Do("click EvaluatorPanelManager.DisplayEvents 2", "wait 0.04");
        Assert.Equal(new[] { "you dealt 10 damage", "you recieved 5 damage", "you dealt 10 damage", "Game Over" }, Notches().Select(n => n.description));
        // No notch of an earlier view is left behind, the Game Over one included.
        Assert.Equal(4, UnityEngine.Object.FindObjectsOfType<TimelineNotch>().Length);

        Do("click EvaluatorPanelManager.DisplayEvaluated 3", "wait 0.04");
        Assert.Equal(10, Notches().Count);
        // Pointing at the second notch shows its time and description and puts its details in the
        // shared detail text; unpointing hides the time again.
        Do("point Notch#2");
        TimelineNotch pointed = Notches()[1];
        Assert.True(pointed.timeText.gameObject.activeSelf);
        Assert.Equal("0:10", pointed.timeText.text);
        Assert.Equal("You collected a rope", pointed.descriptionText.text);
        Assert.Equal(pointed.detailed, timeline.detailText.text);
        Do("unpoint");
        Assert.False(pointed.timeText.gameObject.activeSelf);
    }
}
