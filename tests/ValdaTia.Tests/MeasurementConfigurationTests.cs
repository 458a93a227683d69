using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ValdaTia;
using Xunit;

public class MeasurementConfigurationTests
{
    string message; int code; bool hasError;

    void Ok() => Assert.False(hasError, message);

    static string TempFile() => Path.Combine(Path.GetTempPath(), "ValdaTia.Tests." + Guid.NewGuid().ToString("N") + ".xml");

    object DeviceSettings(uint cardID)
    {
        MeasurementConfiguration.GetDeviceProperties(cardID, out object properties, out message, out code, out hasError);
        Ok();
        MeasurementConfiguration.CreateDeviceSettings(properties, out object settings, out message, out code, out hasError);
        Ok();
        return settings;
    }

    string Describe(object settings)
    {
        MeasurementConfiguration.GetHumanReadableDeviceSettingsDescription(settings, out string description, out message, out code, out hasError);
        Ok();
        return description;
    }

    [Fact]
    public void Properties_ToTextAndDiskAndBack()
    {
        MeasurementConfiguration.GetDeviceProperties(1, out object device, out message, out code, out hasError);
        Ok();
        MeasurementConfiguration.SerializeDeviceProperties(device, out string deviceText, out message, out code, out hasError);
        Ok();
        Assert.Contains("<SerialNumber>SIM0001</SerialNumber>", deviceText);
        MeasurementConfiguration.DeSerializeDeviceProperties(deviceText, out object deviceAgain, out message, out code, out hasError);
        Ok();
        string file = TempFile();
        MeasurementConfiguration.SaveDevicePropertiesToDisk(file, deviceAgain, out message, out code, out hasError);
        Ok();
        MeasurementConfiguration.LoadDevicePropertiesFromDisk(file, out object deviceLoaded, out message, out code, out hasError);
        Ok();
        MeasurementConfiguration.SerializeDeviceProperties(deviceLoaded, out string deviceTextAgain, out message, out code, out hasError);
        Assert.Equal(deviceText, deviceTextAgain);

        MeasurementConfiguration.GetMAIProperties(out object mai, out message, out code, out hasError);
        Ok();
        MeasurementConfiguration.SerializeMAIProperties(mai, out string maiText, out message, out code, out hasError);
        MeasurementConfiguration.DeSerializeMAIProperties(maiText, out object maiAgain, out message, out code, out hasError);
        Ok();
        MeasurementConfiguration.SaveMAIPropertiesToDisk(file, maiAgain, out message, out code, out hasError);
        Ok();
        MeasurementConfiguration.LoadMAIPropertiesFromDisk(file, out object maiLoaded, out message, out code, out hasError);
        Ok();
        MeasurementConfiguration.GetIncludedCardIDs(maiLoaded, out uint[] ids, out message, out code, out hasError);
        Assert.Equal(new uint[] { 0, 1 }, ids.Take(2));

        Dialogs.Answer(() => MeasurementConfiguration.DeSerializeMAIProperties(deviceText, out _, out message, out code, out hasError));
        Assert.Equal((true, "The text is not MAIProperties.", -8), (hasError, message, code));
        Dialogs.Answer(() => MeasurementConfiguration.SerializeMAIProperties(device, out _, out message, out code, out hasError));
        Assert.Equal((true, -4), (hasError, code));
    }

    [Fact]
    public void Settings_ToTextAndDiskAndBack()
    {
        object settings = DeviceSettings(0);
        Assert.Equal("Card 0 (SIM0000)|AD frequency: 1000 Hz|AD channel 0: gain x1, bipolar", string.Join("|", Describe(settings).Split('\n').Take(3).Select(l => l.Trim())));
        MeasurementConfiguration.SerializeDeviceSettings(settings, out string text, out message, out code, out hasError);
        Ok();
        MeasurementConfiguration.DeSerializeDeviceSettings(text, out object again, out message, out code, out hasError);
        Ok();
        string file = TempFile();
        MeasurementConfiguration.SaveDeviceSettingsToDisk(file, again, out message, out code, out hasError);
        Ok();
        MeasurementConfiguration.LoadDeviceSettingsFromDisk(file, out object loaded, out message, out code, out hasError);
        Ok();
        Assert.Equal(Describe(settings), Describe(loaded));

        string maiText = "<MAISettings><Devices>" + text.Substring(text.IndexOf("<DeviceSettings")) + "</Devices></MAISettings>";
        MeasurementConfiguration.DeSerializeMAISettings(maiText, out object mai, out message, out code, out hasError);
        Ok();
        MeasurementConfiguration.SaveMAISettingsToDisk(file, mai, out message, out code, out hasError);
        Ok();
        MeasurementConfiguration.LoadMAISettingsFromDisk(file, out object maiLoaded, out message, out code, out hasError);
        Ok();
        MeasurementConfiguration.SerializeMAISettings(maiLoaded, out string maiTextAgain, out message, out code, out hasError);
        Ok();
        Assert.Contains("<SerialNumber>SIM0000</SerialNumber>", maiTextAgain);
        MeasurementConfiguration.GetIncludedCardIDs(maiLoaded, out uint[] ids, out message, out code, out hasError);
        Assert.Equal(new uint[] { 0 }, ids);

        var shown = Dialogs.Answer(() => MeasurementConfiguration.LoadDeviceSettingsFromDisk(file + ".none", out _, out message, out code, out hasError));
        Assert.Equal((true, -9), (hasError, code));
        Assert.Contains("MeasurementConfiguration.LoadDeviceSettingsFromDisk", shown.Single());
        Dialogs.Answer(() => MeasurementConfiguration.DeSerializeDeviceSettings(maiText, out _, out message, out code, out hasError));
        Assert.Equal((true, -8), (hasError, code));
        Dialogs.Answer(() => MeasurementConfiguration.GetIncludedCardIDs("text", out _, out message, out code, out hasError));
        Assert.Equal((true, -4), (hasError, code));
    }

    [Fact]
    public void Apply_SetsTheADChannelListAndFrequency()
    {
        MeasurementConfiguration.SerializeDeviceSettings(DeviceSettings(0), out string text, out message, out code, out hasError);
        int channels = text.IndexOf("<ADChannels>");
        text = text.Replace("<ADFrequency>1000</ADFrequency>", "<ADFrequency>2500</ADFrequency>")
            .Substring(0, channels) + "<ADChannels><ADChannelSettings><Channel>6</Channel><Gain>2</Gain><Bipolar>false</Bipolar></ADChannelSettings></ADChannels></DeviceSettings>";
        MeasurementConfiguration.DeSerializeDeviceSettings(text, out object settings, out message, out code, out hasError);
        Ok();
        MeasurementConfiguration.ApplyDeviceSettings(0, settings, out message, out code, out hasError);
        Ok();
        AD.GetChannelListSize(0, out uint size, out message, out code, out hasError);
        AD.GetFrequency(0, out double rate, out message, out code, out hasError);
        AD.GetMeasurementChannelInfos(0, 0, out int hardware, out _, out _, out _, out _, out _, out message, out code, out hasError);
        Assert.Equal((1u, 2500.0, 6), (size, rate, hardware));

        MeasurementConfiguration.DeSerializeMAISettings("<MAISettings><Devices>" + text.Substring(text.IndexOf("<DeviceSettings")) + "</Devices></MAISettings>", out object mai, out message, out code, out hasError);
        AD.ClearChannelList(0, out message, out code, out hasError);
        MeasurementConfiguration.ApplySettings(mai, out uint[] ids, out message, out code, out hasError);
        Ok();
        AD.GetChannelListSize(0, out size, out message, out code, out hasError);
        Assert.Equal(new uint[] { 0 }, ids);
        Assert.Equal(1u, size);
        AD.ClearChannelList(0, out message, out code, out hasError);

        Dialogs.Answer(() => MeasurementConfiguration.ApplyDeviceSettings(1, settings, out message, out code, out hasError));
        Assert.Equal((true, -2), (hasError, code));
        Dialogs.Answer(() => MeasurementConfiguration.ApplySettings(settings, out ids, out message, out code, out hasError));
        Assert.Equal((true, -4), (hasError, code));
    }

    [Fact]
    public void Editors_ReturnTheEditedSettingsOnOK()
    {
        MeasurementConfiguration.GetDeviceProperties(0, out object properties, out message, out code, out hasError);
        bool cancelled = true; object written = null; bool fileMenu = false;
        var shown = Dialogs.Answer(() => MeasurementConfiguration.EditOrCreateDeviceSettings(properties, null, "Device settings", true, out cancelled, out written, out message, out code, out hasError), form =>
        {
            var grid = form.Controls.OfType<PropertyGrid>().Single();
            grid.SelectedObject.GetType().GetProperty("ADFrequency").SetValue(grid.SelectedObject, 2000.0);
            fileMenu = form.MainMenuStrip?.Items[0].Text == "File";
            Dialogs.Click(form, "OK");
        });
        Ok();
        Assert.Equal("Device settings", shown.Single().Split('\n')[0]);
        Assert.True(fileMenu);
        Assert.False(cancelled);
        Assert.Contains("AD frequency: 2000 Hz", Describe(written));

        object edited = written;
        Dialogs.Answer(() => MeasurementConfiguration.EditOrCreateDeviceSettings(properties, edited, "Device settings", false, out cancelled, out written, out message, out code, out hasError), form =>
        {
            fileMenu = form.MainMenuStrip != null;
            Dialogs.Click(form, "Cancel");
        });
        Ok();
        Assert.Equal((true, null, false), (cancelled, written, fileMenu));

        MeasurementConfiguration.GetMAIProperties(out object mai, out message, out code, out hasError);
        Dialogs.Answer(() => MeasurementConfiguration.EditOrCreateMAISettings(mai, null, "MAI settings", out cancelled, out written, out message, out code, out hasError), form => Dialogs.Click(form, "OK"));
        Ok();
        MeasurementConfiguration.GetIncludedCardIDs(written, out uint[] ids, out message, out code, out hasError);
        Assert.Equal(new uint[] { 0, 1 }, ids.Take(2));
    }
}
