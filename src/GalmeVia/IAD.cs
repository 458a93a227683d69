/*
 * Declares the analog-input contract. Its members take a UInt32 CardID or an Object reference and
 * hand results back through out parameters; only the FFT reads return a value. AddChannelToList
 * adds a channel to a per-card list and yields an Object reference. Reads address data by
 * channel-list entry, by hardware channel index or by that reference. The ReadData family returns
 * scaled and raw arrays, a start time t0, a step dt and a ValuesRead count; a caller should trust
 * ValuesRead rather than the array lengths.
 */
using System;
using System.Linq;

namespace GalmeVia
{
    public interface IAD
    {
        /// <summary>
        /// Oversampling, Gain and Bipolar are all plain UInt32s, so swapped arguments still
        /// compile. The out reference has the Object type that the reference-taking members accept.
        /// </summary>
        void AddChannelToList(UInt32 CardID, UInt32 Channel, UInt32 Oversampling, UInt32 Gain, UInt32 Bipolar, out Object MeasurementChannelReference);

        void ClearChannelList(UInt32 CardID);

        double[] FFT_ReadData_ByChannelListEntry(UInt32 CardID, UInt32 ChannelListEntry);

        void GetChannelListSize(UInt32 CardID, out UInt32 ChannelListSize);

        /// <summary>
        /// Returns the spectrum of an FFT analyzer.
        /// </summary>
        /// <param name="MesskanalReferenz">Reference of the FFT analyzer online function.</param>
        double[] FFT_ReadData_ByReference(Object MesskanalReferenz);

        void GetNumberOfValues(UInt32 CardID, out UInt32 NumberOfValues);

        void GetFrequency(UInt32 CardID, out double SampleRate);

        void GetStreamPipeLevel(UInt32 CardID, out double StreamPipeLevel);

        /// <summary>
        /// The signature is identical to ReadData_ByChannelListIndex. Both address data by
        /// channel-list entry, not by hardware channel.
        /// </summary>
        void ReadData(UInt32 CardID, UInt32 ChannelListEntry, UInt32 NumberOfValues, out double[] ScaledValues, out int[] RawValues, out DateTime t0, out double dt, out UInt32 ValuesRead);

        void ReadData_ByHWChannelNumber(UInt32 CardID, UInt32 HardwareChannelIndex, UInt32 NumberOfValues, out double[] ScaledValues, out int[] RawValues, out DateTime t0, out double dt, out UInt32 ValuesRead);

        void ReadData_ByChannelListIndex(UInt32 CardID, UInt32 ChannelListEntry, UInt32 NumberOfValues, out double[] ScaledValues, out int[] RawValues, out DateTime t0, out double dt, out UInt32 ValuesRead);

        /// <summary>
        /// This returns one scaled value and one raw value instead of arrays, but it still takes
        /// NumberOfValues and reports ValuesRead.
        /// </summary>
        void ReadData_ByChannelListIndex_ReturnLastValueOnly(UInt32 CardID, UInt32 ChannelListEntry, UInt32 NumberOfValues, out double ScaledValue, out int RawValue, out DateTime t0, out double dt, out UInt32 ValuesRead);

        /// <summary>
        /// HardwareChannelNumber comes back as a signed int, while the index passed in is UInt32.
        /// </summary>
        void GetMeasurementChannelInfos(UInt32 CardID, UInt32 MeasurementChannelIndex, out int HardwareChannelNumber, out string Name, out string Unit, out UInt32 UserScalingMode, out double UserScalingFactorA, out double UserScalingFactorB);

        /// <summary>
        /// There is no CardID here; the card is reached only through the reference.
        /// </summary>
        void ReadData_ByReference(Object MeasurementChannel, UInt32 NumberOfValues, out double[] ScaledValues, out int[] RawValues, out DateTime t0, out double dt, out UInt32 ValuesRead);

        /// <summary>
        /// This takes the same channel settings as ReadSingleValue. It yields a double voltage
        /// where ReadSingleValue yields an int value.
        /// </summary>
        void ReadSingleVoltage(UInt32 CardID, UInt32 Channel, UInt32 Oversampling, UInt32 Gain, UInt32 Bipolar, out double Voltage);

        void ReadSingleValue(UInt32 CardID, UInt32 Channel, UInt32 Oversampling, UInt32 Gain, UInt32 Bipolar, out int Value);

        void SetFrequency(UInt32 CardID, double SampleRate);

        void StartMeasure(UInt32 CardID);

        void StopMeasure(UInt32 CardID);

        /// <summary>
        /// Starts the measurement of the card that the reference belongs to.
        /// </summary>
        /// <param name="CardReference">A measurement channel reference of the card.</param>
        void StartMeasure(Object CardReference);

        void StopMeasure(Object CardReference);

        /// <summary>
        /// Reset_ALL_IEPE acts on the whole card, whereas SetIEPE below targets one hardware
        /// channel index.
        /// </summary>
        void Reset_ALL_IEPE(UInt32 CardID);

        void SetIEPE(UInt32 CardID, UInt32 HardwareChannelIndex, UInt32 IEPEMode, bool Apply20dBGain);
    }
}
