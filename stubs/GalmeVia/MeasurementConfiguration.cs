// Stand-in for the vendor plugin's GalmeVia.MeasurementConfiguration: properties and settings of the simulated
// cards as plain classes that XmlSerializer writes, and the editors that show them in a PropertyGrid.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;

namespace GalmeVia
{
    public class DeviceProperties
    {
        public uint CardID { get; set; }
        public string SerialNumber { get; set; }
        public string Name { get; set; }
        public int ADChannels { get; set; }
        public int DAChannels { get; set; }
        public int CounterChannels { get; set; }
        public int TTLPorts { get; set; }
        public double MaxSampleRate { get; set; }
    }

    public class MAIProperties
    {
        public List<DeviceProperties> Devices { get; set; } = new List<DeviceProperties>();
    }

    public class ADChannelSettings
    {
        public uint Channel { get; set; }
        public uint Gain { get; set; }
        public bool Bipolar { get; set; } = true;
    }

    public class DeviceSettings
    {
        public uint CardID { get; set; }
        public string SerialNumber { get; set; }
        public string RemoteAddress { get; set; }
        public int RemotePort { get; set; }
        public double ADFrequency { get; set; } = 1000;
        public List<ADChannelSettings> ADChannels { get; set; } = new List<ADChannelSettings>();
    }

    public class MAISettings
    {
        public List<DeviceSettings> Devices { get; set; } = new List<DeviceSettings>();
    }

    internal static class Xml
    {
        public static string Write(object value)
        {
            StringWriter writer = new StringWriter();
            new XmlSerializer(value.GetType()).Serialize(writer, value);
            return writer.ToString();
        }

        public static T Read<T>(string text)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(T));
            try
            {
                using (XmlReader reader = XmlReader.Create(new StringReader(text ?? "")))
                    if (serializer.CanDeserialize(reader))
                        return (T)serializer.Deserialize(reader);
            }
            catch (XmlException) { }
            catch (InvalidOperationException) { }
            throw Sim.Fail(Sim.WrongText, "The text is not " + typeof(T).Name + ".");
        }

        public static T Load<T>(string file)
        {
            Sim.Check(File.Exists(file), Sim.NoFile, "The file " + file + " is not there.");
            return Read<T>(File.ReadAllText(file));
        }

        public static T Copy<T>(T value)
        {
            return Read<T>(Write(value));
        }
    }

    public class MeasurementConfiguration : IMeasurementConfiguration
    {
        static DeviceProperties Properties(SimCard card)
        {
            return new DeviceProperties { CardID = card.ID, SerialNumber = card.Serial, Name = card.RemoteAddress == null ? "Simulated MAI card" : "Simulated MAI remote card",
                ADChannels = card.ADChannels, DAChannels = card.DAValue.Length, CounterChannels = card.PWM.Length, TTLPorts = 2, MaxSampleRate = Sim.MaxRate };
        }

        static DeviceSettings Create(DeviceProperties properties)
        {
            SimCard card;
            Sim.Cards.TryGetValue(properties.CardID, out card);
            DeviceSettings settings = new DeviceSettings { CardID = properties.CardID, SerialNumber = properties.SerialNumber };
            if (card != null && card.RemoteAddress != null)
            {
                settings.RemoteAddress = card.RemoteAddress;
                settings.RemotePort = card.RemotePort;
            }
            for (uint channel = 0; channel < properties.ADChannels; channel++)
                settings.ADChannels.Add(new ADChannelSettings { Channel = channel });
            return settings;
        }

        public void GetDeviceProperties(uint CardID, out object Properties)
        {
            Properties = MeasurementConfiguration.Properties(Sim.Find(CardID));
        }

        public void GetMAIProperties(out object Properties)
        {
            Properties = new MAIProperties { Devices = Sim.Cards.Values.Select(MeasurementConfiguration.Properties).ToList() };
        }

        public void SerializeDeviceProperties(object Properties, out string PropertiesAsText)
        {
            PropertiesAsText = Xml.Write(Sim.Ref<DeviceProperties>(Properties, "device properties"));
        }

        public void SerializeMAIProperties(object Properties, out string PropertiesAsText)
        {
            PropertiesAsText = Xml.Write(Sim.Ref<MAIProperties>(Properties, "MAI properties"));
        }

        public void SerializeDeviceSettings(object Settings, out string SettingsAsText)
        {
            SettingsAsText = Xml.Write(Sim.Ref<DeviceSettings>(Settings, "device settings"));
        }

        public void SerializeMAISettings(object Settings, out string SettingsAsText)
        {
            SettingsAsText = Xml.Write(Sim.Ref<MAISettings>(Settings, "MAI settings"));
        }

        public void DeSerializeDeviceProperties(string PropertiesAsText, out object Properties)
        {
            Properties = Xml.Read<DeviceProperties>(PropertiesAsText);
        }

        public void DeSerializeMAIProperties(string PropertiesAsText, out object Properties)
        {
            Properties = Xml.Read<MAIProperties>(PropertiesAsText);
        }

        public void DeSerializeDeviceSettings(string SettingsAsText, out object Settings)
        {
            Settings = Xml.Read<DeviceSettings>(SettingsAsText);
        }

        public void DeSerializeMAISettings(string SettingsAsText, out object Settings)
        {
            Settings = Xml.Read<MAISettings>(SettingsAsText);
        }

        public void SaveDevicePropertiesToDisk(string Filename, object Properties)
        {
            File.WriteAllText(Filename, Xml.Write(Sim.Ref<DeviceProperties>(Properties, "device properties")));
        }

        public void SaveMAIPropertiesToDisk(string Filename, object Properties)
        {
            File.WriteAllText(Filename, Xml.Write(Sim.Ref<MAIProperties>(Properties, "MAI properties")));
        }

        public void SaveDeviceSettingsToDisk(string Filename, object Settings)
        {
            File.WriteAllText(Filename, Xml.Write(Sim.Ref<DeviceSettings>(Settings, "device settings")));
        }

        public void SaveMAISettingsToDisk(string Filename, object Settings)
        {
            File.WriteAllText(Filename, Xml.Write(Sim.Ref<MAISettings>(Settings, "MAI settings")));
        }

        public void LoadDevicePropertiesFromDisk(string Filename, out object Properties)
        {
            Properties = Xml.Load<DeviceProperties>(Filename);
        }

        public void LoadMAIPropertiesFromDisk(string Filename, out object Properties)
        {
            Properties = Xml.Load<MAIProperties>(Filename);
        }

        public void LoadDeviceSettingsFromDisk(string Filename, out object Settings)
        {
            Settings = Xml.Load<DeviceSettings>(Filename);
        }

        public void LoadMAISettingsFromDisk(string Filename, out object Settings)
        {
            Settings = Xml.Load<MAISettings>(Filename);
        }

        public void CreateMAISettingsDevice(object PropertiesDevice, out object SettingsDevice)
        {
            SettingsDevice = Create(Sim.Ref<DeviceProperties>(PropertiesDevice, "device properties"));
        }

        public void GetHumanReadableDeviceSettingsDescription(object Settings, out string SettingsDescription)
        {
            DeviceSettings settings = Sim.Ref<DeviceSettings>(Settings, "device settings");
            List<string> lines = new List<string> { "Card " + settings.CardID + " (" + settings.SerialNumber + ")" };
            if (!string.IsNullOrEmpty(settings.RemoteAddress))
                lines.Add("Remote device: " + settings.RemoteAddress + ":" + settings.RemotePort);
            lines.Add("AD frequency: " + settings.ADFrequency + " Hz");
            foreach (ADChannelSettings channel in settings.ADChannels)
                lines.Add("AD channel " + channel.Channel + ": gain x" + (1 << (int)Math.Min(channel.Gain, 30)) + ", " + (channel.Bipolar ? "bipolar" : "unipolar"));
            SettingsDescription = string.Join(Environment.NewLine, lines);
        }

        public void ApplyDeviceSettings(uint CardID, object Settings)
        {
            DeviceSettings settings = Sim.Ref<DeviceSettings>(Settings, "device settings");
            AD ad = new AD();
            ad.SetFrequency(CardID, settings.ADFrequency);
            ad.ClearChannelList(CardID);
            foreach (ADChannelSettings channel in settings.ADChannels)
            {
                object reference;
                ad.AddChannelToList(CardID, channel.Channel, 1, channel.Gain, channel.Bipolar ? 1u : 0u, out reference);
            }
        }

        public void ApplySettings(object Settings, out uint[] CardIDs)
        {
            MAISettings settings = Sim.Ref<MAISettings>(Settings, "MAI settings");
            foreach (DeviceSettings device in settings.Devices)
                ApplyDeviceSettings(device.CardID, device);
            CardIDs = settings.Devices.Select(d => d.CardID).ToArray();
        }

        public void GetIncludedCardIDs(object SettingsOrProperties, out uint[] CardIDs)
        {
            object o = SettingsOrProperties;
            CardIDs = o is DeviceSettings ? new[] { ((DeviceSettings)o).CardID }
                : o is MAISettings ? ((MAISettings)o).Devices.Select(d => d.CardID).ToArray()
                : o is DeviceProperties ? new[] { ((DeviceProperties)o).CardID }
                : o is MAIProperties ? ((MAIProperties)o).Devices.Select(d => d.CardID).ToArray() : null;
            Sim.Check(CardIDs != null, Sim.WrongReference, "The object holds neither settings nor properties.");
        }

        public void EditOrCreateDeviceSettings(object Properties, object SettingsToEdit, string FormTitle, bool FileMenuVisible, out bool UserCancelled, out object SettingsWritten)
        {
            DeviceSettings settings = SettingsToEdit != null ? Xml.Copy(Sim.Ref<DeviceSettings>(SettingsToEdit, "device settings"))
                : Create(Sim.Ref<DeviceProperties>(Properties, "device properties"));
            SettingsWritten = Edit(settings, FormTitle, FileMenuVisible, out UserCancelled);
        }

        public void EditOrCreateMAISettings(object Properties, object SettingsToEdit, string FormTitle, out bool UserCancelled, out object SettingsWritten)
        {
            MAISettings settings = SettingsToEdit != null ? Xml.Copy(Sim.Ref<MAISettings>(SettingsToEdit, "MAI settings"))
                : new MAISettings { Devices = Sim.Ref<MAIProperties>(Properties, "MAI properties").Devices.Select(Create).ToList() };
            SettingsWritten = Edit(settings, FormTitle, false, out UserCancelled);
        }

        /// <summary>A modal form with a PropertyGrid over the settings, OK and Cancel, and a File menu to load and save them.</summary>
        static T Edit<T>(T settings, string title, bool fileMenu, out bool cancelled)
        {
            using (Form form = new Form { Text = title, ClientSize = new System.Drawing.Size(480, 520), StartPosition = FormStartPosition.CenterScreen })
            {
                PropertyGrid grid = new PropertyGrid { SelectedObject = settings, Bounds = new System.Drawing.Rectangle(10, 35, 460, 435) };
                Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Bounds = new System.Drawing.Rectangle(290, 482, 85, 28) };
                Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Bounds = new System.Drawing.Rectangle(385, 482, 85, 28) };
                form.Controls.AddRange(new Control[] { grid, ok, cancel });
                form.AcceptButton = ok;
                form.CancelButton = cancel;
                if (fileMenu)
                {
                    ToolStripMenuItem file = new ToolStripMenuItem("File");
                    file.DropDownItems.Add("Load...", null, delegate
                    {
                        OpenFileDialog open = new OpenFileDialog { Filter = "Settings (*.xml)|*.xml|All files|*.*" };
                        if (open.ShowDialog(form) == DialogResult.OK)
                            grid.SelectedObject = settings = Xml.Load<T>(open.FileName);
                    });
                    file.DropDownItems.Add("Save...", null, delegate
                    {
                        SaveFileDialog save = new SaveFileDialog { Filter = "Settings (*.xml)|*.xml|All files|*.*" };
                        if (save.ShowDialog(form) == DialogResult.OK)
                            File.WriteAllText(save.FileName, Xml.Write(settings));
                    });
                    MenuStrip menu = new MenuStrip();
                    menu.Items.Add(file);
                    form.MainMenuStrip = menu;
                    form.Controls.Add(menu);
                }
                cancelled = form.ShowDialog() != DialogResult.OK;
                return cancelled ? default(T) : settings;
            }
        }
    }
}
