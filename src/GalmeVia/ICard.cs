/*
 * Declares the card-level contract: finding, opening, configuring, starting and querying devices.
 * Most members take a UInt32 CardID, but GetFirstDevice, GetCardIDBySerial and ConnectRemoteDevice
 * hand back an int ID. A caller must convert that int before passing it on, and an unchecked cast
 * of a negative int wraps: -1 becomes 4294967295. Results come back through out parameters, except
 * GetLastError, which returns an int code. StartMeasure and StopMeasure here mirror the same-named
 * members of the AD and counter contracts.
 */
using System;
using System.Linq;

namespace GalmeVia
{
    public interface ICard
    {
        /// <summary>
        /// The six flags form two triples for AD, CT and DA: first whether each is running, then
        /// whether each is configured.
        /// </summary>
        void GetMeasurementState(UInt32 CardID, out bool ADMeasure, out bool CTMeasure, out bool DAOutput, out bool ADMeasureConfigured, out bool CTMeasureConfigured, out bool DAOutputConfigured);

        void ClearAllChannelLists(UInt32 CardID);

        void OpenDevice(UInt32 CardID);

        void CloseDevice(UInt32 CardID);

        void ConnectRemoteDevice(string IPAddr, int UDPPort, out int DeviceID);

        /// <summary>
        /// This reports only how many new devices were connected, not their IDs.
        /// </summary>
        void ConnectRemoteDevices(out UInt32 NewDevicesCount);

        /// <summary>
        /// Connects a remote device by its device settings.
        /// </summary>
        /// <param name="Settings">Device settings, as object or as their text.</param>
        /// <param name="DeviceID">Returns the ID of the connected device.</param>
        void ConnectRemoteDevice(object Settings, out int DeviceID);

        void DisconnectRemoteDevice(UInt32 CardID);

        void IsDeviceOpen(UInt32 CardID, out bool IsOpen);

        void StartMeasure(UInt32 CardID);

        void StopMeasure(UInt32 CardID);

        void SetRunningMode(UInt32 CardID, UInt32 MasterSlave);

        void SetStreamingMode(UInt32 CardID, bool StreamingModeON);

        /// <summary>
        /// The array is passed by ref, so the method may replace the caller's array as well as fill
        /// it.
        /// </summary>
        void PrivateFlashDataRead(UInt32 CardID, ref byte[] FlashDataContent);

        void PrivateFlashDataWrite(UInt32 CardID, byte[] FlashDataContent);

        void PrivateFlashDataClear(UInt32 CardID);

        void ConfigCard(UInt32 CardID, UInt32 TriggerExtern, UInt32 ExternEdge, bool DifferentialMeasurement);

        void ConfigMeasure(UInt32 CardID);

        /// <summary>
        /// The channel lists come back as UInt32 arrays, one per channel kind, plus one flag saying
        /// whether TTL is configured.
        /// </summary>
        void GetMeasurementChannels_All(UInt32 CardID, out UInt32[] ADChannels, out UInt32[] DAChannels, out UInt32[] CTChannelsADSyncronized, out UInt32[] CTChannelsInCounterChannelList, out bool TTL_isConfigured);

        void GetMeasurementChannels_WithAdFrequency(UInt32 CardID, out UInt32[] ADChannels, out UInt32[] CTChannelsADSyncronized, out bool TTL_isConfigured);

        void GetMeasurementChannels_WithCtFrequency(UInt32 CardID, out UInt32[] CTChannels);

        void GetOutputChannels(UInt32 CardID, out UInt32[] DAChannels);

        /// <summary>
        /// The twelve ints come in groups of three (sample width, sample rate, channel count) for
        /// AD, DA, CT and TTL, in that order.
        /// </summary>
        void GetCardAttributeInfos(UInt32 CardID, out int ADSampleWidth, out int ADSampleRate, out int ADChannels, out int DASampleWidth, out int DASampleRate, out int DAChannels, out int CTSampleWidth, out int CTSampleRate, out int CTChannels, out int TTLSampleWidth, out int TTLSampleRate, out int TTLChannels);

        void GetCardIDBySerial(string SerialNumber, out int CardID);

        /// <summary>
        /// Apart from the two leading version ints, every value here is returned as a string.
        /// </summary>
        void GetCardVersionInfos(UInt32 CardID, out int MeasurementProcessorVersion, out int Controller, out string SerialNumber, out string CardName, out string CustomerName, out string Customer_DateOfPurchase, out string CustomerNumber, out string CardProducer, out string CardSeller, out string ManufactureName, out string MAILibVersion, out string WDMDriverVersion, out string MAIv2NETVersionInfo);

        void GetFirstDevice(out int CardID);

        void GetHW_SW_Extensions(UInt32 CardID, out UInt32 HardwareExtension, out UInt32 SoftwareExtension);

        void GetInstalledDevicesSerialNumbers(out string[] SerialNumbersOfInstalledDevices);

        void IsUSBHighSpeed(UInt32 CardID, out bool IsUSBHighSpeed);

        void Audio_ADToggleHPFilter(UInt32 CardID, UInt32 AudioChannelIndex, bool HPFilterIsOn);

        void Audio_ADToggleHPFilterResponse(UInt32 CardID, UInt32 AudioControllerIndex, UInt32 FilterResponseType);

        void Audio_DAToggleLoopbackMode(UInt32 CardID, bool LoopbackModeIsOn);

        void Audio_DAToggleMonauralMode(UInt32 CardID, bool MonauralModeIsOn);

        /// <summary>
        /// Data is a two-dimensional double array, and the call waits up to Timeout. ValuesWritten
        /// reports how much was actually accepted.
        /// </summary>
        void PutMultipleDAChannels(UInt32 CardID, double[,] Data, UInt32 MinimumNumberOfValuesPerChannel, double Timeout, out UInt32 ValuesWritten);

        /// <summary>
        /// Returns the code of the last error.
        /// </summary>
        int GetLastError();
    }
}
