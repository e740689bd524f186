// Stand-in for UnityEngine.Animator, AnimatorStateInfo, StateMachineBehaviour and
// RuntimeAnimatorController (Unity engine, not rebuilt). Nothing is drawn, but the state machine
// runs: a controller asset (Resources/<path>.json) lists the states, how long each plays, where it
// goes when done, the transitions that triggers and bools start, and the behaviours whose
// OnStateEnter and OnStateExit the game's code relies on.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        static readonly List<Animator> all = new List<Animator>();

        [SerializeField]
        float m_Speed = 1f;
        [SerializeField]
        AnimatorCullingMode m_CullingMode = AnimatorCullingMode.AlwaysAnimate;
        [SerializeField]
        RuntimeAnimatorController m_Controller;

        string stateName = "";
        AnimatorState state;
        float stateTime;
        readonly HashSet<string> triggers = new HashSet<string>();
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        Dictionary<AnimatorState, StateMachineBehaviour[]> behaviours;

        static Animator()
        {
            EngineLoop.Resetting += () => all.Clear();
        }

        public Animator()
        {
            all.Add(this);
        }

        public float speed
        {
            get { return m_Speed; }
            set { m_Speed = value; }
        }

        /// <summary>
        /// Stored only: TickAll never reads it, so every animator here ticks whatever this is set
        /// to, while Unity's CullCompletely stops animators that are off screen.
        /// </summary>
        public AnimatorCullingMode cullingMode
        {
            get { return m_CullingMode; }
            set { m_CullingMode = value; }
        }

        public void Play(string stateName)
        {
            AnimatorState target = m_Controller != null ? m_Controller.Find(stateName) : null;
            if (target != null)
            {
                Enter(target);
                return;
            }
            // A name the controller does not hold only becomes the name
            // GetCurrentAnimatorStateInfo reports, and no behaviour is called; Unity instead warns
            // and keeps the current state.
            this.stateName = stateName;
        }

        public void SetTrigger(string name)
        {
            triggers.Add(name);
        }

        public void ResetTrigger(string name)
        {
            triggers.Remove(name);
        }

        public void SetBool(string name, bool value)
        {
            bools[name] = value;
        }

        public void SetFloat(string name, float value)
        {
            // Stored only: no transition here reads a float, while Unity's transitions can test
            // float conditions.
            floats[name] = value;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            // layerIndex is ignored: there is one state for the whole animator, unlike Unity,
            // which keeps one per layer.
            return new AnimatorStateInfo(stateName);
        }

        public T[] GetBehaviours<T>() where T : StateMachineBehaviour
        {
            List<T> list = new List<T>();
            foreach (StateMachineBehaviour[] array in Behaviours().Values)
            {
                foreach (StateMachineBehaviour b in array)
                {
                    if (b is T t)
                    {
                        list.Add(t);
                    }
                }
            }
            return list.ToArray();
        }

        Dictionary<AnimatorState, StateMachineBehaviour[]> Behaviours()
        {
            if (behaviours == null)
            {
                behaviours = new Dictionary<AnimatorState, StateMachineBehaviour[]>();
                foreach (AnimatorState s in m_Controller != null ? m_Controller.states : new AnimatorState[0])
                {
                    StateMachineBehaviour[] array = new StateMachineBehaviour[s.behaviours.Length];
                    for (int i = 0; i < array.Length; i++)
                    {
                        array[i] = (StateMachineBehaviour)ScriptableObject.CreateInstance(Resources.FindType(s.behaviours[i]));
                    }
                    behaviours[s] = array;
                }
            }
            return behaviours;
        }

        void Enter(AnimatorState next)
        {
            if (state != null)
            {
                AnimatorStateInfo exitInfo = GetCurrentAnimatorStateInfo(0);
                foreach (StateMachineBehaviour b in Behaviours()[state])
                {
                    b.OnStateExit(this, exitInfo, 0);
                }
            }
            // Each change here is instant, so the old state's OnStateExit always runs before the
            // new state's OnStateEnter; in Unity a transition with a duration calls the new
            // state's OnStateEnter first and the old state's OnStateExit when the blend ends.
            state = next;
            stateName = next.name;
            stateTime = 0f;
            AnimatorStateInfo enterInfo = GetCurrentAnimatorStateInfo(0);
            foreach (StateMachineBehaviour b in Behaviours()[next])
            {
                b.OnStateEnter(this, enterInfo, 0);
            }
        }

        /// <summary>Advances every playing animator one frame: time, then at most one transition.</summary>
        internal static void TickAll()
        {
            all.RemoveAll(a => a.destroyed);
            foreach (Animator a in all.ToArray())
            {
                if (a.m_Controller != null && a.enabled && a.gameObject.InScene && a.gameObject.activeInHierarchy)
                {
                    try
                    {
                        a.Tick();
                    }
                    catch (Exception e)
                    {
                        Debug.LogException(e);
                    }
                }
            }
        }

        void Tick()
        {
            if (state == null)
            {
                Enter(m_Controller.Find(m_Controller.defaultState));
                return;
            }
            stateTime += Time.deltaTime * m_Speed;
            bool done = state.length > 0f && stateTime >= state.length;
            foreach (AnimatorTransition t in m_Controller.transitions)
            {
                bool fromHere = t.from == "Any" ? t.to != state.name || !string.IsNullOrEmpty(t.trigger) : m_Controller.Find(t.from) == state;
                if (!fromHere || (t.atEnd && !done) || !Holds(t))
                {
                    continue;
                }
                if (!string.IsNullOrEmpty(t.trigger))
                {
                    triggers.Remove(t.trigger);
                }
                Enter(m_Controller.Find(t.to));
                return;
            }
            if (done && !string.IsNullOrEmpty(state.next))
            {
                Enter(m_Controller.Find(state.next));
            }
        }

        bool Holds(AnimatorTransition t)
        {
            if (!string.IsNullOrEmpty(t.trigger) && !triggers.Contains(t.trigger))
            {
                return false;
            }
            if (!string.IsNullOrEmpty(t.boolName) && (!bools.TryGetValue(t.boolName, out bool value) || value != t.boolValue))
            {
                return false;
            }
            return !string.IsNullOrEmpty(t.trigger) || !string.IsNullOrEmpty(t.boolName) || t.atEnd;
        }
    }

    public enum AnimatorCullingMode
    {
        AlwaysAnimate = 0,
        CullCompletely = 2
    }

    public class RuntimeAnimatorController : ScriptableObject
    {
        public string defaultState;
        public AnimatorState[] states;
        public AnimatorTransition[] transitions;

        /// <summary>A state by its full path ("BaseLayer.run") or its short name ("run").</summary>
        internal AnimatorState Find(string name)
        {
            foreach (AnimatorState s in states)
            {
                if (s.name == name || s.name.EndsWith("." + name))
                {
                    return s;
                }
            }
            return null;
        }
    }

    /// <summary>A state: its full path, how long one play lasts (0: until a transition), the state that follows, its behaviours' class names.</summary>
    [Serializable]
    public class AnimatorState
    {
        public string name;
        public float length;
        public string next;
        public string[] behaviours = new string[0];
    }

    /// <summary>
    /// From a state (or "Any", which may re-enter the same state on a trigger) to another when its
    /// trigger is set and its bool has its value; atEnd waits for the state's end.
    /// </summary>
    [Serializable]
    public class AnimatorTransition
    {
        public string from;
        public string to;
        public string trigger;
        public string boolName;
        public bool boolValue;
        public bool atEnd;
    }

    /// <summary>
    /// Holds only the state's name; Unity's struct also carries timing such as normalizedTime,
    /// which this one lacks.
    /// </summary>
    public struct AnimatorStateInfo
    {
        readonly string stateName;

        internal AnimatorStateInfo(string stateName)
        {
            this.stateName = stateName ?? "";
        }

        /// <summary>True for the state's full path ("Layer.State") or its short name, as Unity accepts either.</summary>
        public bool IsName(string name)
        {
            if (string.IsNullOrEmpty(name) || stateName.Length == 0)
            {
                return false;
            }
            return name == stateName || name == ShortName(stateName) || ShortName(name) == stateName;
        }

        static string ShortName(string path)
        {
            return path.Substring(path.LastIndexOf('.') + 1);
        }
    }

    public abstract class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }

        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }
    }
}
