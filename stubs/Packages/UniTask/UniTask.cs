// Stand-in for Cysharp's UniTask (package not available here).
using System;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace Cysharp.Threading.Tasks
{
    public readonly struct UniTask
    {
        private readonly Task _task;

        private UniTask(Task task)
        {
            _task = task;
        }

        // The awaiter resumes through the current SynchronizationContext (the engine's main thread).
        public static UniTask Delay(TimeSpan delayTimeSpan)
        {
            return new UniTask(Task.Delay(delayTimeSpan));
        }

        public TaskAwaiter GetAwaiter()
        {
            return (_task ?? Task.CompletedTask).GetAwaiter();
        }
    }
}
