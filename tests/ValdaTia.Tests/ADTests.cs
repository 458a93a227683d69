/*
 * Exercises the AD functions of the ValdaTia wrapper on card 0: channel lists, sample rate,
 * buffered reads in several overloads, single reads and IEPE. The expected readings follow
 * voltages the tests first write to DA channels. A test clears the AD list before it relies on
 * entry numbers. Calls expected to fail run inside Dialogs.Answer, which returns the dialog texts
 * shown meanwhile, so a test checks both the error code and that a dialog named the function.
 */
using System;
using System.Linq;
using System.Threading;
using ValdaTia;
using Xunit;

public class ADTests
{
    /// <summary>
    /// Every call overwrites these three outputs, so they describe only the latest call; a call not
    /// followed by Ok() or an assertion goes unchecked.
    /// </summary>
    string message; int code; bool hasError;

    void Ok() => Assert.False(hasError, message);

    /// <summary>
    /// Adds a channel on card 0, with gain 0 and bipolar 1 by default, stops the test on any error
    /// and returns the reference that the by-reference overloads and StopMeasure take.
    /// </summary>
    object NewChannel(uint channel, uint gain = 0, uint bipolar = 1)
    {
        AD.AddChannelToList(0, channel, 1, gain, bipolar, out object reference, out message, out code, out hasError);
        Ok();
        return reference;
    }

    [Fact]
    public void ChannelList()
    {
        AD.ClearChannelList(0, out message, out code, out hasError);
        NewChannel(2);
        AD.GetChannelListSize(0, out uint size, out message, out code, out hasError);
        Assert.Equal(1u, size);
        AD.GetMeasurementChannelInfos(0, 0, out int hardware, out string name, out string unit, out _, out double a, out double b, out message, out code, out hasError);
        Ok();
        Assert.Equal((2, "AD2", "V", 1.0, 0.0), (hardware, name, unit, a, b));
        AD.ClearChannelList(0, out message, out code, out hasError);
        AD.GetChannelListSize(0, out size, out message, out code, out hasError);
        Assert.Equal(0u, size);
    }

    [Fact]
    public void ChannelList_OutOfRangeChannelOrGain_Fails()
    {
        // Channel 8 is one past the allowed 0 to 7 and fails with -3, the code these tests pair
        // with a bad channel or index; gain 4 below fails with -5, their code for a bad value.
        var shown = Dialogs.Answer(() => AD.AddChannelToList(0, 8, 1, 0, 1, out _, out message, out code, out hasError));
        Assert.Equal((true, "AD channel 8 is out of range (0 to 7).", -3), (hasError, message, code));
        Assert.Contains("AD.AddChannelToList", shown.Single());
        Dialogs.Answer(() => AD.AddChannelToList(0, 0, 1, 4, 1, out _, out message, out code, out hasError));
        Assert.Equal((true, -5), (hasError, code));
        Dialogs.Answer(() => AD.GetMeasurementChannelInfos(0, 99, out _, out _, out _, out _, out _, out _, out message, out code, out hasError));
        Assert.Equal((true, -3), (hasError, code));
    }

    [Fact]
    public void SampleRate()
    {
        AD.SetFrequency(0, 5000, out message, out code, out hasError);
        Ok();
        AD.GetFrequency(0, out double rate, out message, out code, out hasError);
        Assert.Equal(5000, rate);
        // 200000 Hz is twice the 100000 Hz AD rate that CardTests expects card 0 to report.
        Dialogs.Answer(() => AD.SetFrequency(0, 200000, out message, out code, out hasError));
        Assert.Equal((true, -5), (hasError, code));
    }

    [Fact]
    public void BufferedMeasurement()
    {
        AD.ClearChannelList(0, out message, out code, out hasError);
        DA.WriteChannelVoltage(0, 0, 2.5, out message, out code, out hasError);
        object ad0 = NewChannel(0);
        // Channel 4 uses gain 1 and bipolar 0, so the same 2.5 V is expected as raw 32768, where
        // entry 0 gives 8192.
        NewChannel(4, 1, 0);
        AD.SetFrequency(0, 10000, out message, out code, out hasError);
        DateTime before = DateTime.Now;
        AD.StartMeasure(0, out message, out code, out hasError);
        Ok();
        // At 10000 Hz, 30 ms yields about 300 samples; the lower bound of 100 allows for timer
        // slack.
        Thread.Sleep(30);

        AD.GetNumberOfValues(0, out uint available, out message, out code, out hasError);
        AD.GetStreamPipeLevel(0, out double level, out message, out code, out hasError);
        Assert.InRange(available, 100u, 100000u);
        // The bounds take the level as percent of 100000 samples, so 300 available give 0.3; the
        // extra 0.5 covers samples arriving between the two calls.
        Assert.InRange(level, available / 1000.0, available / 1000.0 + 0.5);

        AD.ReadData(0, 0, 50, out double[] scaled, out int[] raw, out DateTime t0, out double dt, out uint read, out message, out code, out hasError);
        Ok();
        Assert.Equal(50u, read);
        Assert.All(scaled, v => Assert.Equal(2.5, v));
        Assert.All(raw, v => Assert.Equal(8192, v));
        Assert.InRange(t0, before, DateTime.Now);
        Assert.Equal(0.0001, dt);

        // Hardware channel 4 is entry 1, so this read and the list-index read below return the
        // same channel.
        AD.ReadData_ByHWChannelNumber(0, 4, 5, out scaled, out raw, out _, out _, out read, out message, out code, out hasError);
        Ok();
        Assert.Equal((5u, 2.5, 32768), (read, Math.Round(scaled[0], 3), raw[0]));
        AD.ReadData_ByChannelListIndex(0, 1, 5, out scaled, out _, out _, out _, out read, out message, out code, out hasError);
        Assert.Equal((5u, 2.5), (read, Math.Round(scaled[4], 3)));
        AD.ReadData_ByChannelListIndex_ReturnLastValueOnly(0, 0, 5, out double last, out int lastRaw, out _, out _, out read, out message, out code, out hasError);
        Assert.Equal((5u, 2.5, 8192), (read, last, lastRaw));
        // Requesting far more than was buffered drains entry 0; 50 + 5 values were already read
        // from it, so at least available - 55 remain, and the bound allows 60.
        AD.ReadData_ByReference(ad0, 1000000, out scaled, out _, out _, out _, out read, out message, out code, out hasError);
        Ok();
        Assert.InRange(read, available - 60, 100000u);

        // Stopping by a channel reference is expected to stop the AD measurement of the whole
        // card, as the running flag shows; later it is stopped again by card ID.
        AD.StopMeasure(ad0, out message, out code, out hasError);
        Ok();
        Card.GetMeasurementState(0, out bool running, out _, out _, out _, out _, out _, out message, out code, out hasError);
        Assert.False(running);
        AD.StartMeasure(ad0, out message, out code, out hasError);
        Card.GetMeasurementState(0, out running, out _, out _, out _, out _, out _, out message, out code, out hasError);
        Assert.True(running);
        AD.StopMeasure(0, out message, out code, out hasError);
        Ok();
    }

    [Fact]
    public void BufferedMeasurement_ReadBeforeStartOrWrongReference_Fails()
    {
        AD.ClearChannelList(0, out message, out code, out hasError);
        NewChannel(0);
        AD.StopMeasure(0, out message, out code, out hasError);
        var shown = Dialogs.Answer(() => AD.ReadData(0, 0, 10, out _, out _, out _, out _, out _, out message, out code, out hasError));
        Assert.Equal((true, "The measurement is not started.", -6), (hasError, message, code));
        Assert.Contains("AD.ReadData", shown.Single());

        // A DA channel's reference given to an AD read fails with -4, the wrong-reference code.
        DA.AddChannelToList(0, 0, out object daChannel, out message, out code, out hasError);
        Dialogs.Answer(() => AD.ReadData_ByReference(daChannel, 10, out _, out _, out _, out _, out _, out message, out code, out hasError));
        Assert.Equal((true, -4), (hasError, code));
        Dialogs.Answer(() => AD.ReadData_ByHWChannelNumber(0, 6, 10, out _, out _, out _, out _, out _, out message, out code, out hasError));
        Assert.Equal((true, -3), (hasError, code));
        DA.ClearChannelList(0, out message, out code, out hasError);
    }

    [Fact]
    public void SingleReads_RawCodesFollowGainAndPolarity()
    {
        DA.WriteChannelVoltage(0, 1, 2.0, out message, out code, out hasError);
        // At gain 2 the volts still read 2.0 to three places; the raw codes checked next vary with
        // gain and polarity.
        AD.ReadSingleVoltage(0, 1, 1, 2, 1, out double volts, out message, out code, out hasError);
        Ok();
        Assert.Equal(2.0, volts, 3);
        AD.ReadSingleValue(0, 5, 1, 0, 0, out int unipolar, out message, out code, out hasError);
        Ok();
        Assert.Equal(13107, unipolar);
        // At gain 3 the signed code stops at 32767, the largest 16-bit value.
        AD.ReadSingleValue(0, 5, 1, 3, 1, out int clipped, out message, out code, out hasError);
        Assert.Equal(32767, clipped);
        DA.WriteChannelVoltage(0, 1, -2.0, out message, out code, out hasError);
        AD.ReadSingleValue(0, 1, 1, 0, 0, out int belowRange, out message, out code, out hasError);
        Assert.Equal(0, belowRange);
    }

    [Fact]
    public void IEPE()
    {
        DA.WriteChannelVoltage(0, 3, 0.5, out message, out code, out hasError);
        // With IEPE on, channel 3 is expected to read the 0.5 V as 5.0 V; Reset_ALL_IEPE turns it
        // off, so the second read gives 0.5 V again.
        AD.SetIEPE(0, 3, 1, true, out message, out code, out hasError);
        Ok();
        AD.ReadSingleVoltage(0, 3, 1, 0, 1, out double amplified, out message, out code, out hasError);
        AD.Reset_ALL_IEPE(0, out message, out code, out hasError);
        Ok();
        AD.ReadSingleVoltage(0, 3, 1, 0, 1, out double plain, out message, out code, out hasError);
        Assert.Equal((5.0, 0.5), (Math.Round(amplified, 3), Math.Round(plain, 3)));
        Dialogs.Answer(() => AD.SetIEPE(0, 3, 2, false, out message, out code, out hasError));
        Assert.Equal((true, -5), (hasError, code));
    }
}
