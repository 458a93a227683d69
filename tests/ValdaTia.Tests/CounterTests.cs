/*
 * Exercises the ValdaTia counter functions on card 0 by measuring signals the card itself
 * produces: PWM and FM outputs set through PWM, and edges written to a TTL output bit. The helper
 * Single reads one value from a channel-list entry, so the list order built in each test decides
 * what entries 0, 1 and 2 are; each test starts by clearing the counter list. Frequency readings
 * follow the resolution argument: 0 gives whole Hz, 1 tenths, 2 hundredths.
 */
using System.Linq;
using System.Threading;
using ValdaTia;
using Xunit;

public class CounterTests
{
    string message; int code; bool hasError;

    void Ok() => Assert.False(hasError, message);

    uint Single(uint entry)
    {
        Counter.ReadSingleValue(0, entry, out uint value, out message, out code, out hasError);
        Ok();
        return value;
    }

    /// <summary>
    /// Preparing sets the frequency and duty ratio; Enable then starts PWM output on card 0.
    /// </summary>
    void Pwm(uint channel, uint frequency, uint ratio)
    {
        PWM.PreparePWMOutput(0, channel, frequency, ratio, out message, out code, out hasError);
        Ok();
        PWM.Enable(0, out message, out code, out hasError);
        Ok();
    }

    [Fact]
    public void CounterChannels()
    {
        Counter.ClearChannelList(0, out message, out code, out hasError);
        // The fourth argument 1 is the resolution giving the 0.1 Hz unit checked below; five more
        // entries follow, one per other counter kind.
        Counter.FrequencyCounter(0, 0, 0, 1, false, out object frequency, out message, out code, out hasError);
        Ok();
        Counter.PeriodCounter(0, 0, 0, false, 0, out _, out message, out code, out hasError);
        Counter.PlusewidthCounter(0, 0, 0, false, 0, out _, out message, out code, out hasError);
        Counter.IncrementCounter(0, 1, 0, false, 0, 0, 0, false, out _, out message, out code, out hasError);
        Counter.ImpulsConter(0, 2, 10, 1, 0, false, out _, out message, out code, out hasError);
        Counter.CreateMaesurementChannel(0, 3, 1, true, out _, out message, out code, out hasError);
        Ok();
        Counter.GetChannelListSize(0, out uint size, out message, out code, out hasError);
        Assert.Equal(6u, size);
        Counter.GetMeasurementChannelInfos(0, 0, out int hardware, out int type, out string name, out string unit, out message, out code, out hasError);
        Ok();
        Assert.Equal((0, 0, "0.1 Hz"), (hardware, type, unit));
        // Entry 5 is the CreateMaesurementChannel on hardware 3 with type 1, expected to be a
        // period counter in us.
        Counter.GetMeasurementChannelInfos(0, 5, out hardware, out type, out name, out unit, out message, out code, out hasError);
        Assert.Equal((3, 1, "Period counter 3", "us"), (hardware, type, name, unit));
        Counter.ClearChannelList(0, out message, out code, out hasError);
        Counter.GetChannelListSize(0, out size, out message, out code, out hasError);
        Assert.Equal(0u, size);

        // Counter 4 is past the card's four counters and fails with -3, as does type 5.
        Dialogs.Answer(() => Counter.FrequencyCounter(0, 4, 0, 0, false, out _, out message, out code, out hasError));
        Assert.Equal((true, -3), (hasError, code));
        Dialogs.Answer(() => Counter.CreateMaesurementChannel(0, 0, 5, false, out _, out message, out code, out hasError));
        Assert.Equal((true, -3), (hasError, code));
    }

    [Fact]
    public void CountersMeasureThePWMOutputs()
    {
        Counter.ClearChannelList(0, out message, out code, out hasError);
        Pwm(1, 1000, 25);
        Counter.FrequencyCounter(0, 1, 0, 1, false, out _, out message, out code, out hasError);
        Counter.PeriodCounter(0, 1, 0, false, 0, out _, out message, out code, out hasError);
        Counter.PlusewidthCounter(0, 1, 0, false, 0, out _, out message, out code, out hasError);
        // 1000 Hz in 0.1 Hz is 10000, the period is 1000 us, and 25% of that is a 250 us pulse.
        Assert.Equal((10000u, 1000u, 250u), (Single(0), Single(1), Single(2)));

        PWM.WriteNewPWMRatio(0, 1, 50, out message, out code, out hasError);
        Ok();
        Assert.Equal(500u, Single(2));
        PWM.PrepareFMOutput(0, 1, 2000, 50, out message, out code, out hasError);
        Ok();
        // In FM mode the new FM ratio 4000 sets the frequency: 40000 in 0.1 Hz, a 250 us period
        // and, at 50%, a 125 us pulse.
        PWM.WriteNewFMRatio(0, 1, 4000, out message, out code, out hasError);
        Ok();
        Assert.Equal((40000u, 250u, 125u), (Single(0), Single(1), Single(2)));
        PWM.Disable(0, out message, out code, out hasError);
        Ok();
        // With the output disabled, the frequency reads 0.
        Assert.Equal(0u, Single(0));

        // A 101% ratio fails with -5, and PWM channel 4 with -3.
        Dialogs.Answer(() => PWM.PreparePWMOutput(0, 1, 1000, 101, out message, out code, out hasError));
        Assert.Equal((true, -5), (hasError, code));
        Dialogs.Answer(() => PWM.WriteNewFMRatio(0, 4, 1000, out message, out code, out hasError));
        Assert.Equal((true, -3), (hasError, code));
        Counter.ClearChannelList(0, out message, out code, out hasError);
    }

    [Fact]
    public void CountersCountTheTTLEdges()
    {
        Counter.ClearChannelList(0, out message, out code, out hasError);
        TTL.SetChannelDirection(0, 2, 1, out message, out code, out hasError);
        // Starting the bit low makes the first 1 below a rising edge.
        TTL.WriteBit(0, 2, 0, out message, out code, out hasError);
        Counter.IncrementCounter(0, 2, 0, false, 0, 0, 0, false, out _, out message, out code, out hasError);
        // Both impulse counters start from 10 and differ only in the fourth argument, 1 and 0.
        Counter.ImpulsConter(0, 2, 10, 1, 0, false, out _, out message, out code, out hasError);
        Counter.ImpulsConter(0, 2, 10, 0, 0, false, out _, out message, out code, out hasError);
        foreach (uint state in new uint[] { 1, 0, 1, 1, 0, 1 })
            TTL.WriteBit(0, 2, state, out message, out code, out hasError);
        // 1,0,1,1,0,1 rises from low three times, the repeated 1 adding none, so the increment
        // counter shows 3 and the impulse counters show 10 - 3 = 7 and 10 + 3 = 13.
        Assert.Equal((3u, 7u, 13u), (Single(0), Single(1), Single(2)));
        Counter.ClearChannelList(0, out message, out code, out hasError);
    }

    [Fact]
    public void CounterMeasurement()
    {
        Counter.ClearChannelList(0, out message, out code, out hasError);
        Pwm(0, 500, 50);
        // Resolution 0 gives whole Hz, so the 500 Hz output reads 500.
        Counter.FrequencyCounter(0, 0, 0, 0, false, out _, out message, out code, out hasError);
        Counter.SetFrequency(0, 10000, out message, out code, out hasError);
        Ok();
        Counter.GetFrequency(0, out double rate, out message, out code, out hasError);
        Assert.Equal(10000, rate);
        Counter.StartMeasure(0, out message, out code, out hasError);
        Ok();
        // At 10000 Hz, 20 ms yields about 200 samples; the bound of 100 allows for timer slack.
        Thread.Sleep(20);
        Counter.GetNumberOfValues(0, out uint available, out message, out code, out hasError);
        Ok();
        Counter.GetNumberOfValuesForChannel(0, 0, out uint forChannel, out message, out code, out hasError);
        Ok();
        Counter.GetStreamPipeLevel(0, out double level, out message, out code, out hasError);
        Ok();
        Assert.InRange(available, 100u, 100000u);
        // The count for entry 0 is expected to be at least the card count read just before it.
        Assert.InRange(forChannel, available, 100000u);
        Assert.True(level > 0);

        Counter.ReadData(0, 0, 10, out uint[] data, out uint read, out message, out code, out hasError);
        Ok();
        Assert.Equal(Enumerable.Repeat(500u, 10), data);
        Counter.ReadData_ReturnLastValueOnly(0, 0, 10, out uint last, out read, out message, out code, out hasError);
        Assert.Equal((500u, 10u), (last, read));
        Counter.ReadData_Wave(0, 0, 10, out double[] wave, out _, out double dT, out read, out message, out code, out hasError);
        Ok();
        // dT is 1 / 10000 Hz, and the wave holds the 500 Hz reading as a double.
        Assert.Equal((10u, 500.0, 0.0001), (read, wave[9], dT));
        Counter.StopMeasure(0, out message, out code, out hasError);
        Ok();
        Dialogs.Answer(() => Counter.ReadData(0, 0, 10, out data, out read, out message, out code, out hasError));
        // After StopMeasure the read fails with -6, as AD reads do.
        Assert.Equal((true, -6), (hasError, code));
        Counter.ClearChannelList(0, out message, out code, out hasError);
    }

    [Fact]
    public void Parameters()
    {
        Counter.ClearChannelList(0, out message, out code, out hasError);
        Pwm(3, 100, 50);
        Counter.FrequencyCounter(0, 3, 0, 0, false, out object reference, out message, out code, out hasError);
        // Parameter 1 is the resolution: 2 makes 100 Hz read 10000. With 500 Hz reading 500 at 0
        // and 1000 Hz reading 10000 at 1, each step multiplies the reading by 10.
        Counter.SetParameter(reference, 1, 2, out bool success, out message, out code, out hasError);
        Ok();
        Counter.GetParameter(reference, 1, out uint resolution, out message, out code, out hasError);
        Ok();
        Assert.Equal((true, 2u, 10000u), (success, resolution, Single(0)));
        // The card-and-entry overload sets entry 0 back to 0, so 100 Hz reads 100.
        Counter.SetParameter(0, 0, 1, 0, out success, out message, out code, out hasError);
        Ok();
        Counter.GetParameter(0, 0, 1, out resolution, out message, out code, out hasError);
        Ok();
        Assert.Equal((0u, 100u), (resolution, Single(0)));
        Counter.SetBounceSuppression(0, 12, out message, out code, out hasError);
        Ok();
        Counter.GetBounceSuppression(0, out uint bounce, out message, out code, out hasError);
        Assert.Equal(12u, bounce);

        AD.AddChannelToList(0, 0, 1, 0, 1, out object adChannel, out message, out code, out hasError);
        // An AD channel reference fails with -4 and this message, and the dialog names the
        // function.
        var shown = Dialogs.Answer(() => Counter.GetParameter(adChannel, 1, out _, out message, out code, out hasError));
        Assert.Equal((true, "The reference is not a counter measurement channel.", -4), (hasError, message, code));
        Assert.Contains("Counter.GetParameter", shown.Single());
        // Resolution 4 fails with -5; parameter number 9 fails with -3.
        Dialogs.Answer(() => Counter.SetParameter(reference, 1, 4, out success, out message, out code, out hasError));
        Assert.Equal((true, -5), (hasError, code));
        Dialogs.Answer(() => Counter.GetParameter(0, 0, 9, out _, out message, out code, out hasError));
        Assert.Equal((true, -3), (hasError, code));
        // Clears both the counter list and the AD channel added here.
        Card.ClearAllChannelLists(0, out message, out code, out hasError);
    }
}
