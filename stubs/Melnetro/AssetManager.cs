// Stand-in for the Melnetro asset manager (Melnetro.AssetManager, .AsyncOperations): nothing is to be
// downloaded, so the preloaded size is 0 and each operation completes on the next frame.
using System;
using UnityEngine;

namespace Melnetro.AssetManager.AsyncOperations
{
    internal class AsyncOperation
    {
        public bool done;
        public object result;
        public event Action<object> completed;

        public void Complete()
        {
            done = true;
            completed?.Invoke(result);
        }
    }

    public struct AsyncOperationHandle
    {
        private readonly AsyncOperation operation;

        internal AsyncOperationHandle(AsyncOperation operation)
        {
            this.operation = operation;
        }

        public bool IsDone
        {
            get { return operation != null && operation.done; }
        }

        public float PercentComplete
        {
            get { return IsDone ? 1f : 0f; }
        }

        /// <summary>
        /// A handler added after completion runs at once.
        /// </summary>
        public event Action<object> Completed
        {
            add
            {
                if (operation.done)
                {
                    value(operation.result);
                }
                else
                {
                    operation.completed += value;
                }
            }
            remove { operation.completed -= value; }
        }

        public bool IsValid()
        {
            return operation != null;
        }
    }
}

namespace Melnetro.AssetManager
{
    using Melnetro.AssetManager.AsyncOperations;

    public static class AssetManagerFacade
    {
        private static AsyncOperationHandle NextFrame(object result)
        {
            AsyncOperation operation = new AsyncOperation { result = result };
            UniRx.Async.UniTask.Delay(0).GetAwaiter().OnCompleted(operation.Complete);
            return new AsyncOperationHandle(operation);
        }

        public static AsyncOperationHandle GetPreloadedSize(string label)
        {
            return NextFrame(0L);
        }

        public static AsyncOperationHandle DownloadPreloaded()
        {
            return NextFrame(null);
        }
    }
}
