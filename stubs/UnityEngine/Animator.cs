// Stand-in for UnityEngine (not Unity): Animator. No curves: a controller is a list of named states of a length.
// Set-up (host side, on the component):
//   AddState(name, length, eventMethod = null, eventArg = null)  first state added is the default state;
//       when the state's time reaches its length, eventMethod is called (once per entry) on the GameObject's
//       scripts, private too, with eventArg when the method takes one argument.
//   AddTransition(from, to, param, value)  when integer parameter param equals value while in state from
//       (null = any state), the animator switches to state to at its start.
// The loop steps every active, enabled Animator each frame; Update(dt) steps it by hand. States do not loop.
// Disabling the Animator (or its object) resets it to the default state and clears the parameters, as Unity does.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        class State { public string name; public int hash; public float length; public string method; public object arg; }
        class Transition { public State from, to; public string param; public int value; }
        List<State> states = new();
        List<Transition> transitions = new();
        Dictionary<string, int> ints = new();
        State current;
        float time;
        bool fired;

        public void AddState(string name, float length, string eventMethod = null, object eventArg = null)
        {
            var s = new State { name = name, hash = StringToHash(name), length = length, method = eventMethod, arg = eventArg };
            states.Add(s);
            current ??= s;
        }
        public void AddTransition(string from, string to, string param, int value) =>
            transitions.Add(new Transition { from = from == null ? null : Find(StringToHash(from)), to = Find(StringToHash(to)), param = param, value = value });

        public static int StringToHash(string name)
        {
            unchecked
            {
                int h = (int)2166136261;
                foreach (char c in name) h = (h ^ c) * 16777619;
                return h == 0 ? 1 : h;
            }
        }
        State Find(int hash) => states.Find(s => s.hash == hash);

        public void Play(string stateName) => Play(StringToHash(stateName), -1, 0f);
        public void Play(int stateNameHash, int layer = -1, float normalizedTime = 0f)
        {
            var s = stateNameHash == 0 ? current : Find(stateNameHash);
            if (s == null) { Debug.LogWarning("Animator.Play: state could not be found"); return; }
            Enter(s, normalizedTime * s.length);
        }
        void Enter(State s, float t) { current = s; time = t; fired = false; }

        public void SetInteger(string name, int value) => ints[name] = value;
        int GetInteger(string name) => ints.TryGetValue(name, out var v) ? v : 0;

        public void Update(float deltaTime)
        {
            if (current == null) return;
            foreach (var tr in transitions)
                if ((tr.from == null || tr.from == current) && tr.to != null && tr.to != current && GetInteger(tr.param) == tr.value)
                {
                    Enter(tr.to, 0f);
                    break;
                }
            time += deltaTime;
            if (!fired && time >= current.length)
            {
                fired = true;
                if (current.method != null) EngineHost.SendMessage(gameObject, current.method, current.arg);
            }
        }

        void OnDisable()
        {
            ints.Clear();
            if (states.Count > 0) Enter(states[0], 0f);
        }

        internal override void OnCloned()
        {
            ints = new Dictionary<string, int>(ints);
            states = new List<State>(states);
            transitions = new List<Transition>(transitions);
        }
    }
}
