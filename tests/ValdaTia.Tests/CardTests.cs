/*
 * Exercises the ValdaTia Card functions: finding, opening and closing devices, remote devices,
 * measurement tasks and channel overviews, card information, private flash data, audio switches
 * and multi-channel DA output. Card 0 is shared with the other test classes, so a test clears
 * channel lists first. It also undoes settings such as differential mode or the high-pass filter
 * before asserting. As in the other test classes, failing calls run inside Dialogs.Answer and are
 * judged by the code and message left in the shared fields.
 */
using System;
using System.Linq;
using System.Threading;
using ValdaTia;
using Xunit;

public class CardTests
{
    /// <summary>
    /// Each call overwrites these outputs, so assertions read them before the next call.
    /// </summary>
    string message; int code; bool hasError;

    void Ok() => Assert.False(hasError, message);

    [Fact]
    public void FindDevices()
    {
        Card.GetFirstDevice(out int first, out message, out code, out hasError);
        Ok();
        Assert.Equal(0, first);
        Card.GetInstalledDevicesSerialNumbers(out string[] serials, out message, out code, out hasError);
        // Take(2) checks only the first two serials, so other devices in the list don't matter.
        Assert.Equal(new[] { "SIM0000", "SIM0001" }, serials.Take(2));
        Card.GetCardIDBySerial("SIM0001", out int id, out message, out code, out hasError);
        Ok();
        Assert.Equal(1, id);
    }

    [Fact]
    public void OpenAndClose()
    {
        Card.OpenDevice(1, out message, out code, out hasError);
        Ok();
        Card.IsDeviceOpen(1, out bool open, out message, out code, out hasError);
        Assert.True(open);
        Card.CloseDevice(1, out message, out code, out hasError);
        Card.IsDeviceOpen(1, out open, out message, out code, out hasError);
        Assert.False(open);

        // Card 1 was just closed, so the write fails with -2 and one dialog; card 1 stays closed
        // afterwards.
        var shown = Dialogs.Answer(() => DA.WriteChannelVoltage(1, 0, 1.0, out message, out code, out hasError));
        Assert.True(hasError);
        Assert.Equal(("Card 1 is not open.", -2), (message, code));
        Assert.Single(shown);
    }

    [Fact]
    public void RemoteDevices()
    {
        Card.ConnectRemoteDevice("127.0.0.1", 5000, out int byAddress, out message, out code, out hasError);
        Ok();
        Card.GetCardVersionInfos((uint)byAddress, out _, out _, out _, out string name, out _, out _, out _, out _, out _, out _, out _, out _, out _, out message, out code, out hasError);
        // The name is expected to carry the address and port the device was connected with.
        Assert.Contains("127.0.0.1:5000", name);

        MeasurementConfiguration.GetDeviceProperties((uint)byAddress, out object properties, out message, out code, out hasError);
        MeasurementConfiguration.CreateDeviceSettings(properties, out object settings, out message, out code, out hasError);
        // The same device can also be reached by settings built from its properties, and by their
        // serialized text; each of the three connections gets its own card ID.
        Card.ConnectRemoteDevice(settings, out int bySettings, out message, out code, out hasError);
        Ok();
        MeasurementConfiguration.SerializeDeviceSettings(settings, out string text, out message, out code, out hasError);
        Card.ConnectRemoteDevice(text, out int byText, out message, out code, out hasError);
        Ok();
        Assert.Equal(3, new[] { byAddress, bySettings, byText }.Distinct().Count());

        Card.DisconnectRemoteDevice((uint)bySettings, out message, out code, out hasError);
        Card.DisconnectRemoteDevice((uint)byText, out message, out code, out hasError);
        Ok();
        // A disconnected ID gives -1, not the -2 seen for a closed card.
        Dialogs.Answer(() => Card.IsDeviceOpen((uint)byText, out _, out message, out code, out hasError));
        Assert.Equal((true, -1), (hasError, code));
        Card.ConnectRemoteDevices(out uint again, out message, out code, out hasError);
        Ok();
        Assert.Equal(2u, again);
    }

    [Fact]
    public void RemoteDevice_BadAddressOrPortOrLocalCard_Fails()
    {
        Dialogs.Answer(() => Card.ConnectRemoteDevice("not an address", 5000, out _, out message, out code, out hasError));
        Assert.Equal((true, -5), (hasError, code));
        // 70000 exceeds 65535, the largest TCP port, so it is a bad value, -5.
        Dialogs.Answer(() => Card.ConnectRemoteDevice("127.0.0.1", 70000, out _, out message, out code, out hasError));
        Assert.Equal((true, -5), (hasError, code));
        // Card 0 is a local card, so disconnecting it as a remote device fails with -10.
        Dialogs.Answer(() => Card.DisconnectRemoteDevice(0, out message, out code, out hasError));
        Assert.Equal((true, -10), (hasError, code));
    }

    [Fact]
    public void MeasurementTask()
    {
        Card.ClearAllChannelLists(0, out message, out code, out hasError);
        // The last argument is the differential switch that the next test sets to true; false
        // keeps all 8 AD channels.
        Card.ConfigCard(0, 0, 0, false, out message, out code, out hasError);
        Ok();
        Card.SetRunningMode(0, 3, out message, out code, out hasError);
        Ok();
        Card.SetStreamingMode(0, true, out message, out code, out hasError);
        Ok();
        AD.AddChannelToList(0, 5, 1, 0, 1, out _, out message, out code, out hasError);
        Card.ConfigMeasure(0, out message, out code, out hasError);
        Ok();
        Card.StartMeasure(0, out message, out code, out hasError);
        Ok();
        // With an AD channel configured and started, AD and counters are expected to run and only
        // AD to be configured; DA neither runs nor is configured.
        Card.GetMeasurementState(0, out bool ad, out bool ct, out bool da, out bool adConfigured, out bool ctConfigured, out bool daConfigured, out message, out code, out hasError);
        Assert.Equal((true, true, false, true, false, false), (ad, ct, da, adConfigured, ctConfigured, daConfigured));
        Card.StopMeasure(0, out message, out code, out hasError);
        // Clearing all lists is expected to stop and unconfigure the AD task and empty its list.
        Card.ClearAllChannelLists(0, out message, out code, out hasError);
        Card.GetMeasurementState(0, out ad, out ct, out da, out adConfigured, out ctConfigured, out daConfigured, out message, out code, out hasError);
        Assert.Equal((false, false), (ad, adConfigured));
        AD.GetChannelListSize(0, out uint size, out message, out code, out hasError);
        Assert.Equal(0u, size);
    }

    [Fact]
    public void ConfigCard_Differential_HalvesTheADChannels()
    {
        Card.ClearAllChannelLists(0, out message, out code, out hasError);
        Card.ConfigCard(0, 0, 0, true, out message, out code, out hasError);
        Card.GetCardAttributeInfos(0, out _, out _, out int adChannels, out _, out _, out _, out _, out _, out _, out _, out _, out _, out message, out code, out hasError);
        // With 4 channels, 0 to 3, channel 5 fails with -3.
        var shown = Dialogs.Answer(() => AD.AddChannelToList(0, 5, 1, 0, 1, out _, out message, out code, out hasError));
        // Differential mode is undone before any assertion, so a failure can't leave card 0 with 4
        // AD channels; the discards keep code and hasError from the call above for the checks.
        Card.ConfigCard(0, 0, 0, false, out _, out _, out _);
        Assert.Equal(4, adChannels);
        Assert.Equal((true, -3), (hasError, code));
        Assert.Contains("AD channel 5 is out of range", shown.Single());
        // Running mode 3 was accepted in MeasurementTask; 4 fails with -5.
        Dialogs.Answer(() => Card.SetRunningMode(0, 4, out message, out code, out hasError));
        Assert.Equal((true, -5), (hasError, code));
    }

    [Fact]
    public void ChannelOverview()
    {
        Card.ClearAllChannelLists(0, out message, out code, out hasError);
        AD.AddChannelToList(0, 3, 1, 0, 1, out _, out message, out code, out hasError);
        DA.AddChannelToList(0, 2, out _, out message, out code, out hasError);
        // The frequency counter gets true as its last argument and the period counter false;
        // below, the first is listed with the channels at the AD rate and the second with those at
        // the counter rate.
        Counter.FrequencyCounter(0, 1, 0, 0, true, out _, out message, out code, out hasError);
        Counter.PeriodCounter(0, 2, 0, false, 0, out _, out message, out code, out hasError);
        TTL.AddChannelToList(0, 0, 0, 8, out _, out message, out code, out hasError);

        Card.GetMeasurementChannels_All(0, out uint[] ad, out uint[] da, out uint[] ctSynced, out uint[] ctOther, out bool ttl, out message, out code, out hasError);
        Ok();
        // Joining all five outputs into one string checks them in a single assertion: AD 3, DA 2,
        // counter 1 at the AD rate, counter 2 otherwise, and TTL present.
        Assert.Equal("3|2|1|2|True", string.Join("|", string.Join(",", ad), string.Join(",", da), string.Join(",", ctSynced), string.Join(",", ctOther), ttl));
        Card.GetMeasurementChannels_WithAdFrequency(0, out ad, out ctSynced, out ttl, out message, out code, out hasError);
        Assert.Equal(new[] { 3u }, ad);
        Assert.Equal(new[] { 1u }, ctSynced);
        Card.GetMeasurementChannels_WithCtFrequency(0, out uint[] ct, out message, out code, out hasError);
        Assert.Equal(new[] { 2u }, ct);
        Card.GetOutputChannels(0, out da, out message, out code, out hasError);
        Assert.Equal(new[] { 2u }, da);
        Card.ClearAllChannelLists(0, out message, out code, out hasError);
    }

    [Fact]
    public void CardInformation()
    {
        Card.GetCardAttributeInfos(0, out int adWidth, out int adRate, out int adChannels, out int daWidth, out _, out int daChannels, out int ctWidth, out _, out int ctChannels, out _, out _, out int ttlChannels, out message, out code, out hasError);
        Ok();
        // 16-bit AD at 100000 Hz on 8 channels, 16-bit DA on 4, 32-bit counters on 4, and 16 TTL
        // channels.
        Assert.Equal((16, 100000, 8, 16, 4, 32, 4, 16), (adWidth, adRate, adChannels, daWidth, daChannels, ctWidth, ctChannels, ttlChannels));
        Card.GetCardVersionInfos(0, out _, out _, out string serial, out _, out _, out _, out _, out _, out _, out _, out _, out _, out _, out message, out code, out hasError);
        Assert.Equal("SIM0000", serial);
        Card.GetHW_SW_Extensions(0, out uint hardware, out _, out message, out code, out hasError);
        Ok();
        Assert.NotEqual(0u, hardware);
        Card.IsUSBHighSpeed(0, out bool highSpeed, out message, out code, out hasError);
        Assert.True(highSpeed);
    }

    [Fact]
    public void PrivateFlashData()
    {
        Card.PrivateFlashDataWrite(0, new byte[] { 1, 2, 3 }, out message, out code, out hasError);
        Ok();
        byte[] content = new byte[64];
        // Reads back into a 64-byte buffer passed by ref; the three bytes written come first, then
        // 0.
        Card.PrivateFlashDataRead(0, ref content, out message, out code, out hasError);
        Assert.Equal(new byte[] { 1, 2, 3, 0 }, content.Take(4));
        Card.PrivateFlashDataClear(0, out message, out code, out hasError);
        Card.PrivateFlashDataRead(0, ref content, out message, out code, out hasError);
        // After clearing, all 64 bytes read as 0.
        Assert.All(content, b => Assert.Equal(0, b));

        // A 17-byte write is too long and fails with -3.
        Dialogs.Answer(() => Card.PrivateFlashDataWrite(0, new byte[17], out message, out code, out hasError));
        Assert.Equal((true, -3), (hasError, code));
    }

    [Fact]
    public void AudioSwitches()
    {
        DA.WriteChannelVoltage(0, 0, 2.5, out message, out code, out hasError);
        DA.WriteChannelVoltage(0, 1, -1.25, out message, out code, out hasError);
        Card.Audio_DAToggleMonauralMode(0, true, out message, out code, out hasError);
        Ok();
        // With monaural mode on, AD channel 1 is expected to read DA channel 0's 2.5 V instead of
        // the -1.25 V written to DA channel 1.
        AD.ReadSingleVoltage(0, 1, 1, 0, 1, out double monaural, out message, out code, out hasError);
        Card.Audio_DAToggleMonauralMode(0, false, out message, out code, out hasError);
        AD.ReadSingleVoltage(0, 1, 1, 0, 1, out double stereo, out message, out code, out hasError);
        Assert.Equal((2.5, -1.25), (monaural, stereo));

        Card.Audio_ADToggleHPFilter(0, 0, true, out message, out code, out hasError);
        Ok();
        // The high-pass filter removes the constant 2.5 V on channel 0, so the read gives 0.0; the
        // filter is switched off before the assertion, so a failure leaves it off.
        AD.ReadSingleVoltage(0, 0, 1, 0, 1, out double filtered, out message, out code, out hasError);
        Card.Audio_ADToggleHPFilter(0, 0, false, out message, out code, out hasError);
        Assert.Equal(0.0, filtered);

        Card.Audio_ADToggleHPFilterResponse(0, 1, 6, out message, out code, out hasError);
        Ok();
        Card.Audio_DAToggleLoopbackMode(0, true, out message, out code, out hasError);
        Ok();
        // Response value 6 was accepted above; 7 fails with -5.
        Dialogs.Answer(() => Card.Audio_ADToggleHPFilterResponse(0, 1, 7, out message, out code, out hasError));
        Assert.Equal((true, -5), (hasError, code));
    }

    [Fact]
    public void PutMultipleDAChannels()
    {
        Card.ClearAllChannelLists(0, out message, out code, out hasError);
        // 3 rows of 2 values give 6 written; AD channel 2 then reads 7.5, the last value of the
        // third row.
        Card.PutMultipleDAChannels(0, new double[,] { { 1, 2 }, { 3, 4 }, { 5, 7.5 } }, 2, -1, out uint written, out message, out code, out hasError);
        Ok();
        Assert.Equal(6u, written);
        AD.ReadSingleVoltage(0, 2, 1, 0, 1, out double volts, out message, out code, out hasError);
        Assert.Equal(7.5, volts);

        // A single value with the same argument 2 fails with -3.
        Dialogs.Answer(() => Card.PutMultipleDAChannels(0, new double[,] { { 1 } }, 2, -1, out written, out message, out code, out hasError));
        Assert.Equal((true, -3), (hasError, code));
    }
}
