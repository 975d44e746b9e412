// Stand-in for the Unity engine: a state-machine Animator with no animation data.
using System.Collections.Generic;

namespace UnityEngine;

public struct AnimatorStateInfo
{
    internal string name;
    /// <summary>Grows by deltaTime / length each frame; not clamped or looped.</summary>
    public float normalizedTime;

    public bool IsName(string name) => this.name == name;
}

/// <summary>
/// States, transitions and events are set up by the host (AddState, AddTransition, AddEvent);
/// the first state added is the default.
/// </summary>
public class Animator : Behaviour
{
    private class State
    {
        public string name;
        public float length = 1f;
        public string next;
        public List<(float at, string function)> events = new List<(float, string)>();
    }

    private class Transition
    {
        public string from;
        public string to;
        public string parameter;
        public bool value;
    }

    private Dictionary<string, State> states = new Dictionary<string, State>();
    private List<Transition> transitions = new List<Transition>();
    private Dictionary<string, bool> bools = new Dictionary<string, bool>();
    private Dictionary<string, float> floats = new Dictionary<string, float>();
    private State current;
    private float time;
    // Set on entering a state, so an event at that exact time still fires.
    private bool justEntered;

    /// <summary>Host API. When normalizedTime reaches 1 and next is set, next is entered at 0.</summary>
    public void AddState(string name, float length, string next = null)
    {
        State s = Lookup(name);
        s.length = length;
        s.next = next;
        if (current == null)
        {
            Enter(name, 0f);
        }
    }

    /// <summary>
    /// Host API: while in from (any state if null) and the bool parameter equals value,
    /// enter to at time 0.
    /// </summary>
    public void AddTransition(string from, string to, string parameter, bool value) =>
        transitions.Add(new Transition { from = from, to = to, parameter = parameter, value = value });

    /// <summary>Host API: when the state's normalizedTime crosses the mark, SendMessage(function).</summary>
    public void AddEvent(string state, float normalizedTime, string function) =>
        Lookup(state).events.Add((normalizedTime, function));

    private State Lookup(string name)
    {
        if (!states.TryGetValue(name, out State s))
        {
            s = new State { name = name };
            states[name] = s;
        }
        return s;
    }

    private void Enter(string name, float normalizedTime)
    {
        current = Lookup(name);
        time = normalizedTime;
        justEntered = true;
    }

    public void Play(string stateName) => Enter(stateName, 0f);

    public void Play(string stateName, int layer, float normalizedTime) => Enter(stateName, normalizedTime);

    public void SetBool(string name, bool value) => bools[name] = value;
    public bool GetBool(string name) => bools.TryGetValue(name, out bool v) && v;
    public void SetFloat(string name, float value) => floats[name] = value;
    public float GetFloat(string name) => floats.TryGetValue(name, out float v) ? v : 0f;

    public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) =>
        new AnimatorStateInfo { name = current?.name, normalizedTime = time };

    // Time, then events, then at most one change of state.
    internal void Advance(float dt)
    {
        if (current == null)
        {
            return;
        }
        State s = current;
        float t0 = time;
        time += dt / Mathf.Max(s.length, 1e-6f);
        bool fromStart = justEntered;
        justEntered = false;
        foreach ((float at, string function) in s.events.ToArray())
        {
            if ((at > t0 || (fromStart && at == t0)) && at <= time)
            {
                go.SendMessage(function);
            }
        }
        if (current != s || justEntered || destroyed)
        {
            return;
        }
        if (s.next != null && time >= 1f)
        {
            Enter(s.next, 0f);
            return;
        }
        foreach (Transition tr in transitions)
        {
            bool from = tr.from == null ? tr.to != s.name : tr.from == s.name;
            if (from && GetBool(tr.parameter) == tr.value)
            {
                Enter(tr.to, 0f);
                return;
            }
        }
    }

    internal override void OnCloned()
    {
        Dictionary<string, State> copy = new Dictionary<string, State>();
        foreach (State s in states.Values)
        {
            copy[s.name] = new State { name = s.name, length = s.length, next = s.next, events = new List<(float, string)>(s.events) };
        }
        states = copy;
        current = current == null ? null : states[current.name];
        transitions = new List<Transition>(transitions);
        bools = new Dictionary<string, bool>(bools);
        floats = new Dictionary<string, float>(floats);
    }
}
