// Stand-in for the vendor plugin's GalmeVia.Card over the simulated cards (stubs/README in the root README).
using System;
using System.Linq;
using System.Net;

namespace GalmeVia
{
    public class Card : ICard
    {
        public int GetLastError()
        {
            return Sim.LastError;
        }

        public void GetFirstDevice(out int CardID)
        {
            SimCard first = Sim.Cards.Values.FirstOrDefault(c => c.Open);
            Sim.Check(first != null, Sim.NotOpen, "No device is open.");
            CardID = (int)first.ID;
        }

        public void GetInstalledDevicesSerialNumbers(out string[] SerialNumbersOfInstalledDevices)
        {
            SerialNumbersOfInstalledDevices = Sim.Cards.Values.Select(c => c.Serial).ToArray();
        }

        public void GetCardIDBySerial(string SerialNumber, out int CardID)
        {
            SimCard card = Sim.Cards.Values.FirstOrDefault(c => c.Serial == SerialNumber);
            Sim.Check(card != null, Sim.UnknownCard, "No device has the serial number " + SerialNumber + ".");
            CardID = (int)card.ID;
        }

        public void OpenDevice(uint CardID)
        {
            Sim.Find(CardID).Open = true;
        }

        public void CloseDevice(uint CardID)
        {
            SimCard card = Sim.Find(CardID);
            card.StopAll();
            card.Open = false;
        }

        public void IsDeviceOpen(uint CardID, out bool IsOpen)
        {
            IsOpen = Sim.Find(CardID).Open;
        }

        public void ConnectRemoteDevice(string IPAddr, int UDPPort, out int DeviceID)
        {
            IPAddress address;
            Sim.Check(IPAddress.TryParse(IPAddr, out address), Sim.BadValue, "'" + IPAddr + "' is not an IP address.");
            Sim.Check(UDPPort >= 1 && UDPPort <= 65535, Sim.BadValue, "UDP port " + UDPPort + " is out of range (1 to 65535).");
            uint id = 0;
            while (Sim.Cards.ContainsKey(id))
                id++;
            Sim.Cards[id] = new SimCard(id, "SIMR" + id.ToString("000")) { Open = true, RemoteAddress = address.ToString(), RemotePort = UDPPort };
            DeviceID = (int)id;
        }

        public void ConnectRemoteDevice(object Settings, out int DeviceID)
        {
            DeviceSettings settings = Settings as DeviceSettings ?? (Settings is string ? Xml.Read<DeviceSettings>((string)Settings) : null);
            Sim.Check(settings != null, Sim.WrongReference, "The settings are not device settings.");
            ConnectRemoteDevice(settings.RemoteAddress, settings.RemotePort, out DeviceID);
        }

        public void ConnectRemoteDevices(out uint NewDevicesCount)
        {
            NewDevicesCount = 0;
            foreach (var remote in Sim.Disconnected.ToArray())
            {
                int id;
                ConnectRemoteDevice(remote.Key, remote.Value, out id);
                NewDevicesCount++;
            }
            Sim.Disconnected.Clear();
        }

        public void DisconnectRemoteDevice(uint CardID)
        {
            SimCard card = Sim.Find(CardID);
            Sim.Check(card.RemoteAddress != null, Sim.NotRemote, "Card " + CardID + " is not a remote device.");
            Sim.Cards.Remove(CardID);
            Sim.Disconnected.Add(new System.Collections.Generic.KeyValuePair<string, int>(card.RemoteAddress, card.RemotePort));
        }

        public void StartMeasure(uint CardID)
        {
            SimCard card = Sim.Get(CardID);
            card.ADStream.Begin();
            card.CTStream.Begin();
            card.TTLStream.Begin();
        }

        public void StopMeasure(uint CardID)
        {
            Sim.Get(CardID).StopAll();
        }

        public void GetMeasurementState(uint CardID, out bool ADMeasure, out bool CTMeasure, out bool DAOutput, out bool ADMeasureConfigured, out bool CTMeasureConfigured, out bool DAOutputConfigured)
        {
            SimCard card = Sim.Get(CardID);
            ADMeasure = card.ADStream.Start != null;
            CTMeasure = card.CTStream.Start != null;
            DAOutput = card.DARunning;
            ADMeasureConfigured = card.ADConfigured;
            CTMeasureConfigured = card.CTConfigured;
            DAOutputConfigured = card.DAConfigured;
        }

        public void ConfigCard(uint CardID, uint TriggerExtern, uint ExternEdge, bool DifferentialMeasurement)
        {
            SimCard card = Sim.Get(CardID);
            Sim.Check(TriggerExtern <= 2, Sim.BadValue, "TriggerExtern " + TriggerExtern + " is out of range (0 to 2).");
            card.TriggerExtern = TriggerExtern;
            card.ExternEdge = ExternEdge;
            card.Differential = DifferentialMeasurement;
        }

        public void ConfigMeasure(uint CardID)
        {
            SimCard card = Sim.Get(CardID);
            foreach (ADChannel channel in card.AD)
                Sim.Index(channel.Channel, card.ADChannels, "AD channel");
            card.ADConfigured = card.AD.Count > 0;
            card.CTConfigured = card.Counters.Count > 0;
            card.DAConfigured = card.DA.Count > 0;
        }

        public void ClearAllChannelLists(uint CardID)
        {
            SimCard card = Sim.Get(CardID);
            card.AD.Clear();
            card.DA.Clear();
            card.Counters.Clear();
            card.TTL.Clear();
            card.ADConfigured = card.CTConfigured = card.DAConfigured = false;
        }

        public void SetRunningMode(uint CardID, uint MasterSlave)
        {
            SimCard card = Sim.Get(CardID);
            Sim.Check(MasterSlave >= 1 && MasterSlave <= 3, Sim.BadValue, "MasterSlave " + MasterSlave + " is out of range (1 to 3).");
            card.RunningMode = MasterSlave;
        }

        public void SetStreamingMode(uint CardID, bool StreamingModeON)
        {
            Sim.Get(CardID).Streaming = StreamingModeON;
        }

        public void GetMeasurementChannels_All(uint CardID, out uint[] ADChannels, out uint[] DAChannels, out uint[] CTChannelsADSyncronized, out uint[] CTChannelsInCounterChannelList, out bool TTL_isConfigured)
        {
            GetMeasurementChannels_WithAdFrequency(CardID, out ADChannels, out CTChannelsADSyncronized, out TTL_isConfigured);
            GetOutputChannels(CardID, out DAChannels);
            GetMeasurementChannels_WithCtFrequency(CardID, out CTChannelsInCounterChannelList);
        }

        public void GetMeasurementChannels_WithAdFrequency(uint CardID, out uint[] ADChannels, out uint[] CTChannelsADSyncronized, out bool TTL_isConfigured)
        {
            SimCard card = Sim.Get(CardID);
            ADChannels = card.AD.Select(c => c.Channel).ToArray();
            CTChannelsADSyncronized = card.Counters.Where(c => c.SyncToAD).Select(c => c.Channel).ToArray();
            TTL_isConfigured = card.TTL.Count > 0;
        }

        public void GetMeasurementChannels_WithCtFrequency(uint CardID, out uint[] CTChannels)
        {
            CTChannels = Sim.Get(CardID).Counters.Where(c => !c.SyncToAD).Select(c => c.Channel).ToArray();
        }

        public void GetOutputChannels(uint CardID, out uint[] DAChannels)
        {
            DAChannels = Sim.Get(CardID).DA.Select(c => c.Channel).ToArray();
        }

        public void GetCardAttributeInfos(uint CardID, out int ADSampleWidth, out int ADSampleRate, out int ADChannels, out int DASampleWidth, out int DASampleRate, out int DAChannels, out int CTSampleWidth, out int CTSampleRate, out int CTChannels, out int TTLSampleWidth, out int TTLSampleRate, out int TTLChannels)
        {
            SimCard card = Sim.Get(CardID);
            ADSampleWidth = DASampleWidth = 16;
            CTSampleWidth = 32;
            TTLSampleWidth = 8;
            ADSampleRate = DASampleRate = CTSampleRate = TTLSampleRate = (int)Sim.MaxRate;
            ADChannels = card.ADChannels;
            DAChannels = card.DAValue.Length;
            CTChannels = card.PWM.Length;
            TTLChannels = card.Bits.Length;
        }

        public void GetCardVersionInfos(uint CardID, out int MeasurementProcessorVersion, out int Controller, out string SerialNumber, out string CardName, out string CustomerName, out string Customer_DateOfPurchase, out string CustomerNumber, out string CardProducer, out string CardSeller, out string ManufactureName, out string MAILibVersion, out string WDMDriverVersion, out string MAIv2NETVersionInfo)
        {
            SimCard card = Sim.Get(CardID);
            MeasurementProcessorVersion = 1;
            Controller = 1;
            SerialNumber = card.Serial;
            CardName = card.RemoteAddress == null ? "Simulated MAI card" : "Simulated MAI remote card " + card.RemoteAddress + ":" + card.RemotePort;
            CustomerName = Customer_DateOfPurchase = CustomerNumber = "";
            CardProducer = CardSeller = ManufactureName = "stand-in";
            MAILibVersion = WDMDriverVersion = MAIv2NETVersionInfo = typeof(Card).Assembly.GetName().Version.ToString();
        }

        public void GetHW_SW_Extensions(uint CardID, out uint HardwareExtension, out uint SoftwareExtension)
        {
            Sim.Get(CardID);
            HardwareExtension = 0x0F;
            SoftwareExtension = 0x1F;
        }

        public void IsUSBHighSpeed(uint CardID, out bool IsUSBHighSpeed)
        {
            IsUSBHighSpeed = Sim.Get(CardID).RemoteAddress == null;
        }

        public void PrivateFlashDataRead(uint CardID, ref byte[] FlashDataContent)
        {
            SimCard card = Sim.Get(CardID);
            if (FlashDataContent == null || FlashDataContent.Length == 0)
                FlashDataContent = new byte[card.Flash.Length];
            Sim.Check(FlashDataContent.Length <= card.Flash.Length, Sim.OutOfRange, "Only " + card.Flash.Length + " bytes can be read.");
            Array.Copy(card.Flash, FlashDataContent, FlashDataContent.Length);
        }

        public void PrivateFlashDataWrite(uint CardID, byte[] FlashDataContent)
        {
            SimCard card = Sim.Get(CardID);
            Sim.Check(FlashDataContent != null && FlashDataContent.Length <= 16, Sim.OutOfRange, "Only bytes 0 to 15 can be written.");
            Array.Copy(FlashDataContent, card.Flash, FlashDataContent.Length);
        }

        public void PrivateFlashDataClear(uint CardID)
        {
            Array.Clear(Sim.Get(CardID).Flash, 0, 64);
        }

        public void Audio_ADToggleHPFilter(uint CardID, uint AudioChannelIndex, bool HPFilterIsOn)
        {
            SimCard card = Sim.Get(CardID);
            Sim.Index(AudioChannelIndex, card.HPFilter.Length, "Audio channel");
            card.HPFilter[AudioChannelIndex] = HPFilterIsOn;
        }

        public void Audio_ADToggleHPFilterResponse(uint CardID, uint AudioControllerIndex, uint FilterResponseType)
        {
            SimCard card = Sim.Get(CardID);
            Sim.Index(AudioControllerIndex, card.HPResponse.Length, "Audio controller");
            Sim.Check(FilterResponseType <= 6, Sim.BadValue, "Filter response type " + FilterResponseType + " is out of range (0 to 6).");
            card.HPResponse[AudioControllerIndex] = FilterResponseType;
        }

        public void Audio_DAToggleLoopbackMode(uint CardID, bool LoopbackModeIsOn)
        {
            Sim.Get(CardID).Loopback = LoopbackModeIsOn;
        }

        public void Audio_DAToggleMonauralMode(uint CardID, bool MonauralModeIsOn)
        {
            Sim.Get(CardID).Monaural = MonauralModeIsOn;
        }

        public void PutMultipleDAChannels(uint CardID, double[,] Data, uint MinimumNumberOfValuesPerChannel, double Timeout, out uint ValuesWritten)
        {
            SimCard card = Sim.Get(CardID);
            int channels = Data.GetLength(0);
            Sim.Check(channels <= (card.DA.Count > 0 ? card.DA.Count : card.DAValue.Length), Sim.OutOfRange, "There are more rows than DA channels.");
            Sim.Check(Data.GetLength(1) >= MinimumNumberOfValuesPerChannel, Sim.OutOfRange, "Each row must hold " + MinimumNumberOfValuesPerChannel + " values.");
            for (int i = 0; i < channels; i++)
                for (int j = 0; j < MinimumNumberOfValuesPerChannel; j++)
                    DA.Write(card, card.DA.Count > 0 ? (int)card.DA[i].Channel : i, Data[i, j]);
            ValuesWritten = (uint)channels * MinimumNumberOfValuesPerChannel;
        }
    }
}
