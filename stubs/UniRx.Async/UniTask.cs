// Stand-in for the UniRx.Async library (UniTask): awaitable tasks whose delays count the engine
// stand-in's frame time, so their continuations come back on the engine's loop.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;

namespace UniRx.Async
{
    public enum PlayerLoopTiming
    {
        Initialization,
        EarlyUpdate,
        FixedUpdate,
        PreUpdate,
        Update,
        PreLateUpdate,
        PostLateUpdate
    }

    [AsyncMethodBuilder(typeof(AsyncUniTaskMethodBuilder))]
    public readonly struct UniTask
    {
        private static readonly List<KeyValuePair<float, TaskCompletionSource<bool>>> delays = new List<KeyValuePair<float, TaskCompletionSource<bool>>>();
        private readonly Task task;

        static UniTask()
        {
            Engine.Frame += delta =>
            {
                foreach (var pair in delays.ToArray())
                {
                    if (pair.Key <= Time.time)
                    {
                        delays.Remove(pair);
                        pair.Value.TrySetResult(true);
                    }
                }
            };
            Engine.Cleared += () => delays.Clear();
        }

        internal UniTask(Task task)
        {
            this.task = task;
        }

        public TaskAwaiter GetAwaiter()
        {
            return (task ?? Task.CompletedTask).GetAwaiter();
        }

        /// <summary>
        /// Ends after that much frame time; a cancelled token ends it by OperationCanceledException.
        /// </summary>
        public static UniTask Delay(TimeSpan delayTimeSpan, bool ignoreTimeScale = false, PlayerLoopTiming delayTiming = PlayerLoopTiming.Update, CancellationToken cancellationToken = default(CancellationToken))
        {
            TaskCompletionSource<bool> source = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
            if (cancellationToken.IsCancellationRequested)
            {
                source.TrySetCanceled(cancellationToken);
                return new UniTask(source.Task);
            }
            // ignoreTimeScale and delayTiming are ignored: the end is always taken on Time.time,
            // whereas UniTask counts unscaled time when ignoreTimeScale is true.
            var entry = new KeyValuePair<float, TaskCompletionSource<bool>>(Time.time + (float)delayTimeSpan.TotalSeconds, source);
            delays.Add(entry);
            if (cancellationToken.CanBeCanceled)
            {
                cancellationToken.Register(() =>
                {
                    delays.Remove(entry);
                    source.TrySetCanceled(cancellationToken);
                });
            }
            return new UniTask(source.Task);
        }

        public static UniTask Delay(int millisecondsDelay, bool ignoreTimeScale = false, PlayerLoopTiming delayTiming = PlayerLoopTiming.Update, CancellationToken cancellationToken = default(CancellationToken))
        {
            return Delay(TimeSpan.FromMilliseconds(millisecondsDelay), ignoreTimeScale, delayTiming, cancellationToken);
        }
    }

    /// <summary>
    /// Builds `async UniTask` methods; an exception they leave is printed, as nothing awaits them.
    /// </summary>
    public struct AsyncUniTaskMethodBuilder
    {
        private AsyncTaskMethodBuilder inner;

        public static AsyncUniTaskMethodBuilder Create()
        {
            return new AsyncUniTaskMethodBuilder { inner = AsyncTaskMethodBuilder.Create() };
        }

        public UniTask Task
        {
            get { return new UniTask(inner.Task); }
        }

        public void Start<TStateMachine>(ref TStateMachine stateMachine) where TStateMachine : IAsyncStateMachine
        {
            inner.Start(ref stateMachine);
        }

        public void SetStateMachine(IAsyncStateMachine stateMachine)
        {
            inner.SetStateMachine(stateMachine);
        }

        public void SetResult()
        {
            inner.SetResult();
        }

        public void SetException(Exception exception)
        {
            Engine.Print(exception);
            inner.SetException(exception);
        }

        public void AwaitOnCompleted<TAwaiter, TStateMachine>(ref TAwaiter awaiter, ref TStateMachine stateMachine)
            where TAwaiter : INotifyCompletion where TStateMachine : IAsyncStateMachine
        {
            inner.AwaitOnCompleted(ref awaiter, ref stateMachine);
        }

        public void AwaitUnsafeOnCompleted<TAwaiter, TStateMachine>(ref TAwaiter awaiter, ref TStateMachine stateMachine)
            where TAwaiter : ICriticalNotifyCompletion where TStateMachine : IAsyncStateMachine
        {
            inner.AwaitUnsafeOnCompleted(ref awaiter, ref stateMachine);
        }
    }
}
