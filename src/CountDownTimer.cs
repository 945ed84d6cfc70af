using System;
using System.Threading;
using UniRx.Async;

/// <summary>
/// Counts whole seconds of game time down from the start: tick(type, seconds left) at once and after
/// each second, finish at zero. Cancel stops it with no further call.
/// </summary>
public class CountDownTimer
{
    private readonly CancellationTokenSource cts = new CancellationTokenSource();

    public CountDownTimer(int type, int seconds, Action<int, int> tick, Action finish)
    {
        Run(type, seconds, tick, finish);
    }

    private async void Run(int type, int seconds, Action<int, int> tick, Action finish)
    {
        for (int left = seconds; left > 0; left--)
        {
            tick(type, left);
            await UniTask.Delay(1000, false, PlayerLoopTiming.Update, cts.Token);
        }
        finish();
    }

    public void Cancel()
    {
        cts.Cancel();
    }
}
