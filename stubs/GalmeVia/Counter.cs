// Stand-in for the vendor plugin's GalmeVia.Counter: counter channel n of a simulated card measures PWM channel n
// and counts the rising edges written on TTL port 0 bit n.
using System;
using System.Linq;

namespace GalmeVia
{
    public class Counter : ICounter
    {
        const uint Frequency = 0, Period = 1, PulseWidth = 2, Increment = 3, Impulse = 4;
        const int Edge = 0, Resolution = 1, PresetValue = 2, UpDown = 3;
        static readonly string[] Names = { "Frequency", "Period", "Pulse width", "Increment", "Impulse" };
        static readonly string[] FrequencyUnits = { "Hz", "0.1 Hz", "0.01 Hz", "0.001 Hz" };
        static readonly string[] TimeUnits = { "us", "10 us", "100 us", "ms" };

        /// <summary>What the channel measures now, in the unit that its Resolution selects.</summary>
        static uint Value(CounterChannel channel)
        {
            SimCard card = channel.Card;
            uint[] p = channel.Parameters;
            long edges = card.Edges[channel.Channel] - channel.EdgesAtStart;
            if (channel.Type == Increment)
                return (uint)edges;
            if (channel.Type == Impulse)
                return (uint)(p[UpDown] == 0 ? p[PresetValue] + edges : p[PresetValue] - edges);
            PWMChannel pwm = card.PWM[channel.Channel];
            if (!card.PWMEnabled || pwm.Frequency == 0)
                return 0;
            double scale = Math.Pow(10, p[Resolution]);
            double period = 1e6 / scale / pwm.Frequency;
            if (channel.Type == Frequency)
                return (uint)Math.Round(pwm.Frequency * scale);
            return (uint)Math.Round(channel.Type == Period ? period : period * pwm.Ratio / 100.0);
        }

        static CounterChannel Add(uint CardID, uint Channel, uint Type, bool SyncToAD, uint Edge_, uint Resolution_, uint Preset, uint Direction)
        {
            SimCard card = Sim.Get(CardID);
            Sim.Index(Channel, card.PWM.Length, "Counter channel");
            Sim.Index(Type, Names.Length, "Counter mode");
            CounterChannel channel = new CounterChannel { Card = card, Channel = Channel, Type = Type, SyncToAD = SyncToAD, EdgesAtStart = card.Edges[Channel] };
            Set(channel, Edge, Edge_);
            Set(channel, Resolution, Resolution_);
            Set(channel, PresetValue, Preset);
            Set(channel, UpDown, Direction);
            card.Counters.Add(channel);
            return channel;
        }

        static void Set(CounterChannel channel, long index, uint value)
        {
            Sim.Index(index, channel.Parameters.Length, "Parameter index");
            Sim.Check(index != Resolution || value <= 3, Sim.BadValue, "Resolution " + value + " is out of range (0 to 3).");
            Sim.Check(index != UpDown || value <= 1, Sim.BadValue, "UpDown " + value + " is out of range (0 or 1).");
            channel.Parameters[index] = value;
        }

        static CounterChannel Entry(uint CardID, uint entry)
        {
            SimCard card = Sim.Get(CardID);
            Sim.Index(entry, card.Counters.Count, "Counter channel list entry");
            return card.Counters[(int)entry];
        }

        public void FrequencyCounter(uint CardID, uint Channel, uint Edge, uint Resolution, bool SyncToAD, out object MeasurementChannelReference)
        {
            MeasurementChannelReference = Add(CardID, Channel, Frequency, SyncToAD, Edge, Resolution, 0, 0);
        }

        public void PeriodCounter(uint CardID, uint Channel, uint Edge, bool SyncToAD, uint Resolution, out object MeasurementChannelReference)
        {
            MeasurementChannelReference = Add(CardID, Channel, Period, SyncToAD, Edge, Resolution, 0, 0);
        }

        public void PlusewidthCounter(uint CardID, uint Channel, uint Edge, bool SyncToAD, uint Resolution, out object MeasurementChannelReference)
        {
            MeasurementChannelReference = Add(CardID, Channel, PulseWidth, SyncToAD, Edge, Resolution, 0, 0);
        }

        public void IncrementCounter(uint CardID, uint Channel, uint Edge, bool SoftwareReset, uint HWResetMode, uint HWResetEdge, uint InterpolationMode, bool SyncToAD, out object MeasurementChannelReference)
        {
            MeasurementChannelReference = Add(CardID, Channel, Increment, SyncToAD, Edge, 0, 0, 0);
        }

        public void ImpulsConter(uint CardID, uint Channel, uint PresetValue, uint UpDown, uint Edge, bool SyncToAD, out object MeasurementChannelReference)
        {
            MeasurementChannelReference = Add(CardID, Channel, Impulse, SyncToAD, Edge, 0, PresetValue, UpDown);
        }

        public void CreateMaesurementChannel(uint CardID, uint Channel, uint CounterMode, bool SyncToAD, out object MeasurementChannelReference)
        {
            MeasurementChannelReference = Add(CardID, Channel, CounterMode, SyncToAD, 0, 0, 0, 0);
        }

        public void ClearChannelList(uint CardID)
        {
            Sim.Get(CardID).Counters.Clear();
        }

        public void GetChannelListSize(uint CardID, out uint ChannelListSize)
        {
            ChannelListSize = (uint)Sim.Get(CardID).Counters.Count;
        }

        public void GetMeasurementChannelInfos(uint CardID, uint MeasurementChannelIndex, out int HardwareChannelNumber, out int CounterType, out string Name, out string Unit)
        {
            CounterChannel channel = Entry(CardID, MeasurementChannelIndex);
            HardwareChannelNumber = (int)channel.Channel;
            CounterType = (int)channel.Type;
            Name = Names[channel.Type] + " counter " + channel.Channel;
            Unit = channel.Type == Frequency ? FrequencyUnits[channel.Parameters[Resolution]]
                : channel.Type <= PulseWidth ? TimeUnits[channel.Parameters[Resolution]] : "counts";
        }

        public void StartMeasure(uint CardID)
        {
            Sim.Get(CardID).CTStream.Begin();
        }

        public void StopMeasure(uint CardID)
        {
            Sim.Get(CardID).CTStream.Start = null;
        }

        public void SetFrequency(uint CardID, double SampleRate)
        {
            SimCard card = Sim.Get(CardID);
            Sim.Rate(SampleRate);
            card.CTStream.Frequency = SampleRate;
        }

        public void GetFrequency(uint CardID, out double SampleRate)
        {
            SampleRate = Sim.Get(CardID).CTStream.Frequency;
        }

        public void ReadSingleValue(uint CardID, uint ChannelListEntry, out uint SingleValue)
        {
            SingleValue = Value(Entry(CardID, ChannelListEntry));
        }

        public void ReadData(uint CardID, uint ChannelListEntry, uint NumberOfValuesToRead, out uint[] Data, out uint NumberOfValuesRead)
        {
            CounterChannel channel = Entry(CardID, ChannelListEntry);
            channel.Card.CTStream.Take((int)ChannelListEntry, NumberOfValuesToRead, out NumberOfValuesRead);
            Data = Enumerable.Repeat(Value(channel), (int)NumberOfValuesRead).ToArray();
        }

        public void ReadData_ReturnLastValueOnly(uint CardID, uint ChannelListEntry, uint NumberOfValuesToRead, out uint LastValue, out uint NumberOfValuesRead)
        {
            uint[] data;
            ReadData(CardID, ChannelListEntry, NumberOfValuesToRead, out data, out NumberOfValuesRead);
            LastValue = data.LastOrDefault();
        }

        public void ReadData_Wave(uint CardID, uint ChannelListEntry, uint NumberOfValuesToRead, out double[] Data, out DateTime T0, out double dT, out uint NumberOfValuesRead)
        {
            uint[] data;
            ReadData(CardID, ChannelListEntry, NumberOfValuesToRead, out data, out NumberOfValuesRead);
            SimStream stream = Sim.Get(CardID).CTStream;
            Data = data.Select(v => (double)v).ToArray();
            T0 = stream.Start.Value;
            dT = 1.0 / stream.Frequency;
        }

        public void GetNumberOfValues(uint CardID, out uint NumberOfValues)
        {
            SimCard card = Sim.Get(CardID);
            NumberOfValues = (uint)card.CTStream.MostAvailable(card.Counters.Count);
        }

        public void GetNumberOfValuesForChannel(uint CardID, uint MeasurementChannelIndex, out uint NumberOfValues)
        {
            Entry(CardID, MeasurementChannelIndex);
            NumberOfValues = (uint)Sim.Get(CardID).CTStream.Available((int)MeasurementChannelIndex);
        }

        public void GetStreamPipeLevel(uint CardID, out double StreamPipeLevel)
        {
            SimCard card = Sim.Get(CardID);
            StreamPipeLevel = 100.0 * card.CTStream.MostAvailable(card.Counters.Count) / Sim.Buffer;
        }

        public void SetBounceSuppression(uint CardID, uint BounceSuppression)
        {
            Sim.Get(CardID).BounceSuppression = BounceSuppression;
        }

        public void GetBounceSuppression(uint CardID, out uint BounceSuppression)
        {
            BounceSuppression = Sim.Get(CardID).BounceSuppression;
        }

        public void SetParameter(object MeasurementChannelReference, uint ParameterIndex, uint ParameterValue, out bool Success)
        {
            CounterChannel channel = Sim.Ref<CounterChannel>(MeasurementChannelReference, "a counter measurement channel");
            Set(channel, ParameterIndex, ParameterValue);
            Success = true;
        }

        public void GetParameter(object MeasurementChannelReference, uint ParameterIndex, out uint ParameterValue)
        {
            CounterChannel channel = Sim.Ref<CounterChannel>(MeasurementChannelReference, "a counter measurement channel");
            Sim.Index(ParameterIndex, channel.Parameters.Length, "Parameter index");
            ParameterValue = channel.Parameters[ParameterIndex];
        }

        public void SetParameter(uint CardID, uint ChannelListEntry, uint ParameterIndex, uint ParameterValue, out bool Success)
        {
            SetParameter(Entry(CardID, ChannelListEntry), ParameterIndex, ParameterValue, out Success);
        }

        public void GetParameter(uint CardID, uint ChannelListEntry, uint ParameterIndex, out uint ParameterValue)
        {
            GetParameter(Entry(CardID, ChannelListEntry), ParameterIndex, out ParameterValue);
        }
    }
}
