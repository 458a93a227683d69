// Stand-in for the vendor plugin's GalmeVia.AD: AD channel n of a simulated card reads DA channel n mod 4.
using System;
using System.Linq;

namespace GalmeVia
{
    public class AD : IAD
    {
        public void AddChannelToList(uint CardID, uint Channel, uint Oversampling, uint Gain, uint Bipolar, out object MeasurementChannelReference)
        {
            SimCard card = Sim.Get(CardID);
            Sim.Index(Channel, card.ADChannels, "AD channel");
            Sim.Check(Gain <= 3, Sim.BadValue, "Gain code " + Gain + " is out of range (0 to 3).");
            Sim.Check(Bipolar <= 1, Sim.BadValue, "Bipolar " + Bipolar + " is out of range (0 or 1).");
            ADChannel channel = new ADChannel { Card = card, Channel = Channel, Gain = Gain, Bipolar = Bipolar };
            card.AD.Add(channel);
            MeasurementChannelReference = channel;
        }

        public void ClearChannelList(uint CardID)
        {
            Sim.Get(CardID).AD.Clear();
        }

        public void GetChannelListSize(uint CardID, out uint ChannelListSize)
        {
            ChannelListSize = (uint)Sim.Get(CardID).AD.Count;
        }

        public void GetMeasurementChannelInfos(uint CardID, uint MeasurementChannelIndex, out int HardwareChannelNumber, out string Name, out string Unit, out uint UserScalingMode, out double UserScalingFactorA, out double UserScalingFactorB)
        {
            ADChannel channel = Entry(Sim.Get(CardID), MeasurementChannelIndex);
            HardwareChannelNumber = (int)channel.Channel;
            Name = "AD" + channel.Channel;
            Unit = "V";
            UserScalingMode = 0;
            UserScalingFactorA = 1;
            UserScalingFactorB = 0;
        }

        public void SetFrequency(uint CardID, double SampleRate)
        {
            SimCard card = Sim.Get(CardID);
            Sim.Rate(SampleRate);
            card.ADStream.Frequency = SampleRate;
        }

        public void GetFrequency(uint CardID, out double SampleRate)
        {
            SampleRate = Sim.Get(CardID).ADStream.Frequency;
        }

        public void StartMeasure(uint CardID)
        {
            Sim.Get(CardID).ADStream.Begin();
        }

        public void StopMeasure(uint CardID)
        {
            Sim.Get(CardID).ADStream.Start = null;
        }

        public void StartMeasure(object CardReference)
        {
            StartMeasure(CardOf(CardReference).ID);
        }

        public void StopMeasure(object CardReference)
        {
            StopMeasure(CardOf(CardReference).ID);
        }

        public void GetNumberOfValues(uint CardID, out uint NumberOfValues)
        {
            SimCard card = Sim.Get(CardID);
            NumberOfValues = (uint)card.ADStream.MostAvailable(card.AD.Count);
        }

        public void GetStreamPipeLevel(uint CardID, out double StreamPipeLevel)
        {
            SimCard card = Sim.Get(CardID);
            StreamPipeLevel = 100.0 * card.ADStream.MostAvailable(card.AD.Count) / Sim.Buffer;
        }

        public void ReadData(uint CardID, uint ChannelListEntry, uint NumberOfValues, out double[] ScaledValues, out int[] RawValues, out DateTime t0, out double dt, out uint ValuesRead)
        {
            SimCard card = Sim.Get(CardID);
            Read(card, Entry(card, ChannelListEntry), NumberOfValues, out ScaledValues, out RawValues, out t0, out dt, out ValuesRead);
        }

        public void ReadData_ByHWChannelNumber(uint CardID, uint HardwareChannelIndex, uint NumberOfValues, out double[] ScaledValues, out int[] RawValues, out DateTime t0, out double dt, out uint ValuesRead)
        {
            SimCard card = Sim.Get(CardID);
            ADChannel channel = card.AD.FirstOrDefault(c => c.Channel == HardwareChannelIndex);
            Sim.Check(channel != null, Sim.OutOfRange, "AD channel " + HardwareChannelIndex + " is not in the channel list.");
            Read(card, channel, NumberOfValues, out ScaledValues, out RawValues, out t0, out dt, out ValuesRead);
        }

        public void ReadData_ByChannelListIndex(uint CardID, uint ChannelListEntry, uint NumberOfValues, out double[] ScaledValues, out int[] RawValues, out DateTime t0, out double dt, out uint ValuesRead)
        {
            ReadData(CardID, ChannelListEntry, NumberOfValues, out ScaledValues, out RawValues, out t0, out dt, out ValuesRead);
        }

        public void ReadData_ByChannelListIndex_ReturnLastValueOnly(uint CardID, uint ChannelListEntry, uint NumberOfValues, out double ScaledValue, out int RawValue, out DateTime t0, out double dt, out uint ValuesRead)
        {
            double[] scaled;
            int[] raw;
            ReadData(CardID, ChannelListEntry, NumberOfValues, out scaled, out raw, out t0, out dt, out ValuesRead);
            ScaledValue = scaled.LastOrDefault();
            RawValue = raw.LastOrDefault();
        }

        public void ReadData_ByReference(object MeasurementChannel, uint NumberOfValues, out double[] ScaledValues, out int[] RawValues, out DateTime t0, out double dt, out uint ValuesRead)
        {
            ADChannel channel = Sim.Ref<ADChannel>(MeasurementChannel, "an AD measurement channel");
            Sim.Check(channel.Card.AD.Contains(channel), Sim.OutOfRange, "The AD channel is no longer in the channel list.");
            Read(Sim.Get(channel.Card.ID), channel, NumberOfValues, out ScaledValues, out RawValues, out t0, out dt, out ValuesRead);
        }

        public void ReadSingleVoltage(uint CardID, uint Channel, uint Oversampling, uint Gain, uint Bipolar, out double Voltage)
        {
            int raw;
            ReadSingleValue(CardID, Channel, Oversampling, Gain, Bipolar, out raw);
            Voltage = SimCard.Scaled(raw, Gain, Bipolar);
        }

        public void ReadSingleValue(uint CardID, uint Channel, uint Oversampling, uint Gain, uint Bipolar, out int Value)
        {
            SimCard card = Sim.Get(CardID);
            Sim.Index(Channel, card.ADChannels, "AD channel");
            Sim.Check(Gain <= 3, Sim.BadValue, "Gain code " + Gain + " is out of range (0 to 3).");
            Sim.Check(Bipolar <= 1, Sim.BadValue, "Bipolar " + Bipolar + " is out of range (0 or 1).");
            Value = SimCard.Raw(card.Input(Channel, 0), Gain, Bipolar);
        }

        public void SetIEPE(uint CardID, uint HardwareChannelIndex, uint IEPEMode, bool Apply20dBGain)
        {
            SimCard card = Sim.Get(CardID);
            Sim.Index(HardwareChannelIndex, card.IEPE20dB.Length, "AD channel");
            Sim.Check(IEPEMode <= 1, Sim.BadValue, "IEPE mode " + IEPEMode + " is out of range (0 or 1).");
            card.IEPE20dB[HardwareChannelIndex] = IEPEMode == 1 && Apply20dBGain;
        }

        public void Reset_ALL_IEPE(uint CardID)
        {
            Array.Clear(Sim.Get(CardID).IEPE20dB, 0, 8);
        }

        public double[] FFT_ReadData_ByChannelListEntry(uint CardID, uint ChannelListEntry)
        {
            ADChannel channel = Entry(Sim.Get(CardID), ChannelListEntry);
            OnlineFunction analyzer = Online.Functions.LastOrDefault(f => f.Kind == "FFT_Analyzer" && f.Channel == channel);
            Sim.Check(analyzer != null, Sim.WrongReference, "No FFT analyzer is set on channel list entry " + ChannelListEntry + ".");
            return Spectrum(analyzer);
        }

        public double[] FFT_ReadData_ByReference(object MesskanalReferenz)
        {
            OnlineFunction analyzer = MesskanalReferenz as OnlineFunction;
            Sim.Check(analyzer != null && analyzer.Kind == "FFT_Analyzer", Sim.WrongReference, "The reference is not an FFT analyzer.");
            return Spectrum(analyzer);
        }

        /// <summary>The magnitude spectrum of the channel's latest NumberOfFFTPoints samples: a plain discrete Fourier transform.</summary>
        private static double[] Spectrum(OnlineFunction analyzer)
        {
            ADChannel channel = analyzer.Channel;
            int points = (int)analyzer.Value("NumberOfFFTPoints");
            double gain = analyzer.Value("Gain");
            long first = Math.Max(0, channel.Card.ADStream.Total() - points);
            double[] samples = new double[points];
            for (int k = 0; k < points; k++)
                samples[k] = Sample(channel, first + k);
            double[] spectrum = new double[points / 2];
            for (int m = 0; m < spectrum.Length; m++)
            {
                double re = 0, im = 0;
                for (int k = 0; k < points; k++)
                {
                    re += samples[k] * Math.Cos(2 * Math.PI * k * m / points);
                    im -= samples[k] * Math.Sin(2 * Math.PI * k * m / points);
                }
                spectrum[m] = gain * Math.Sqrt(re * re + im * im);
            }
            return spectrum;
        }

        private static double Sample(ADChannel channel, long k)
        {
            return SimCard.Scaled(SimCard.Raw(channel.Card.Input(channel.Channel, k), channel.Gain, channel.Bipolar), channel.Gain, channel.Bipolar);
        }

        private static void Read(SimCard card, ADChannel channel, uint NumberOfValues, out double[] ScaledValues, out int[] RawValues, out DateTime t0, out double dt, out uint ValuesRead)
        {
            long first = card.ADStream.Take(card.AD.IndexOf(channel), NumberOfValues, out ValuesRead);
            RawValues = new int[ValuesRead];
            ScaledValues = new double[ValuesRead];
            for (int i = 0; i < ValuesRead; i++)
            {
                RawValues[i] = SimCard.Raw(card.Input(channel.Channel, first + i), channel.Gain, channel.Bipolar);
                ScaledValues[i] = SimCard.Scaled(RawValues[i], channel.Gain, channel.Bipolar);
            }
            t0 = card.ADStream.Start.Value;
            dt = 1.0 / card.ADStream.Frequency;
        }

        private static ADChannel Entry(SimCard card, uint entry)
        {
            Sim.Index(entry, card.AD.Count, "AD channel list entry");
            return card.AD[(int)entry];
        }

        private static SimCard CardOf(object reference)
        {
            SimCard card = reference is ADChannel ? ((ADChannel)reference).Card
                : reference is DAChannel ? ((DAChannel)reference).Card
                : reference is CounterChannel ? ((CounterChannel)reference).Card
                : reference is TTLChannel ? ((TTLChannel)reference).Card : null;
            Sim.Check(card != null, Sim.WrongReference, "The reference is not a measurement channel of a card.");
            return card;
        }
    }
}
