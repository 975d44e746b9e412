using System.Collections.Generic;

/// <summary>
/// Walks the log in order, judges each event of its kind and groups the events that come at most
/// separation seconds after the previous one of that kind into one span.
/// </summary>
public abstract class SpanEvaluator<T> : IGameEvaluator<GameEvent> where T : TimelineEvent, new()
{
    public List<T> spans = new List<T>();
    private int separation;

    protected SpanEvaluator(int separation)
    {
        this.separation = separation;
    }

    public void Evaluate(List<GameEvent> log)
    {
        spans.Clear();
        List<GameEvent> group = new List<GameEvent>();
        foreach (GameEvent ge in log)
        {
            if (!Matches(ge))
                continue;
            Judge(ge);
            if (group.Count > 0 && Seconds(ge) - Seconds(group[group.Count - 1]) > separation)
                Close(group);
            group.Add(ge);
        }
        if (group.Count > 0)
            Close(group);
    }

    private void Close(List<GameEvent> group)
    {
        GameEvent last = group[group.Count - 1];
        T span = new T();
        span.minutes = last.ts.minutes;
        span.seconds = last.ts.seconds;
        span.timeLength = Seconds(last) - Seconds(group[0]);
        Describe(span, group);
        spans.Add(span);
        group.Clear();
    }

    private static int Seconds(GameEvent ge)
    {
        return ge.ts.minutes * 60 + ge.ts.seconds;
    }

    protected abstract bool Matches(GameEvent ge);

    // Sets the event's severity and comment.
    protected abstract void Judge(GameEvent ge);

    // Sets the span's description, detail and comment.
    protected abstract void Describe(T span, List<GameEvent> group);
}
