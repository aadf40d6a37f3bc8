// Stand-in for the Unity engine's coroutines and the things they wait for: null waits a frame,
// WaitForSeconds counts scaled time, WaitForSecondsRealtime unscaled time, AsyncOperation and WWW
// wait until done.
using System.Collections;

namespace UnityEngine
{
    public class Coroutine
    {
        internal readonly MonoBehaviour owner;
        internal bool finished;
        private readonly IEnumerator routine;
        private int steppedInFrame = -1;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
        }

        internal void Step()
        {
            steppedInFrame = Engine.frameCount;
            if (!routine.MoveNext())
            {
                finished = true;
                return;
            }
            (routine.Current as YieldInstruction)?.Begin();
        }

        /// <summary>
        /// Runs the coroutine on to its next yield when what it waits for is over; a coroutine
        /// runs at most once a frame.
        /// </summary>
        internal void Resume()
        {
            if (finished || steppedInFrame == Engine.frameCount)
            {
                return;
            }
            if (routine.Current is YieldInstruction instruction && instruction.keepWaiting)
            {
                return;
            }
            Step();
        }
    }

    public abstract class YieldInstruction
    {
        internal virtual void Begin()
        {
        }

        internal abstract bool keepWaiting { get; }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        private readonly float seconds;
        private double until;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }

        internal override void Begin()
        {
            until = Time.scaledTime + seconds;
        }

        internal override bool keepWaiting
        {
            get { return Time.scaledTime < until - 1e-6; }
        }
    }

    public sealed class WaitForSecondsRealtime : YieldInstruction
    {
        private readonly float seconds;
        private double until;

        public WaitForSecondsRealtime(float seconds)
        {
            this.seconds = seconds;
        }

        internal override void Begin()
        {
            until = Time.unscaledTime + seconds;
        }

        internal override bool keepWaiting
        {
            get { return Time.unscaledTime < until - 1e-6; }
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }

        internal override bool keepWaiting
        {
            get { return !isDone; }
        }
    }
}
