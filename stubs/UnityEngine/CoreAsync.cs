// Stand-in for the Unity engine's Awaitable and AsyncOperation: awaits resume inside Engine's frame loop
// (WaitForSecondsAsync in scaled time, NextFrameAsync on the next frame). Unity is not available here.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading;

namespace UnityEngine {
    [AsyncMethodBuilder(typeof(AwaitableAsyncMethodBuilder))]
    public class Awaitable {
        List<Action> continuations = new();
        Exception exception;
        public bool IsCompleted { get; private set; }

        internal void Complete(Exception e = null) {
            if (IsCompleted) return;
            IsCompleted = true;
            exception = e;
            var list = continuations;
            continuations = null;
            if (e != null && list.Count == 0 && e is not OperationCanceledException) Debug.LogException(e);
            foreach (var c in list) Engine.Run(c);
        }

        public void Cancel() => Complete(new OperationCanceledException());

        public Awaiter GetAwaiter() => new Awaiter(this);

        public static Awaitable WaitForSecondsAsync(float seconds, CancellationToken cancellationToken = default) {
            var a = new Awaitable();
            Engine.At(Time.time + seconds, true, () => a.Complete());
            cancellationToken.Register(a.Cancel);
            return a;
        }

        public static Awaitable NextFrameAsync(CancellationToken cancellationToken = default) {
            var a = new Awaitable();
            Engine.NextFrame(() => a.Complete());
            cancellationToken.Register(a.Cancel);
            return a;
        }

        public readonly struct Awaiter : INotifyCompletion {
            readonly Awaitable awaitable;
            public Awaiter(Awaitable awaitable) => this.awaitable = awaitable;
            public bool IsCompleted => awaitable.IsCompleted;
            public void OnCompleted(Action continuation) {
                if (awaitable.IsCompleted) continuation();
                else awaitable.continuations.Add(continuation);
            }
            public void GetResult() {
                if (awaitable.exception != null) throw awaitable.exception;
            }
        }
    }

    public sealed class AwaitableAsyncMethodBuilder {
        IAsyncStateMachine machine;
        public Awaitable Task { get; } = new Awaitable();
        public static AwaitableAsyncMethodBuilder Create() => new();
        public void Start<TStateMachine>(ref TStateMachine stateMachine) where TStateMachine : IAsyncStateMachine => stateMachine.MoveNext();
        public void SetStateMachine(IAsyncStateMachine stateMachine) => machine = stateMachine;
        public void SetResult() => Task.Complete();
        public void SetException(Exception exception) => Task.Complete(exception);
        public void AwaitOnCompleted<TAwaiter, TStateMachine>(ref TAwaiter awaiter, ref TStateMachine stateMachine)
            where TAwaiter : INotifyCompletion where TStateMachine : IAsyncStateMachine {
            machine ??= stateMachine;
            awaiter.OnCompleted(machine.MoveNext);
        }
        public void AwaitUnsafeOnCompleted<TAwaiter, TStateMachine>(ref TAwaiter awaiter, ref TStateMachine stateMachine)
            where TAwaiter : ICriticalNotifyCompletion where TStateMachine : IAsyncStateMachine {
            machine ??= stateMachine;
            awaiter.UnsafeOnCompleted(machine.MoveNext);
        }
    }

    public class AsyncOperation {
        internal readonly Awaitable done = new();
        public bool isDone => done.IsCompleted;
        /// <summary>
        /// Reports only 0 before the load and 1 after it, where Unity's progress also passes
        /// through values in between while loading.
        /// </summary>
        public float progress => isDone ? 1f : 0f;
        internal void Finish() => done.Complete();
        public Awaitable.Awaiter GetAwaiter() => done.GetAwaiter();
    }
}
