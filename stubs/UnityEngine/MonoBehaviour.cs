// Stand-in for Unity's MonoBehaviour and its coroutines.
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal IEnumerator routine;
        internal string methodName;
        internal double resumeAt;
        internal int frameStarted;
        internal bool done;

        /// <summary>
        /// Runs the body up to its next yield and notes when it may go on.
        /// </summary>
        internal void Advance()
        {
            if (!routine.MoveNext())
            {
                done = true;
                return;
            }
            WaitForSeconds wait = routine.Current as WaitForSeconds;
            // Any yielded value but WaitForSeconds, a Coroutine included, sets no wait here; Unity
            // would hold the caller until a yielded Coroutine finished.
            resumeAt = Time.timeAsDouble + (wait == null ? 0 : wait.seconds);
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;
        internal bool enabledCalled;
        internal List<Coroutine> coroutines = new List<Coroutine>();

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Begin(routine, null);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            return Begin((IEnumerator)method.Invoke(this, null), methodName);
        }

        private Coroutine Begin(IEnumerator routine, string methodName)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            Coroutine coroutine = new Coroutine { routine = routine, methodName = methodName, frameStarted = Engine.frame };
            coroutines.Add(coroutine);
            coroutine.Advance();
            return coroutine;
        }

        public void StopCoroutine(string methodName)
        {
            coroutines.FindAll(x => x.methodName == methodName).ForEach(x => x.done = true);
        }

        public void StopCoroutine(IEnumerator routine)
        {
            coroutines.FindAll(x => x.routine == routine).ForEach(x => x.done = true);
        }

        public void StopCoroutine(Coroutine coroutine)
        {
            if (coroutine != null)
            {
                coroutine.done = true;
            }
        }

        public void StopAllCoroutines()
        {
            coroutines.ForEach(x => x.done = true);
        }

        internal override void ResetCopy()
        {
            awoken = false;
            started = false;
            enabledCalled = false;
            coroutines = new List<Coroutine>();
        }
    }
}
