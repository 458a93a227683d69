/*
 * Declares the counter contract. Several members create a counter measurement channel for a card
 * and channel and each returns an Object reference: PlusewidthCounter, PeriodCounter,
 * IncrementCounter, ImpulsConter, FrequencyCounter and CreateMaesurementChannel. SetParameter and
 * GetParameter address a channel either by that reference or by CardID plus channel-list entry.
 * Data is read as UInt32 arrays, as a last value only, or as a double waveform with T0 and dT.
 * Each read reports NumberOfValuesRead.
 */
using System;
using System.Linq;

namespace GalmeVia
{
    public interface ICounter
    {
        void StartMeasure(UInt32 CardID);

        void StopMeasure(UInt32 CardID);

        void GetFrequency(UInt32 CardID, out double SampleRate);

        void SetFrequency(UInt32 CardID, double SampleRate);

        /// <summary>
        /// The single value is unsigned, like the array reads below, whereas ReadData_Wave yields
        /// doubles.
        /// </summary>
        void ReadSingleValue(UInt32 CardID, UInt32 ChannelListEntry, out UInt32 SingleValue);

        void GetMeasurementChannelInfos(UInt32 CardID, UInt32 MeasurementChannelIndex, out int HardwareChannelNumber, out int CounterType, out string Name, out string Unit);

        void ReadData(UInt32 CardID, UInt32 ChannelListEntry, UInt32 NumberOfValuesToRead, out UInt32[] Data, out UInt32 NumberOfValuesRead);

        void ReadData_ReturnLastValueOnly(UInt32 CardID, UInt32 ChannelListEntry, UInt32 NumberOfValuesToRead, out UInt32 LastValue, out UInt32 NumberOfValuesRead);

        /// <summary>
        /// This is the only read that adds timing (T0 and dT) and converts values to double.
        /// </summary>
        void ReadData_Wave(UInt32 CardID, UInt32 ChannelListEntry, UInt32 NumberOfValuesToRead, out double[] Data, out DateTime T0, out double dT, out UInt32 NumberOfValuesRead);

        /// <summary>
        /// Resolution comes after SyncToAD here and in PeriodCounter.
        /// </summary>
        void PlusewidthCounter(UInt32 CardID, UInt32 Channel, UInt32 Edge, bool SyncToAD, UInt32 Resolution, out Object MeasurementChannelReference);

        void PeriodCounter(UInt32 CardID, UInt32 Channel, UInt32 Edge, bool SyncToAD, UInt32 Resolution, out Object MeasurementChannelReference);

        void IncrementCounter(UInt32 CardID, UInt32 Channel, UInt32 Edge, bool SoftwareReset, UInt32 HWResetMode, UInt32 HWResetEdge, UInt32 InterpolationMode, bool SyncToAD, out Object MeasurementChannelReference);

        void ImpulsConter(UInt32 CardID, UInt32 Channel, UInt32 PresetValue, UInt32 UpDown, UInt32 Edge, bool SyncToAD, out Object MeasurementChannelReference);

        void GetStreamPipeLevel(UInt32 CardID, out double StreamPipeLevel);

        /// <summary>
        /// GetNumberOfValues counts for the whole card; GetNumberOfValuesForChannel below narrows
        /// the count to one measurement channel index.
        /// </summary>
        void GetNumberOfValues(UInt32 CardID, out UInt32 NumberOfValues);

        void GetNumberOfValuesForChannel(UInt32 CardID, UInt32 MeasurementChannelIndex, out UInt32 NumberOfValues);

        void GetChannelListSize(UInt32 CardID, out UInt32 ChannelListSize);

        /// <summary>
        /// The order is Resolution then SyncToAD, the reverse of PlusewidthCounter. The two types
        /// differ, so a positional swap fails to compile rather than passing silently.
        /// </summary>
        void FrequencyCounter(UInt32 CardID, UInt32 Channel, UInt32 Edge, UInt32 Resolution, bool SyncToAD, out Object MeasurementChannelReference);

        void ClearChannelList(UInt32 CardID);

        void SetBounceSuppression(UInt32 CardID, UInt32 BounceSuppression);

        void GetBounceSuppression(UInt32 CardID, out UInt32 BounceSuppression);

        /// <summary>
        /// Success reports whether the value was taken; the reference overload and the CardID
        /// overload both return it.
        /// </summary>
        void SetParameter(Object MeasurementChannelReference, UInt32 ParameterIndex, UInt32 ParameterValue, out bool Success);

        void GetParameter(Object MeasurementChannelReference, UInt32 ParameterIndex, out UInt32 ParameterValue);

        void SetParameter(UInt32 CardID, UInt32 ChannelListEntry, UInt32 ParameterIndex, UInt32 ParameterValue, out bool Success);

        void GetParameter(UInt32 CardID, UInt32 ChannelListEntry, UInt32 ParameterIndex, out UInt32 ParameterValue);

        void CreateMaesurementChannel(UInt32 CardID, UInt32 Channel, UInt32 CounterMode, bool SyncToAD, out Object MeasurementChannelReference);
    }
}
