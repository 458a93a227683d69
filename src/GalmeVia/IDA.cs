/*
 * Declares the analog-output contract. Data can be streamed through a per-card channel list
 * (AddChannelToList, WriteScaledData or WriteRawData, then StartOutput and StopOutput).
 * Alternatively, a single value can be written directly to one channel.
 */
using System;
using System.Linq;

namespace GalmeVia
{
    public interface IDA
    {
        void AddChannelToList(UInt32 CardID, UInt32 Channel, out Object MeasurementChannelReference);

        void ClearChannelList(UInt32 CardID);

        void GetChannelListSize(UInt32 CardID, out UInt32 ChannelListSize);

        void GetFifoState(UInt32 CardID, UInt32 Channel, out UInt32 NumberOfValues);

        /// <summary>
        /// NumberOfValues is an out count, so the caller learns how many of the passed values were
        /// handled.
        /// </summary>
        void WriteScaledData(UInt32 CardID, UInt32 ChannelListEntry, double[] ScaledValues, UInt32 PartBlock, out UInt32 NumberOfValues);

        void WriteRawData(UInt32 CardID, UInt32 ChannelListEntry, int[] RawValues, UInt32 PartBlock, out UInt32 NumberOfValues);

        /// <summary>
        /// Unlike the other members, the channel here is a signed int ChannelIndex.
        /// </summary>
        void WriteChannelRaw(UInt32 CardID, int ChannelIndex, int RawValue);

        void WriteChannelVoltage(UInt32 CardID, int ChannelIndex, double VoltValue);

        void GetFrequency(UInt32 CardID, out double SampleRate);

        void SetFrequency(UInt32 CardID, double SampleRate);

        void StartOutput(UInt32 CardID);

        void StopOutput(UInt32 CardID);
    }
}
