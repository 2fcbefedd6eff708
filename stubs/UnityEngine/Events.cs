// Stand-in for the Unity engine (not Unity): UnityEngine.Events (UnityAction, UnityEvent) and UnityEngine.SceneManagement.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    [Serializable]
    public abstract class UnityEventBase
    {
        // Instantiate copies an event with its listeners (as Unity copies the ones set in the editor).
        internal abstract UnityEventBase Copy();
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void Invoke() { foreach (UnityAction a in listeners.ToArray()) a(); }

        internal override UnityEventBase Copy()
        {
            UnityEvent e = (UnityEvent)Activator.CreateInstance(GetType());
            e.listeners = new List<UnityAction>(listeners);
            return e;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() { return new Scene { name = Engine.activeScene }; }

        // Replaces the scene at the end of the current frame.
        public static void LoadScene(string sceneName) { Engine.QueueLoad(sceneName); }
    }
}
