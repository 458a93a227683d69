// Stand-in for the vendor plugin's GalmeVia.DA: 4 DA channels of 16 bit, +-10 V, on each simulated card.
using System;
using System.Linq;

namespace GalmeVia
{
    public class DA : IDA
    {
        internal static void Write(SimCard card, int channel, double volts)
        {
            Sim.Index(channel, card.DAValue.Length, "DA channel");
            Sim.Check(volts >= -10 && volts <= 10, Sim.BadValue, "Voltage " + volts + " V is out of range (-10 to 10 V).");
            card.DAValue[channel] = volts;
        }

        public void AddChannelToList(uint CardID, uint Channel, out object MeasurementChannelReference)
        {
            SimCard card = Sim.Get(CardID);
            Sim.Index(Channel, card.DAValue.Length, "DA channel");
            DAChannel channel = new DAChannel { Card = card, Channel = Channel };
            card.DA.Add(channel);
            MeasurementChannelReference = channel;
        }

        public void ClearChannelList(uint CardID)
        {
            Sim.Get(CardID).DA.Clear();
        }

        public void GetChannelListSize(uint CardID, out uint ChannelListSize)
        {
            ChannelListSize = (uint)Sim.Get(CardID).DA.Count;
        }

        public void GetFifoState(uint CardID, uint Channel, out uint NumberOfValues)
        {
            SimCard card = Sim.Get(CardID);
            Sim.Index(Channel, card.Fifo.Length, "DA channel");
            NumberOfValues = (uint)card.Fifo[Channel].Count;
        }

        public void WriteScaledData(uint CardID, uint ChannelListEntry, double[] ScaledValues, uint PartBlock, out uint NumberOfValues)
        {
            SimCard card = Sim.Get(CardID);
            Sim.Index(ChannelListEntry, card.DA.Count, "DA channel list entry");
            Sim.Check(ScaledValues.All(v => v >= -10 && v <= 10), Sim.BadValue, "A value is out of range (-10 to 10 V).");
            card.Fifo[card.DA[(int)ChannelListEntry].Channel].AddRange(ScaledValues);
            NumberOfValues = (uint)ScaledValues.Length;
        }

        public void WriteRawData(uint CardID, uint ChannelListEntry, int[] RawValues, uint PartBlock, out uint NumberOfValues)
        {
            Sim.Check(RawValues.All(v => v >= -32768 && v <= 32767), Sim.BadValue, "A raw value is out of range (-32768 to 32767).");
            WriteScaledData(CardID, ChannelListEntry, RawValues.Select(v => SimCard.Scaled(v, 0, 1)).ToArray(), PartBlock, out NumberOfValues);
        }

        public void WriteChannelVoltage(uint CardID, int ChannelIndex, double VoltValue)
        {
            Write(Sim.Get(CardID), ChannelIndex, VoltValue);
        }

        public void WriteChannelRaw(uint CardID, int ChannelIndex, int RawValue)
        {
            Sim.Check(RawValue >= -32768 && RawValue <= 32767, Sim.BadValue, "Raw value " + RawValue + " is out of range (-32768 to 32767).");
            Write(Sim.Get(CardID), ChannelIndex, SimCard.Scaled(RawValue, 0, 1));
        }

        public void SetFrequency(uint CardID, double SampleRate)
        {
            SimCard card = Sim.Get(CardID);
            Sim.Rate(SampleRate);
            card.DAFrequency = SampleRate;
        }

        public void GetFrequency(uint CardID, out double SampleRate)
        {
            SampleRate = Sim.Get(CardID).DAFrequency;
        }

        public void StartOutput(uint CardID)
        {
            Sim.Get(CardID).DARunning = true;
        }

        public void StopOutput(uint CardID)
        {
            Sim.Get(CardID).DARunning = false;
        }
    }
}
