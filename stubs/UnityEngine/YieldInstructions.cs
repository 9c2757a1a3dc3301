// Stand-in for Unity's yield instructions and for the asset that makes them awaitable
// (GetAwaiter): an await resumes in the frame loop once the instruction is done.
using System;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public abstract class YieldInstruction
    {
        internal abstract bool Ready { get; }

        public Awaiter GetAwaiter() => new Awaiter(this);

        public readonly struct Awaiter : INotifyCompletion
        {
            private readonly YieldInstruction _instruction;

            public Awaiter(YieldInstruction instruction) => _instruction = instruction;

            public bool IsCompleted => _instruction.Ready;

            public void OnCompleted(Action continuation) => Engine.Wait(_instruction, continuation);

            public void GetResult()
            {
            }
        }
    }

    /// <summary>
    /// Resumes at the end of the frame.
    /// </summary>
    public class WaitForEndOfFrame : YieldInstruction
    {
        internal override bool Ready => false;
    }

    public class WaitForSeconds : YieldInstruction
    {
        private readonly float _until;

        public WaitForSeconds(float seconds) => _until = Time.time + seconds;

        internal override bool Ready => Time.time >= _until;
    }

    public class WaitForSecondsRealtime : YieldInstruction
    {
        private readonly float _until;

        public WaitForSecondsRealtime(float seconds) => _until = Time.realtimeSinceStartup + seconds;

        internal override bool Ready => Time.realtimeSinceStartup >= _until;
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }

        internal override bool Ready => isDone;
    }
}
