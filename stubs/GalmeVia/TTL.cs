// Stand-in for the vendor plugin's GalmeVia.TTL: 2 ports of 8 bits on each simulated card.
using System;
using System.Linq;

namespace GalmeVia
{
    public class TTL : ITTL
    {
        static void Write(SimCard card, uint channel, bool state)
        {
            Sim.Check(card.Output[channel], Sim.BitIsInput, "TTL bit " + channel + " is set as input.");
            if (channel < 8 && state && !card.Bits[channel])
                card.Edges[channel]++;
            card.Bits[channel] = state;
        }

        static uint Port(SimCard card, uint port)
        {
            uint state = 0;
            for (int bit = 0; bit < 8; bit++)
                if (card.Bits[port * 8 + bit])
                    state |= 1u << bit;
            return state;
        }

        public void SetChannelDirection(uint CardID, uint Channel, uint Direction)
        {
            SimCard card = Sim.Get(CardID);
            Sim.Index(Channel, card.Bits.Length, "TTL channel");
            Sim.Check(Direction <= 1, Sim.BadValue, "Direction " + Direction + " is out of range (0 input, 1 output).");
            card.Output[Channel] = Direction == 1;
        }

        public void GetChannelDirection(uint CardID, uint Channel, out uint Direction)
        {
            SimCard card = Sim.Get(CardID);
            Sim.Index(Channel, card.Bits.Length, "TTL channel");
            Direction = card.Output[Channel] ? 1u : 0u;
        }

        public void WriteBit(uint CardID, uint Channel, uint BitState)
        {
            SimCard card = Sim.Get(CardID);
            Sim.Index(Channel, card.Bits.Length, "TTL channel");
            Sim.Check(BitState <= 1, Sim.BadValue, "Bit state " + BitState + " is out of range (0 or 1).");
            Write(card, Channel, BitState == 1);
        }

        public void ReadBit(uint CardID, uint Channel, out uint BitState)
        {
            SimCard card = Sim.Get(CardID);
            Sim.Index(Channel, card.Bits.Length, "TTL channel");
            BitState = card.Bits[Channel] ? 1u : 0u;
        }

        public void WritePort(uint CardID, uint Port, uint PortState)
        {
            SimCard card = Sim.Get(CardID);
            Sim.Index(Port, 2, "TTL port");
            Sim.Check(PortState <= 255, Sim.BadValue, "Port state " + PortState + " is out of range (0 to 255).");
            for (uint bit = 0; bit < 8; bit++)
                if (card.Output[Port * 8 + bit] || (PortState & (1u << (int)bit)) != 0)
                    Write(card, Port * 8 + bit, (PortState & (1u << (int)bit)) != 0);
        }

        public void ReadPort(uint CardID, uint Port, out uint PortState)
        {
            SimCard card = Sim.Get(CardID);
            Sim.Index(Port, 2, "TTL port");
            PortState = TTL.Port(card, Port);
        }

        public void GetInfos(uint CardID, out uint PortCount, out uint PortWidth, out uint DigitalInCount, out uint DigitalOutCount)
        {
            SimCard card = Sim.Get(CardID);
            PortCount = 2;
            PortWidth = 8;
            DigitalOutCount = (uint)card.Output.Count(o => o);
            DigitalInCount = (uint)card.Output.Length - DigitalOutCount;
        }

        public void AddChannelToList(uint CardID, uint Channel, uint SyncMode, uint TTLWortbreite, out object MeasurementChannelReference)
        {
            SimCard card = Sim.Get(CardID);
            Sim.Index(Channel, 2, "TTL port");
            Sim.Check(SyncMode <= 3, Sim.BadValue, "Sync mode " + SyncMode + " is out of range (0 to 3).");
            Sim.Check(TTLWortbreite == 8, Sim.BadValue, "TTL word width " + TTLWortbreite + " is not 8 bit.");
            TTLChannel channel = new TTLChannel { Card = card, Port = Channel, Width = TTLWortbreite };
            card.TTL.Add(channel);
            MeasurementChannelReference = channel;
        }

        public void ClearChannelList(uint CardID)
        {
            Sim.Get(CardID).TTL.Clear();
        }

        public void GetChannelListSize(uint CardID, out uint ChannelListSize)
        {
            ChannelListSize = (uint)Sim.Get(CardID).TTL.Count;
        }

        public void SetFrequency(uint CardID, double SampleRate)
        {
            SimCard card = Sim.Get(CardID);
            Sim.Rate(SampleRate);
            card.TTLStream.Frequency = SampleRate;
        }

        public void GetFrequency(uint CardID, out double SampleRate)
        {
            SampleRate = Sim.Get(CardID).TTLStream.Frequency;
        }

        public void GetNumberOfValues(uint CardID, out uint NumberOfValues)
        {
            NumberOfValues = (uint)Sim.Get(CardID).TTLStream.Available(0);
        }

        public void GetStreamPipeLevel(uint CardID, out double StreamPipeLevel)
        {
            StreamPipeLevel = 100.0 * Sim.Get(CardID).TTLStream.Available(0) / Sim.Buffer;
        }

        public void GetBurstSizeInBytes(uint CardID, out uint BurstSizeInBytes)
        {
            BurstSizeInBytes = (uint)Sim.Get(CardID).TTL.Sum(c => c.Width / 8);
        }

        /// <summary>Reads up to NumberOfValues samples; each holds one byte per port in the channel list.</summary>
        public void ReadData(uint CardID, uint NumberOfValues, out byte[] Data)
        {
            SimCard card = Sim.Get(CardID);
            uint taken;
            card.TTLStream.Take(0, NumberOfValues, out taken);
            byte[] sample = card.TTL.Select(c => (byte)Port(card, c.Port)).ToArray();
            Data = Enumerable.Range(0, (int)taken).SelectMany(i => sample).ToArray();
        }
    }
}
