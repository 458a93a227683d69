using System.Linq;
using System.Threading;
using ValdaTia;
using Xunit;

public class DATests
{
    string message; int code; bool hasError;

    void Ok() => Assert.False(hasError, message);

    [Fact]
    public void ChannelList()
    {
        DA.ClearChannelList(0, out message, out code, out hasError);
        DA.AddChannelToList(0, 3, out object reference, out message, out code, out hasError);
        Ok();
        Assert.NotNull(reference);
        DA.GetChannelListSize(0, out uint size, out message, out code, out hasError);
        Assert.Equal(1u, size);
        DA.GetFifoState(0, 3, out uint inFifo, out message, out code, out hasError);
        Ok();
        DA.WriteScaledData(0, 0, new[] { 1.0, 2.0 }, 0, out _, out message, out code, out hasError);
        DA.GetFifoState(0, 3, out uint after, out message, out code, out hasError);
        // Writing to list index 0 (DA3) adds each value to that channel's FIFO.
        Assert.Equal(inFifo + 2, after);
        DA.ClearChannelList(0, out message, out code, out hasError);
        DA.GetChannelListSize(0, out size, out message, out code, out hasError);
        Assert.Equal(0u, size);
        Dialogs.Answer(() => DA.AddChannelToList(0, 4, out _, out message, out code, out hasError));
        Assert.Equal((true, -3), (hasError, code));
    }

    [Fact]
    public void BufferedOutput_PlaysTheFifoInTurn()
    {
        Card.ClearAllChannelLists(0, out message, out code, out hasError);
        DA.AddChannelToList(0, 2, out _, out message, out code, out hasError);
        DA.SetFrequency(0, 2000, out message, out code, out hasError);
        Ok();
        DA.GetFrequency(0, out double rate, out message, out code, out hasError);
        Assert.Equal(2000, rate);
        DA.GetFifoState(0, 2, out uint before, out message, out code, out hasError);
        DA.WriteScaledData(0, 0, new[] { 1.25, 2.5 }, 0, out uint scaledWritten, out message, out code, out hasError);
        Ok();
        // 16384 is half of 32768, which is 5.0 V on the ±10 V range.
        DA.WriteRawData(0, 0, new[] { 16384 }, 1, out uint rawWritten, out message, out code, out hasError);
        Ok();
        Assert.Equal((2u, 1u), (scaledWritten, rawWritten));
        Assert.Equal(0u, before);

        AD.AddChannelToList(0, 6, 1, 0, 1, out _, out message, out code, out hasError);
        AD.SetFrequency(0, 10000, out message, out code, out hasError);
        DA.StartOutput(0, out message, out code, out hasError);
        Ok();
        Card.StartMeasure(0, out message, out code, out hasError);
        Thread.Sleep(10);
        AD.ReadData(0, 0, 6, out double[] played, out _, out _, out _, out _, out message, out code, out hasError);
        DA.StopOutput(0, out message, out code, out hasError);
        Ok();
        Card.StopMeasure(0, out message, out code, out hasError);
        // AD6 follows DA2. The FIFO's three values, 1.25, 2.5 and 5.0 (the raw 16384), play in
        // turn and repeat.
        Assert.Equal(new[] { 1.25, 2.5, 5.0, 1.25, 2.5, 5.0 }, played);
        Card.GetMeasurementState(0, out _, out _, out bool output, out _, out _, out _, out message, out code, out hasError);
        Assert.False(output);
        Card.ClearAllChannelLists(0, out message, out code, out hasError);

        // The lists were cleared, so index 0 no longer exists and the call fails with -3.
        Dialogs.Answer(() => DA.WriteScaledData(0, 0, new[] { 1.0 }, 0, out _, out message, out code, out hasError));
        Assert.Equal((true, -3), (hasError, code));
    }

    [Fact]
    public void DirectOutput()
    {
        DA.WriteChannelVoltage(0, 1, -3.75, out message, out code, out hasError);
        Ok();
        // AD5 follows DA1, since 5 mod 4 is 1.
        AD.ReadSingleVoltage(0, 5, 1, 0, 1, out double volts, out message, out code, out hasError);
        Assert.Equal(-3.75, volts);
        DA.WriteChannelRaw(0, 1, -16384, out message, out code, out hasError);
        Ok();
        AD.ReadSingleValue(0, 1, 1, 0, 1, out int raw, out message, out code, out hasError);
        // At gain 0, bipolar, the raw code comes back unchanged.
        Assert.Equal(-16384, raw);

        var shown = Dialogs.Answer(() => DA.WriteChannelVoltage(0, 1, 10.5, out message, out code, out hasError));
        // The output range is ±10 V, and the dialog repeats the value.
        Assert.Equal((true, "Voltage 10.5 V is out of range (-10 to 10 V).", -5), (hasError, message, code));
        Assert.Contains("10.5", shown.Single());
        Dialogs.Answer(() => DA.WriteChannelRaw(0, 4, 0, out message, out code, out hasError));
        Assert.Equal((true, -3), (hasError, code));
    }
}
