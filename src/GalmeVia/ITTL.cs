using System;
using System.Linq;

namespace GalmeVia
{
    /// <summary>
    /// Every member addresses a card by CardID first and hands its results back through out
    /// parameters, so callers read values from those arguments rather than from a return value.
    /// </summary>
    public interface ITTL
    {
        /// <summary>
        /// Add a channel to the list of the specific card
        /// </summary>
        /// <param name="CardID">ID of the card</param>
        /// <param name="Channel">Channel of the specified Card</param>
        /// <param name="SyncMode">Defines the synchronization to the data stream. 0 - asynchronous, 1 - active,
        /// 2 - passive, 3 - inactive.</param>
        /// <param name="TTLWortbreite">8 Bit (0 - 7)</param>
        /// <param name="MeasurementChannelReference">Returns the measurement channel reference.</param>
        void AddChannelToList(UInt32 CardID, UInt32 Channel, UInt32 SyncMode, UInt32 TTLWortbreite, out Object MeasurementChannelReference);

        /// <summary>
        /// Clears the channel list of a specific card
        /// </summary>
        /// <param name="CardID">CardID of the specific card</param>
        void ClearChannelList(UInt32 CardID);

        /// <summary>
        /// Gets the direction of a specific Channel of a specific card, in or output.
        /// </summary>
        /// <param name="CardID">CardID of the specific card</param>
        /// <param name="Channel">Channel of the specific card</param>
        /// <param name="Direction">Returns the specific direction. Number 1 for output
        /// and 0 for input.
        /// </param>
        void GetChannelDirection(UInt32 CardID, UInt32 Channel, out UInt32 Direction);

        /// <summary>
        /// Returns the size of the channel list
        /// </summary>
        /// <param name="CardID">ID of the card</param>
        /// <param name="ChannelListSize">Returns the size of the channel list</param>
        void GetChannelListSize(uint CardID, out uint ChannelListSize);

        /// <summary>
        /// Returns the current SampleRate/ Updaterate of the specific card.
        /// </summary>
        /// <param name="CardID">ID of the card</param>
        /// <param name="SampleRate">Returns the sample rate</param>
        void GetFrequency(uint CardID, out double SampleRate);

        /// <summary>
        /// Returns the current number of measured channels.
        /// </summary>
        /// <param name="CardID">ID of the card</param>
        /// <param name="NumberOfValues">Returns the number of channels</param>
        void GetNumberOfValues(uint CardID, out uint NumberOfValues);

        void GetStreamPipeLevel(uint CardID, out double StreamPipeLevel);

        /// <summary>
        /// Reads a bit from the given Card and Channel.
        /// </summary>
        /// <param name="CardID">ID of the Card.</param>
        /// <param name="Channel">Number of the Channel.</param>
        /// <param name="BitState">Return the bitstate.</param>
        void ReadBit(UInt32 CardID, uint Channel, out UInt32 BitState);

        void GetBurstSizeInBytes(UInt32 CardID, out UInt32 BurstSizeInBytes);

        /// <summary>
        /// Data is an out array, so the implementation supplies it; this signature does not tie its
        /// length to NumberOfValues.
        /// </summary>
        void ReadData(UInt32 CardID, UInt32 NumberOfValues, out byte[] Data);

        void ReadPort(UInt32 CardID, UInt32 Port, out UInt32 PortState);

        void SetChannelDirection(UInt32 CardID, UInt32 Channel, UInt32 Direction);

        /// <summary>
        /// The rate is a double, the same type GetFrequency returns, so a value read back can be
        /// passed in unchanged.
        /// </summary>
        void SetFrequency(UInt32 CardID, double SampleRate);

        void WriteBit(UInt32 CardID, UInt32 Channel, UInt32 BitState);

        void WritePort(UInt32 CardID, UInt32 Port, UInt32 PortState);

        void GetInfos(UInt32 CardID, out UInt32 PortCount, out UInt32 PortWidth, out UInt32 DigitalInCount, out UInt32 DigitalOutCount);
    }
}
