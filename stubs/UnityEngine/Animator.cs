// Stand-in for UnityEngine.Animator, AnimatorStateInfo and StateMachineBehaviour (Unity engine, not rebuilt).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        [SerializeField]
        float m_Speed = 1f;
        [SerializeField]
        AnimatorCullingMode m_CullingMode = AnimatorCullingMode.AlwaysAnimate;

        string stateName = "";
        readonly HashSet<string> triggers = new HashSet<string>();
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();

        public float speed
        {
            get { return m_Speed; }
            set { m_Speed = value; }
        }

        public AnimatorCullingMode cullingMode
        {
            get { return m_CullingMode; }
            set { m_CullingMode = value; }
        }

        public void Play(string stateName)
        {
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
            floats[name] = value;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo(stateName);
        }

        /// <summary>The behaviours of the controller's states: there is no controller here, so none.</summary>
        public T[] GetBehaviours<T>() where T : StateMachineBehaviour
        {
            return new T[0];
        }
    }

    public enum AnimatorCullingMode
    {
        AlwaysAnimate = 0,
        CullCompletely = 2
    }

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
            if (string.IsNullOrEmpty(name) || stateName == null || stateName.Length == 0)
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
