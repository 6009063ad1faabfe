// Stand-in of the Unity engine for this project: Animator, AnimatorStateInfo and the animator controller as data. Not the engine.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Runs the states of its controller's layers: each frame (in LateUpdate, after the scripts'
    /// Update and coroutines, as the engine animates between them) the state time advances by the
    /// scaled delta time, and per layer one transition may be taken: any-state ones
    /// first, then those of the current state, in the order they were added. A trigger transition
    /// needs its trigger set and consumes it; an exit-time one fires once the state has played
    /// its length. Without a controller Play sets the state and triggers change nothing.
    /// </summary>
    public class Animator : Behaviour
    {
        RuntimeAnimatorController controller;

        // runtime state: a copy starts afresh, as in the engine
        [NonSerialized] List<Run> runs = new List<Run>();
        [NonSerialized] HashSet<int> triggers = new HashSet<int>();

        class Run
        {
            public string state;
            public float time;
        }

        public RuntimeAnimatorController runtimeAnimatorController
        {
            get { return controller; }
            set
            {
                controller = value;
                runs.Clear();
                triggers.Clear();
            }
        }

        /// <summary>A stable hash of the name (FNV-1a): the same name always gives the same number.</summary>
        public static int StringToHash(string name)
        {
            uint h = 2166136261;
            foreach (char c in name) h = (h ^ c) * 16777619;
            return (int)h;
        }

        AnimatorControllerLayer ControllerLayer(int layer)
        {
            return controller != null && layer < controller.layers.Count ? controller.layers[layer] : null;
        }

        string LayerName(int layer)
        {
            AnimatorControllerLayer l = ControllerLayer(layer);
            return l != null ? l.name : layer == 0 ? "Base" : "Layer" + layer;
        }

        /// <summary>The layer's run; layers of a controller start in their default state.</summary>
        Run RunOf(int layer)
        {
            while (runs.Count <= layer)
            {
                AnimatorControllerLayer l = ControllerLayer(runs.Count);
                runs.Add(new Run { state = l != null && l.states.Count > 0 ? l.states[0].name : null });
            }
            return runs[layer];
        }

        float Length(int layer, string state)
        {
            AnimatorControllerLayer.StateData s = ControllerLayer(layer)?.Find(state);
            return s != null ? s.length : 1f;
        }

        /// <summary>
        /// Enters the state; layer -1 is the first layer that has it. The default normalizedTime
        /// keeps a state that is already playing; otherwise it starts at normalizedTime.
        /// </summary>
        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            if (layer < 0)
            {
                layer = 0;
                if (controller != null)
                    for (int i = 0; i < controller.layers.Count; i++)
                        if (controller.layers[i].Find(stateName) != null) { layer = i; break; }
            }
            if (controller != null && ControllerLayer(layer)?.Find(stateName) == null)
            {
                Debug.LogWarning("Animator.Play: state '" + stateName + "' not found on layer " + layer + " of '" + name + "'");
                return;
            }
            Run run = RunOf(layer);
            if (float.IsNegativeInfinity(normalizedTime))
            {
                if (run.state == stateName) return;
                normalizedTime = 0f;
            }
            run.state = stateName;
            run.time = normalizedTime * Length(layer, stateName);
        }

        public void SetTrigger(int id) { if (controller != null) triggers.Add(id); }
        public void SetTrigger(string name) { SetTrigger(StringToHash(name)); }
        public void ResetTrigger(int id) { triggers.Remove(id); }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            Run run = RunOf(layerIndex);
            if (run.state == null) return new AnimatorStateInfo();
            float length = Length(layerIndex, run.state);
            return new AnimatorStateInfo
            {
                shortNameHash = StringToHash(run.state),
                fullPathHash = StringToHash(LayerName(layerIndex) + "." + run.state),
                length = length,
            };
        }

        /// <summary>The per-frame step; PlayerLoop calls it for an enabled animator on an active object.</summary>
        void LateUpdate()
        {
            float dt = Time.deltaTime;
            int count = controller != null ? controller.layers.Count : runs.Count;
            for (int i = 0; i < count; i++)
            {
                Run run = RunOf(i);
                run.time += dt;
                AnimatorControllerLayer l = ControllerLayer(i);
                if (l == null || run.state == null) continue;
                AnimatorControllerLayer.TransitionData taken = Choose(l, null, run) ?? Choose(l, run.state, run);
                if (taken == null) continue;
                if (taken.trigger != null) triggers.Remove(StringToHash(taken.trigger));
                run.state = taken.to;
                run.time = 0f;
            }
        }

        AnimatorControllerLayer.TransitionData Choose(AnimatorControllerLayer l, string from, Run run)
        {
            foreach (AnimatorControllerLayer.TransitionData t in l.transitions)
            {
                if (t.from != from) continue;
                if (t.trigger != null ? triggers.Contains(StringToHash(t.trigger)) : from != null && run.time >= Length(l.index, run.state))
                    return t;
            }
            return null;
        }
    }

    public struct AnimatorStateInfo
    {
        public int shortNameHash;
        public int fullPathHash;
        /// <summary>Seconds of the state.</summary>
        public float length;

        /// <summary>True for the state's short name or its "Layer.state" path.</summary>
        public bool IsName(string name)
        {
            int h = Animator.StringToHash(name);
            return h == shortNameHash || h == fullPathHash;
        }
    }

    /// <summary>An animator controller as data (not an engine member): layers of states and transitions.</summary>
    public class RuntimeAnimatorController : Object
    {
        internal readonly List<AnimatorControllerLayer> layers = new List<AnimatorControllerLayer>();

        /// <summary>A new layer; the first is named "Base" unless named.</summary>
        public AnimatorControllerLayer AddLayer(string name = null)
        {
            var l = new AnimatorControllerLayer(name ?? (layers.Count == 0 ? "Base" : "Layer" + layers.Count), layers.Count);
            layers.Add(l);
            return l;
        }
    }

    public class AnimatorControllerLayer
    {
        internal class StateData
        {
            public string name;
            public float length;
        }

        internal class TransitionData
        {
            public string from, trigger, to;
        }

        public readonly string name;
        internal readonly int index;
        internal readonly List<StateData> states = new List<StateData>();
        internal readonly List<TransitionData> transitions = new List<TransitionData>();

        internal AnimatorControllerLayer(string name, int index) { this.name = name; this.index = index; }

        internal StateData Find(string state) { return states.Find(s => s.name == state); }

        /// <summary>Adds a state of that length in seconds; the first one added is the default state.</summary>
        public AnimatorControllerLayer State(string name, float length = 1f)
        {
            states.Add(new StateData { name = name, length = length });
            return this;
        }

        /// <summary>From a state (null: any state) to another on a trigger (null: when from has played its length).</summary>
        public AnimatorControllerLayer Transition(string from, string trigger, string to)
        {
            transitions.Add(new TransitionData { from = from, trigger = trigger, to = to });
            return this;
        }
    }
}
