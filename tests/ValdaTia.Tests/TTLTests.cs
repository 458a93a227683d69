/*
 * Tests the TTL API on card 0, where each call reports through out parameters message, code and
 * hasError that land in shared fields checked by Ok. DigitalIO sets bits 8–15 as outputs, checks
 * port and bit round trips, card info and two error codes. BufferedTTL samples port 1 through a
 * channel list at a set frequency between Card.StartMeasure and Card.StopMeasure. Calls that fail
 * are wrapped in Dialogs.Answer.
 */
using System.Linq;
using System.Threading;
using ValdaTia;
using Xunit;

public class TTLTests
{
    /// <summary>
    /// Overwritten by every TTL call, so each check sees only the latest call's outcome.
    /// </summary>
    string message; int code; bool hasError;

    void Ok() => Assert.False(hasError, message);

    /// <summary>
    /// Direction 1 makes a bit an output, as GetChannelDirection later returns 1 for bit 9.
    /// </summary>
    void Outputs(params uint[] bits)
    {
        foreach (uint bit in bits)
        {
            TTL.SetChannelDirection(0, bit, 1, out message, out code, out hasError);
            Ok();
        }
    }

    [Fact]
    public void DigitalIO()
    {
        Outputs(8, 9, 10, 11, 12, 13, 14, 15);
        // Bit 7 becomes an input so the later WriteBit on it fails.
        TTL.SetChannelDirection(0, 7, 0, out message, out code, out hasError);
        TTL.GetChannelDirection(0, 9, out uint direction, out message, out code, out hasError);
        Ok();
        Assert.Equal(1u, direction);
        // Port 1 covers bits 8–15, so bit 9 is bit 1 of this port.
        TTL.WritePort(0, 1, 0xA5, out message, out code, out hasError);
        Ok();
        TTL.ReadPort(0, 1, out uint port, out message, out code, out hasError);
        Assert.Equal(0xA5u, port);
        TTL.WriteBit(0, 9, 1, out message, out code, out hasError);
        TTL.ReadBit(0, 9, out uint bit, out message, out code, out hasError);
        Ok();
        // Setting bit 9 adds 0x02 to 0xA5, giving 0xA7.
        TTL.ReadPort(0, 1, out port, out message, out code, out hasError);
        Assert.Equal((1u, 0xA7u), (bit, port));
        TTL.GetInfos(0, out uint ports, out uint width, out uint inputs, out uint outputs, out message, out code, out hasError);
        Ok();
        Assert.Equal((2u, 8u), (ports, width));
        Assert.Equal(16u, inputs + outputs);
        Assert.InRange(outputs, 8u, 15u);

        // Writing the input bit 7 fails with code -7, and the single shown text names
        // TTL.WriteBit.
        var shown = Dialogs.Answer(() => TTL.WriteBit(0, 7, 1, out message, out code, out hasError));
        Assert.Equal((true, "TTL bit 7 is set as input.", -7), (hasError, message, code));
        Assert.Contains("TTL.WriteBit", shown.Single());
        // Bit 16 is past the 16 bits GetInfos reports, giving code -3.
        Dialogs.Answer(() => TTL.SetChannelDirection(0, 16, 1, out message, out code, out hasError));
        Assert.Equal((true, -3), (hasError, code));
    }

    [Fact]
    public void BufferedTTL()
    {
        Outputs(8, 9, 10, 11, 12, 13, 14, 15);
        TTL.WritePort(0, 1, 0x3C, out message, out code, out hasError);
        TTL.ClearChannelList(0, out message, out code, out hasError);
        // One 8-bit entry for port 1 gives a list size of 1 and a 1-byte burst.
        TTL.AddChannelToList(0, 1, 0, 8, out object reference, out message, out code, out hasError);
        Ok();
        TTL.GetChannelListSize(0, out uint size, out message, out code, out hasError);
        TTL.GetBurstSizeInBytes(0, out uint burst, out message, out code, out hasError);
        Assert.Equal((1u, 1u), (size, burst));
        TTL.SetFrequency(0, 10000, out message, out code, out hasError);
        Ok();
        TTL.GetFrequency(0, out double rate, out message, out code, out hasError);
        Assert.Equal(10000, rate);

        Card.StartMeasure(0, out message, out code, out hasError);
        // At 10000 values per second, 20 ms yields about 200 values; the 100 to 100000 range
        // allows for timing slack.
        Thread.Sleep(20);
        TTL.GetNumberOfValues(0, out uint available, out message, out code, out hasError);
        Ok();
        TTL.GetStreamPipeLevel(0, out double level, out message, out code, out hasError);
        Ok();
        Assert.InRange(available, 100u, 100000u);
        Assert.True(level > 0);
        TTL.ReadData(0, 10, out byte[] data, out message, out code, out hasError);
        Ok();
        Card.StopMeasure(0, out message, out code, out hasError);
        // The port holds 0x3C throughout, so every sampled byte equals it.
        Assert.Equal(Enumerable.Repeat((byte)0x3C, 10), data);

        // Once StopMeasure has run, ReadData fails with code -6.
        Dialogs.Answer(() => TTL.ReadData(0, 10, out data, out message, out code, out hasError));
        Assert.Equal((true, -6), (hasError, code));
        TTL.ClearChannelList(0, out message, out code, out hasError);
    }
}
