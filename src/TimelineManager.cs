/*
 * Builds a horizontal UI timeline of notches from a match's event log. Each of DisplayLog,
 * DisplayResource, DisplayShrine and DisplayCombat destroys the current notches and creates one
 * notch per shown log entry. Each notch is placed by its time between the log's first and last
 * timestamps. DisplayType instead draws TimelineEvent summaries as point notches or spanning
 * groups. DisplayDetailed then nests matching log entries inside those groups as hidden
 * subnotches, and ZoomChange shows or hides them with an alpha set by the zoom level. Every notch
 * gets the shared detail and comment Text fields for hover display.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using System;

public class TimelineManager : MonoBehaviour
{
    public GameObject notchPrefab;
    public GameObject groupPrefab;
    public Text detailText;
    public Text commentText;
    /// <summary>
    /// Notches of the current view. Each Display method destroys them and replaces the array, which
    /// keeps null slots when fewer entries are shown than the log holds.
    /// </summary>
    public GameObject[] notches;
    /// <summary>
    /// Subnotches made by DisplayDetailed, sized to the log and filled from the front. Only
    /// DisplayType destroys the old ones, and ZoomChange skips the null slots.
    /// </summary>
    public GameObject[] detailedNotches;
    /// <summary>
    /// Last zoom state applied by ZoomChange; 0 means the subnotches are hidden.
    /// </summary>
    public int oldState = 0;
    /// <summary>
    /// Indexed directly by a gathered event's resource value, so 0 names "stick" and 6 names
    /// "skull".
    /// </summary>
    readonly string[] resources = { "stick", "rope", "crystal", "mushroom", "flower", "statue", "skull" };
    /// <summary>
    /// Indexed by shrine_type minus one, so shrine type 1 names "crystal" and 5 names "mushroom".
    /// </summary>
    readonly string[] shrines = { "crystal", "statue", "flower", "skull", "mushroom" };

    public void DisplayLog(List<GameEvent> log)
    {
        // A null or empty log leaves the current notches as they are.
        if (log == null || log.Count <= 0) return;
        // The ends of the timeline come from the first and last entries in seconds, so the log
        // must be in time order; for example, 1:05 gives 65.
        int minTime = log[0].ts.seconds + log[0].ts.minutes * 60;
        int maxTime = log[log.Count - 1].ts.seconds + log[log.Count - 1].ts.minutes * 60;

        foreach (GameObject notch in notches)
            Destroy(notch);

        notches = new GameObject[log.Count];
        System.Random r = new System.Random();
        int i = 0;
        foreach (GameEvent ge in log)
        {
            GameObject notch = Instantiate(notchPrefab, transform);
            TimelineNotch notchScript = notch.GetComponent<TimelineNotch>();
            notchScript.detailed = "sample text " + r.Next(1, 51);

            notchScript.time = ge.ts.ToString();
            notchScript.description = GetNotchBasicDescription(ge);

            int currentTime = ge.ts.seconds + ge.ts.minutes * 60;
            // Fraction of the match elapsed, 0 at the first log entry and 1 at the last. If both
            // have the same time every entry sits at 0.
            float tscale = (1.0f * currentTime - minTime) / Mathf.Max(1, maxTime - minTime);
            // Maps tscale onto 0.067–0.933 of the parent's width, keeping margins at both ends:
            // tscale 0.5 gives 0.5 and tscale 1 gives 0.933. Equal min and max anchors make a
            // point anchor, and the zero anchoredPosition centres the notch on it.
            notch.GetComponent<RectTransform>().anchorMin = new Vector2(0.067f * (1 - tscale) + 0.933f * tscale, 0.5f);
            notch.GetComponent<RectTransform>().anchorMax = new Vector2(0.067f * (1 - tscale) + 0.933f * tscale, 0.5f);
            notch.GetComponent<RectTransform>().anchoredPosition = Vector3.zero;
            notch.GetComponent<TimelineNotch>().detailText = this.detailText;

            notches[i++] = notch;
            // Stops after placing the end-game entry, so later entries are not drawn and their
            // slots stay null.
            if (ge.type == GameEvent.GameEventType.END_GAME_EVENT) break;
        }
    }

    /// <summary>
    /// Same layout as DisplayLog, but only gathered-resource entries and the end-game entry get
    /// notches; every other entry is skipped and leaves no slot.
    /// </summary>
    public void DisplayResource(List<GameEvent> log)
    {
        if (log == null || log.Count <= 0) return;
        int minTime = log[0].ts.seconds + log[0].ts.minutes * 60;
        int maxTime = log[log.Count - 1].ts.seconds + log[log.Count - 1].ts.minutes * 60;

        foreach (GameObject notch in notches)
            Destroy(notch);

        notches = new GameObject[log.Count];
        int i = 0;
        foreach (GameEvent ge in log)
        {
            if (ge.type == GameEvent.GameEventType.END_GAME_EVENT)
            {
                GameObject notch = Instantiate(notchPrefab, transform);
                TimelineNotch notchScript = notch.GetComponent<TimelineNotch>();
                notchScript.description = "Game Over";
                // Time is shown as minutes plus two-digit seconds, so 3 min 7 s reads 3:07.
                notchScript.time = ge.ts.minutes + ":" + ge.ts.seconds.ToString("D2");
                notchScript.detailed = "The game has concluded";

                int currentTime = ge.ts.seconds + ge.ts.minutes * 60;
                float tscale = (1.0f * currentTime - minTime) / Mathf.Max(1, maxTime - minTime);
                notch.GetComponent<RectTransform>().anchorMin = new Vector2(0.067f * (1 - tscale) + 0.933f * tscale, 0.5f);
                notch.GetComponent<RectTransform>().anchorMax = new Vector2(0.067f * (1 - tscale) + 0.933f * tscale, 0.5f);
                notch.GetComponent<RectTransform>().anchoredPosition = Vector3.zero;
                notchScript.detailText = this.detailText;

                notches[i++] = notch;
                break;
            }
            else if (ge.type == GameEvent.GameEventType.RESOURCE_GATHERED)
            {
                GameObject notch = Instantiate(notchPrefab, transform);
                TimelineNotch notchScript = notch.GetComponent<TimelineNotch>();
                // Each gathered event counts as a single item of the named resource.
                notchScript.description = "1 " + resources[((ResourceGatheredEvent)ge).resource] + " gathered";
                notchScript.time = ge.ts.minutes + ":" + ge.ts.seconds.ToString("D2");
                notchScript.detailed = "";

                int currentTime = ge.ts.seconds + ge.ts.minutes * 60;
                float tscale = (1.0f * currentTime - minTime) / Mathf.Max(1, maxTime - minTime);
                notch.GetComponent<RectTransform>().anchorMin = new Vector2(0.067f * (1 - tscale) + 0.933f * tscale, 0.5f);
                notch.GetComponent<RectTransform>().anchorMax = new Vector2(0.067f * (1 - tscale) + 0.933f * tscale, 0.5f);
                notch.GetComponent<RectTransform>().anchoredPosition = Vector3.zero;
                notchScript.detailText = this.detailText;

                notches[i++] = notch;
            }
        }
    }

    /// <summary>
    /// Shows only shrine built and shrine destroyed entries, plus the end-game marker.
    /// </summary>
    public void DisplayShrine(List<GameEvent> log)
    {
        if (log == null || log.Count <= 0) return;
        int minTime = log[0].ts.seconds + log[0].ts.minutes * 60;
        int maxTime = log[log.Count - 1].ts.seconds + log[log.Count - 1].ts.minutes * 60;

        foreach (GameObject notch in notches)
            Destroy(notch);

        notches = new GameObject[log.Count];
        int i = 0;
        foreach (GameEvent ge in log)
        {
            if (ge.type == GameEvent.GameEventType.END_GAME_EVENT)
            {
                GameObject notch = Instantiate(notchPrefab, transform);
                TimelineNotch notchScript = notch.GetComponent<TimelineNotch>();
                notchScript.description = "Game Over";
                notchScript.time = ge.ts.minutes + ":" + ge.ts.seconds.ToString("D2");
                notchScript.detailed = "The game has concluded";

                int currentTime = ge.ts.seconds + ge.ts.minutes * 60;
                float tscale = (1.0f * currentTime - minTime) / Mathf.Max(1, maxTime - minTime);
                notch.GetComponent<RectTransform>().anchorMin = new Vector2(0.067f * (1 - tscale) + 0.933f * tscale, 0.5f);
                notch.GetComponent<RectTransform>().anchorMax = new Vector2(0.067f * (1 - tscale) + 0.933f * tscale, 0.5f);
                notch.GetComponent<RectTransform>().anchoredPosition = Vector3.zero;
                notchScript.detailText = this.detailText;

                notches[i++] = notch;
                break;
            }
            else if(ge.type == GameEvent.GameEventType.SHRINE_BUILT)
            {
                GameObject notch = Instantiate(notchPrefab, transform);
                TimelineNotch notchScript = notch.GetComponent<TimelineNotch>();
                // players true means the player's own shrine, so a built event reads "you" and a
                // destroyed event reads that "you" lost it.
                notchScript.description = ((ShrineBuiltEvent)ge).players ? "you" : "enemy";
                notchScript.description += " built a " + shrines[((ShrineBuiltEvent)ge).shrine_type - 1] + " shrine";
                notchScript.time = ge.ts.minutes + ":" + ge.ts.seconds.ToString("D2");
                notchScript.detailed = "";

                int currentTime = ge.ts.seconds + ge.ts.minutes * 60;
                float tscale = (1.0f * currentTime - minTime) / Mathf.Max(1, maxTime - minTime);
                notch.GetComponent<RectTransform>().anchorMin = new Vector2(0.067f * (1 - tscale) + 0.933f * tscale, 0.5f);
                notch.GetComponent<RectTransform>().anchorMax = new Vector2(0.067f * (1 - tscale) + 0.933f * tscale, 0.5f);
                notch.GetComponent<RectTransform>().anchoredPosition = Vector3.zero;
                notchScript.detailText = this.detailText;

                notches[i++] = notch;
            }
            else if (ge.type == GameEvent.GameEventType.SHRINE_DESTROYED)
            {
                GameObject notch = Instantiate(notchPrefab, transform);
                TimelineNotch notchScript = notch.GetComponent<TimelineNotch>();
                notchScript.description = ((ShrineDestroyedEvent)ge).players ? "you" : "enemy";
                notchScript.description += " lost a " + shrines[((ShrineDestroyedEvent)ge).shrine_type - 1] + " shrine";
                notchScript.time = ge.ts.minutes + ":" + ge.ts.seconds.ToString("D2");
                notchScript.detailed = "";

                int currentTime = ge.ts.seconds + ge.ts.minutes * 60;
                float tscale = (1.0f * currentTime - minTime) / Mathf.Max(1, maxTime - minTime);
                notch.GetComponent<RectTransform>().anchorMin = new Vector2(0.067f * (1 - tscale) + 0.933f * tscale, 0.5f);
                notch.GetComponent<RectTransform>().anchorMax = new Vector2(0.067f * (1 - tscale) + 0.933f * tscale, 0.5f);
                notch.GetComponent<RectTransform>().anchoredPosition = Vector3.zero;
                notchScript.detailText = this.detailText;

                notches[i++] = notch;
            }
        }
    }
    
    /// <summary>
    /// Shows damage dealt and damage received entries, plus the end-game marker.
    /// </summary>
    public void DisplayCombat(List<GameEvent> log)
    {
        if (log == null || log.Count <= 0) return;
        int minTime = log[0].ts.seconds + log[0].ts.minutes * 60;
        int maxTime = log[log.Count - 1].ts.seconds + log[log.Count - 1].ts.minutes * 60;

        foreach (GameObject notch in notches)
            Destroy(notch);

        notches = new GameObject[log.Count];
        int i = 0;
        foreach (GameEvent ge in log)
        {
            if (ge.type == GameEvent.GameEventType.END_GAME_EVENT)
            {
                GameObject notch = Instantiate(notchPrefab, transform);
                TimelineNotch notchScript = notch.GetComponent<TimelineNotch>();
                notchScript.description = "Game Over";
                notchScript.time = ge.ts.minutes + ":" + ge.ts.seconds.ToString("D2");
                notchScript.detailed = "The game has concluded";

                int currentTime = ge.ts.seconds + ge.ts.minutes * 60;
                float tscale = (1.0f * currentTime - minTime) / Mathf.Max(1, maxTime - minTime);
                notch.GetComponent<RectTransform>().anchorMin = new Vector2(0.067f * (1 - tscale) + 0.933f * tscale, 0.5f);
                notch.GetComponent<RectTransform>().anchorMax = new Vector2(0.067f * (1 - tscale) + 0.933f * tscale, 0.5f);
                notch.GetComponent<RectTransform>().anchoredPosition = Vector3.zero;
                notchScript.detailText = this.detailText;

                notches[i++] = notch;
                break;
            }
            else if (ge.type == GameEvent.GameEventType.DAMAGE_DEALT)
            {
                GameObject notch = Instantiate(notchPrefab, transform);
                TimelineNotch notchScript = notch.GetComponent<TimelineNotch>();
                // The int cast drops any fractional amount; GetNotchBasicDescription prints the
                // amount without that cast.
                notchScript.description = "you dealt " + (int)((DamageDealtEvent)ge).amount + " damage";
                notchScript.time = ge.ts.minutes + ":" + ge.ts.seconds.ToString("D2");
                notchScript.detailed = "";

                int currentTime = ge.ts.seconds + ge.ts.minutes * 60;
                float tscale = (1.0f * currentTime - minTime) / Mathf.Max(1, maxTime - minTime);
                notch.GetComponent<RectTransform>().anchorMin = new Vector2(0.067f * (1 - tscale) + 0.933f * tscale, 0.5f);
                notch.GetComponent<RectTransform>().anchorMax = new Vector2(0.067f * (1 - tscale) + 0.933f * tscale, 0.5f);
                notch.GetComponent<RectTransform>().anchoredPosition = Vector3.zero;
                notchScript.detailText = this.detailText;

                notches[i++] = notch;
            }
            else if (ge.type == GameEvent.GameEventType.DAMAGE_RECIEVED)
            {
                GameObject notch = Instantiate(notchPrefab, transform);
                TimelineNotch notchScript = notch.GetComponent<TimelineNotch>();
                notchScript.description = "you recieved " + (int)((DamageRecievedEvent)ge).amount + " damage";
                notchScript.time = ge.ts.minutes + ":" + ge.ts.seconds.ToString("D2");
                notchScript.detailed = "";

                int currentTime = ge.ts.seconds + ge.ts.minutes * 60;
                float tscale = (1.0f * currentTime - minTime) / Mathf.Max(1, maxTime - minTime);
                notch.GetComponent<RectTransform>().anchorMin = new Vector2(0.067f * (1 - tscale) + 0.933f * tscale, 0.5f);
                notch.GetComponent<RectTransform>().anchorMax = new Vector2(0.067f * (1 - tscale) + 0.933f * tscale, 0.5f);
                notch.GetComponent<RectTransform>().anchoredPosition = Vector3.zero;
                notchScript.detailText = this.detailText;

                notches[i++] = notch;
            }
        }
    }

    /// <summary>
    /// Draws one notch per TimelineEvent summary, scaled against the whole log's time span, then
    /// nests the matching raw log entries inside the ranged ones. Both lists must be non-empty, or
    /// nothing changes.
    /// </summary>
    public void DisplayType<T>(List<T> events, List<GameEvent> log) where T : TimelineEvent
    {
        if (events == null || events.Count <= 0 || log == null || log.Count <= 0) return;
        int minTime = log[0].ts.seconds + log[0].ts.minutes*60;
        int maxTime = log[log.Count - 1].ts.seconds + log[log.Count - 1].ts.minutes * 60;
        
        foreach (GameObject notch in notches)
            Destroy(notch);
        foreach (GameObject subnotch in detailedNotches)
            Destroy(subnotch);

        notches = new GameObject[events.Count];
        int i = 0;
        foreach (T te in events)
        {
            int startMinutes = te.minutes;
            // A summary's minutes and seconds mark its end, and its start is timeLength seconds
            // earlier, borrowing minutes as needed. For end 2:10 with length 25, the seconds
            // become -15, then 45 at minute 1, which is 1:45.
            int startSeconds = te.seconds - te.timeLength;
            while (startSeconds < 0) {
                startSeconds += 60;
                startMinutes -= 1;
            }

            int endTime = te.seconds + te.minutes * 60;
            int startTime = startSeconds + 60 * startMinutes;

            float tscaleEndTime = (1.0f * endTime - minTime) / Mathf.Max(1, maxTime - minTime);
            float tscaleStartTime = (1.0f * startTime - minTime) / Mathf.Max(1, maxTime - minTime);

            GameObject notch;
            // Zero length gives a point notch at the end time, placed on the full 0–1 width rather
            // than the margins the other Display methods use.
            if (te.timeLength == 0)
            {
                notch = Instantiate(notchPrefab, transform);

                notch.GetComponent<TimelineNotch>().time = te.minutes + ":" + te.seconds.ToString("D2");
                notch.GetComponent<RectTransform>().anchorMin = new Vector2((0.0f) * (1 - tscaleEndTime) + 1 * tscaleEndTime, 0.5f);
                notch.GetComponent<RectTransform>().anchorMax = new Vector2((0.0f) * (1 - tscaleEndTime) + 1 * tscaleEndTime, 0.5f);
                notch.GetComponent<RectTransform>().anchoredPosition = Vector3.zero;

            }
            else
            {
                // A longer summary uses the group prefab stretched from its start anchor to its
                // end anchor and over the full height. Zero offsets make it fill exactly that
                // anchor rectangle.
                notch = Instantiate(groupPrefab, transform);
                notch.GetComponent<TimelineNotch>().time = startMinutes + ":" + startSeconds.ToString("D2") + " - " + te.minutes + ":" + te.seconds.ToString("D2");
                notch.GetComponent<RectTransform>().anchorMin = new Vector2((0.0f) *(1 -tscaleStartTime) + 1 * tscaleStartTime, 0f);
                notch.GetComponent<RectTransform>().anchorMax = new Vector2((0.0f) * (1-tscaleEndTime) + 1 * tscaleEndTime, 1f);
                notch.GetComponent<RectTransform>().offsetMax = new Vector2(0, 0);
                notch.GetComponent<RectTransform>().offsetMin = new Vector2(0, 0);
            }
            

            TimelineNotch notchScript = notch.GetComponent<TimelineNotch>();
            notchScript.description = te.description;
            notchScript.detailed = te.detail;
            notchScript.comment = te.comment;
            notchScript.detailText = this.detailText;
            notchScript.commentText = this.commentText;
            
            notches[i++] = notch;
                
        }
        // Sized to the whole log because any entry could become a subnotch.
        detailedNotches = new GameObject[log.Count];
        DisplayDetailed(events, log);
        // The new subnotches take the zoom already chosen.
        int state = oldState;
        // Setting oldState to 0 stops ZoomChange's early return, so a non-zero zoom is applied to
        // the new subnotches. With zoom 0 they stay hidden, as DisplayDetailed left them.
        oldState = 0;
        ZoomChange(state);
    }

    /// <summary>
    /// Walks the log once with a cursor into the summaries and attaches each matching entry to the
    /// summary whose time window holds it.
    /// </summary>
    private void DisplayDetailed<T>(List<T> events, List<GameEvent> log) where T : TimelineEvent
    {
        int currGroup = 0;
        int currDetailedNotch = 0;
        foreach (GameEvent ge in log) // currently sorted by time
        {
            // Stops at the end-game entry or once every summary has been passed.
            if(currGroup >= events.Count || ge.type == GameEvent.GameEventType.END_GAME_EVENT)
            {
                break;
            }
            // An entry of another kind than the current summary is skipped without moving the
            // cursor.
            if (!EventsMatch(events[currGroup], ge)) continue;
            
            // Moves the cursor until the entry's time lies in the window [end − timeLength, end].
            // This relies on both lists being in time order and on each matching entry falling in
            // the current or a later window.
            while(60*ge.ts.minutes+ge.ts.seconds < 60*events[currGroup].minutes+ events[currGroup].seconds - events[currGroup].timeLength
                || 60*ge.ts.minutes+ge.ts.seconds > 60*events[currGroup].minutes + events[currGroup].seconds )
            {
                currGroup += 1;
            }

            // For a point summary, the entry replaces the notch's description and comment. Several
            // entries at that same second overwrite each other, so the last one is kept. The
            // colour by severity (green good, yellow neutral, red bad) is set only when the entry
            // has a comment.
            if (events[currGroup].timeLength == 0)
            {
                //this single event modifies the notch
                notches[currGroup].GetComponent<TimelineNotch>().comment = ge.comment;
                notches[currGroup].GetComponent<TimelineNotch>().description = GetNotchBasicDescription(ge);
                if (ge.comment != null && ge.comment.Length > 0)
                {
                    if (ge.severity == GameEvent.GameEventSeverity.GOOD) notches[currGroup].GetComponent<Image>().color = new Color(0, 1, 0);
                    if (ge.severity == GameEvent.GameEventSeverity.NEUTRAL) notches[currGroup].GetComponent<Image>().color = new Color(1, 1, 0);
                    if (ge.severity == GameEvent.GameEventSeverity.BAD) notches[currGroup].GetComponent<Image>().color = new Color(1, 0, 0);
                }
            }
            else
            {
                int minOfNotchParent = events[currGroup].minutes;
                // The seconds may be negative here; for example, 10 − 25 = −15. They are only used
                // in the total below, where 120 − 15 = 105 is still right.
                int secOfNotchParent = events[currGroup].seconds - events[currGroup].timeLength;

                //this makes this time notch a subnotch of said event
                GameObject subnotch = Instantiate(notchPrefab, transform);
                // Parenting under the group notch makes the subnotch's anchors relative to the
                // group's span and lets TimelineNotch find the group as its parent.
                subnotch.transform.SetParent(notches[currGroup].transform);
                TimelineNotch subnotchScript = subnotch.GetComponent<TimelineNotch>();
                subnotchScript.detailed = events[currGroup].detail;
                subnotchScript.time = ge.ts.ToString();
                subnotchScript.description = GetNotchBasicDescription(ge);
                subnotchScript.comment = ge.comment;

                int currentTime = 60*ge.ts.minutes + ge.ts.seconds;
                int startTime = 60* minOfNotchParent+ secOfNotchParent;
                int endTime = 60 * events[currGroup].minutes + events[currGroup].seconds;
                // Position within the group: a group from 1:45 to 2:10 spans 105–130 s, and an
                // entry at 2:00 gives 15/25 = 0.6, which maps to 0.013 + 0.974 × 0.6 ≈ 0.597.
                // timeLength is non-zero in this branch, so the divisor is positive.
                float tscale = (1.0f * currentTime - startTime) / (endTime - startTime);
                subnotch.GetComponent<RectTransform>().anchorMin = new Vector2(0.013f * (1 - tscale) + 0.987f * tscale, 0.5f);
                subnotch.GetComponent<RectTransform>().anchorMax = new Vector2(0.013f * (1 - tscale) + 0.987f * tscale, 0.5f);
                subnotch.GetComponent<RectTransform>().anchoredPosition = Vector3.zero;

                subnotch.GetComponent<TimelineNotch>().detailText = this.detailText;
                subnotch.GetComponent<TimelineNotch>().commentText = this.commentText;
                detailedNotches[currDetailedNotch++] = subnotch;

                if (ge.comment != null && ge.comment.Length > 0)
                {
                    if (ge.severity == GameEvent.GameEventSeverity.GOOD) subnotch.GetComponent<Image>().color = new Color(0, 1, 0);
                    if (ge.severity == GameEvent.GameEventSeverity.NEUTRAL) subnotch.GetComponent<Image>().color = new Color(1, 1, 0);
                    if (ge.severity == GameEvent.GameEventSeverity.BAD) subnotch.GetComponent<Image>().color = new Color(1, 0, 0);
                    Image parentImage = null;
                    // Takes the first Image whose GameObject is named "Image" in the group's
                    // hierarchy; that image receives the group tint.
                    foreach (Image image in notches[currGroup].GetComponentsInChildren<Image>())
                    {
                        if (image.gameObject.name == "Image")
                        {
                            parentImage = image;
                            break;
                        }
                    }

                    // A bad entry turns the group light red. A neutral entry turns it light yellow
                    // only while blue is still 1, so it never replaces an earlier red or yellow
                    // tint. A good entry leaves it unchanged.
                    if (ge.severity ==  GameEvent.GameEventSeverity.BAD)
                        parentImage.color = new Color(1, 0.5f, 0.5f);
                    if (ge.severity == GameEvent.GameEventSeverity.NEUTRAL)
                    {
                        if(parentImage.color.b == 1)
                            parentImage.color = new Color(1, 1, 0.5f);
                    }
                }

                // Subnotches start hidden until ZoomChange shows them.
                subnotch.SetActive(false);
            }
        }
    }

    // checks if little timeline-esque events match what the game actually counts
    private bool EventsMatch<T,U>(T timelineEvent, U gameEvent) where T : TimelineEvent where U:GameEvent
    {
        // Compares exact runtime types, so subclasses of these event types do not match. A summary
        // of any other type matches nothing and gets no subnotches.
        if(timelineEvent.GetType() == typeof(TimelineCombatEvent))
        {
            return gameEvent.GetType() == typeof(DamageDealtEvent) || gameEvent.GetType() == typeof(DamageRecievedEvent);
        }
        else if(timelineEvent.GetType() == typeof(TimelineShrineChangeEvent))
        {
            return gameEvent.GetType() == typeof(ShrineBuiltEvent) || gameEvent.GetType() == typeof(ShrineDestroyedEvent);
        }
        else if(timelineEvent.GetType() == typeof(TimelineResourceEvent))
        {
            return gameEvent.GetType() == typeof(ResourceGatheredEvent);
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Calling again with the current state does nothing.
    /// </summary>
    public void ZoomChange(int state)
    {
        if (oldState == state) return;

        if (state > 0)
        {
            foreach (GameObject subnotch in detailedNotches)
            {
                if (subnotch == null) continue;
                subnotch.SetActive(true);
                
                // Keeps the severity colour and sets only the alpha by zoom: state 1 gives 0.3, 2
                // gives 0.6, and 3 or more gives 1.0.
                subnotch.GetComponent<Image>().color = new Color(subnotch.GetComponent<Image>().color.r, subnotch.GetComponent<Image>().color.g, subnotch.GetComponent<Image>().color.b,state > 2? 1.0f : state > 1? 0.6f : 0.3f);
            }
        }
        else
        {
            // A zero or negative state hides every subnotch.
            foreach (GameObject subnotch in detailedNotches)
            {
                if (subnotch == null) continue;
                subnotch.SetActive(false);
            }
        }
        // Stored only after the change is made, so the early-return check compares against what is
        // actually shown.
        oldState = state;
    }

    /// <summary>
    /// Builds the one-line text for a log entry from its type, using the same lookup tables as the
    /// filtered views; any other type gets a fixed fallback text.
    /// </summary>
    private string GetNotchBasicDescription(GameEvent ge)
    {
        if(ge.type == GameEvent.GameEventType.DAMAGE_DEALT)
        {
            DamageDealtEvent dm = (DamageDealtEvent)ge;
            return "You dealt " + dm.amount + " damage";
        }
        else if(ge.type == GameEvent.GameEventType.DAMAGE_RECIEVED)
        {
            DamageRecievedEvent ar = (DamageRecievedEvent)ge;
            return "You recieved " + ar.amount + " damage";
        }
        else if(ge.type == GameEvent.GameEventType.END_GAME_EVENT)
        {
            return "The game concluded";
        }
        else if(ge.type == GameEvent.GameEventType.RESOURCE_GATHERED)
        {
            ResourceGatheredEvent rg = (ResourceGatheredEvent)ge;
            return "You collected a " + resources[rg.resource];
        }
        else if(ge.type == GameEvent.GameEventType.SHRINE_BUILT)
        {
            ShrineBuiltEvent sB = (ShrineBuiltEvent)ge;
            if (sB.players)
                return "You built a " + shrines[sB.shrine_type - 1] + " shrine";
            else
                return "The enemy built a " + shrines[sB.shrine_type - 1] + " shrine"; 
        }
        else if (ge.type == GameEvent.GameEventType.SHRINE_DESTROYED)
        {
            ShrineDestroyedEvent sD = (ShrineDestroyedEvent)ge;
            // players true on a destroyed shrine means the player's shrine, so the text credits
            // the enemy.
            if (sD.players)
                return "The enemy destroyed a " + shrines[sD.shrine_type - 1] + " shrine";
            else
                return "You destroyed a " + shrines[sD.shrine_type - 1] + " shrine";
        }
        return "unrecognized event";
    }
}
