using System.Collections.Generic;
using UnityEngine;

namespace example
{
    /// <summary>
    /// The animator controllers the scripts' state names and triggers need. The animator takes one
    /// transition a frame per layer, any-state ones first in the order added, so of the triggers a
    /// script sets together the one listed last decides the state.
    /// </summary>
    public static class Animators
    {
        // every state name the example knows, for show
        static readonly HashSet<string> names = new HashSet<string>
        {
            "add_res", "fall", "blast", "halo_big", "active", "stop", "grow"
        };

        /// <summary>
        /// Workers, the hero and mercenaries (CWorker): layer 0 the task, free in GoBack and InHome;
        /// layer 1 the working animation that the scripts Play by name, the hire dance ending into idle.
        /// </summary>
        public static readonly RuntimeAnimatorController Worker = Controller("worker",
            new[] { "InHome", "GoBack", "RunTo", "Work", "GoBackWithBag", "PanickGoHome", "PauseWait", "GoToFight", "Fight", "Win" },
            new[]
            {
                "ResetTask", "GoBack", "FinishWork", "GoBack", "StopFight", "GoBack", "Kill", "GoBack",
                "ArivedHome", "InHome", "GoToWork", "RunTo", "Arived", "Work", "FinishWorkWithBag", "GoBackWithBag",
                "GoToFight", "GoToFight", "Fight", "Fight", "EnemyFree", "PanickGoHome", "PauseWait", "PauseWait", "Win", "Win"
            },
            new[] { "none", "idle", "idle1", "work", "dance" }, "ResetWorkingLayer");

        /// <summary>
        /// Enemies (CEnemy): "LosingFight" is also the death, which HitEnemy checks as Base.Die.
        /// </summary>
        public static readonly RuntimeAnimatorController Enemy = Controller("enemy",
            new[] { "InHome", "Move", "MoveWithBag", "Attack", "Die" },
            new[] { "Move", "Move", "MoveWithBag", "MoveWithBag", "Attack", "Attack", "Stop", "InHome", "LosingFight", "Die" },
            null, null);

        /// <summary>
        /// Layer 0 from states and (trigger, state) pairs, all from any state; an optional layer 1
        /// whose first state the reset trigger goes back to and whose "dance" ends into "idle" after its length.
        /// </summary>
        static RuntimeAnimatorController Controller(string name, string[] states, string[] moves, string[] layer1, string reset)
        {
            RuntimeAnimatorController c = new RuntimeAnimatorController { name = name };
            AnimatorControllerLayer l = c.AddLayer();
            foreach (string s in states)
                l.State(s);
            for (int i = 0; i < moves.Length; i += 2)
                l.Transition(null, moves[i], moves[i + 1]);
            names.UnionWith(states);
            if (layer1 != null)
            {
                AnimatorControllerLayer work = c.AddLayer("Work");
                foreach (string s in layer1)
                    work.State(s);
                work.Transition(null, reset, layer1[0]);
                work.Transition("dance", null, "idle");
                names.UnionWith(layer1);
            }
            return c;
        }

        public static Animator Add(GameObject go, RuntimeAnimatorController controller = null)
        {
            return go.Add<Animator>(a => a.runtimeAnimatorController = controller);
        }

        /// <summary>
        /// The state of a layer by name ("-" when none the example knows).
        /// </summary>
        public static string State(Animator a, int layer)
        {
            AnimatorStateInfo info = a.GetCurrentAnimatorStateInfo(layer);
            foreach (string n in names)
            {
                if (info.IsName(n))
                    return n;
            }
            return "-";
        }
    }
}
