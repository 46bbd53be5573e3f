using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class MonoCountdownTimerTest : EngineTest
{
    [Fact]
    public void SteppedTimerCountsWholeSecondsAndReportsTheEnd()
    {
        MonoCountdownTimer timer = new GameObject("Timer").AddComponent<MonoCountdownTimer>();
        List<bool> ticks = new List<bool>();
        timer.InitializeMonoTimer(3);
        timer.RegisterOnUpdateHandler(ticks.Add);
        timer.StartTimer();

        Host.Run(2.1f);
        Assert.Equal(new[] { false, false }, ticks);
        Assert.Equal(1f, timer.CurrentTime);

        Host.Run(1.5f);
        Assert.Equal(new[] { false, false, true }, ticks);
        Assert.Equal(0f, timer.CurrentTime);
    }
}
