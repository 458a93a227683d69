/*
 * Static entry points for TTL calls that the host makes with plain values. Each method forwards to
 * the GalmeVia.ITTL object in s_Instance and turns any exception into the ErrorMessage, ErrorCode
 * and HasError outputs, so the exception never reaches the caller. Every method first sets "", 0
 * and false, so a call that returns normally reports no error. On an exception it passes the
 * method and its input arguments to CommonInternal.ShowErrorMessage, then takes the message from
 * the exception and the code from Card.GetLastError, and sets each value output to 0, null or an
 * empty array. The static constructor calls CommonInternal.LoadAssemblies on first use of the
 * class.
 */
using System;

namespace ValdaTia
{
    public static class TTL
    {
        /// <summary>
        /// Shared by all methods, and nothing in this class assigns it. If it is null, each call
        /// fails with a NullReferenceException, which the catch reports like any other error.
        /// </summary>
        internal static GalmeVia.ITTL s_Instance;

        static TTL()
        {
            if (s_Instance != null) return;

            // A static constructor runs at most once per application domain. If LoadAssemblies
            // throws here, every later use of TTL throws TypeInitializationException before its
            // try block is reached.
            CommonInternal.LoadAssemblies();
        }

        public static void AddChannelToList(uint CardID, uint Channel, uint SyncMode, uint TTLWortbreite, out object MeasurementChannelReference, out String ErrorMessage, out Int32 ErrorCode, out bool HasError)
        {
            // The error outputs are set before the try because out parameters must be assigned on
            // every path, and a normal return must report no error.
            ErrorMessage = "";
            ErrorCode = 0;
            HasError = false;
            try
            {
                // The channel reference comes from the plugin and is handed to the host unchanged
                // as an object, for use in later calls.
                s_Instance.AddChannelToList(CardID, Channel, SyncMode, TTLWortbreite, out MeasurementChannelReference);
            }

            catch (Exception ex)
            {
                // The input arguments follow the method's own order and leave out the out
                // parameters, so the error display lists only what the caller passed,
                // TTLWortbreite included.
                CommonInternal.ShowErrorMessage(s_Instance, System.Reflection.MethodInfo.GetCurrentMethod(), ex.Message, ex.StackTrace, CardID, Channel, SyncMode, TTLWortbreite);

                ErrorMessage = ex.Message;
                // The code comes from Card.GetLastError, which is read after ShowErrorMessage
                // returns, not from the exception.
                ErrorCode = Card.GetLastError();
                HasError = true;
                // An out parameter must also be assigned when the call throws, so the reference is
                // set to null.
                MeasurementChannelReference = null;
            }
        }

        public static void ClearChannelList(uint CardID, out String ErrorMessage, out Int32 ErrorCode, out bool HasError)
        {
            ErrorMessage = "";
            ErrorCode = 0;
            HasError = false;
            try
            {
                // Only the error outputs come back, so the catch has no value output to reset.
                s_Instance.ClearChannelList(CardID);
            }

            catch (Exception ex)
            {
                CommonInternal.ShowErrorMessage(s_Instance, System.Reflection.MethodInfo.GetCurrentMethod(), ex.Message, ex.StackTrace, CardID);

                ErrorMessage = ex.Message;
                ErrorCode = Card.GetLastError();
                HasError = true;
            }
        }

        public static void GetChannelDirection(uint CardID, uint Channel, out uint Direction, out String ErrorMessage, out Int32 ErrorCode, out bool HasError)
        {
            ErrorMessage = "";
            ErrorCode = 0;
            HasError = false;
            try
            {
                s_Instance.GetChannelDirection(CardID, Channel, out Direction);
            }

            catch (Exception ex)
            {
                CommonInternal.ShowErrorMessage(s_Instance, System.Reflection.MethodInfo.GetCurrentMethod(), ex.Message, ex.StackTrace, CardID, Channel);

                ErrorMessage = ex.Message;
                ErrorCode = Card.GetLastError();
                HasError = true;
                // A failed call reports 0, the same as a real 0, so only HasError tells them
                // apart. This holds for every numeric output in this class.
                Direction = 0;
            }
        }

        public static void GetChannelListSize(uint CardID, out uint ChannelListSize, out String ErrorMessage, out Int32 ErrorCode, out bool HasError)
        {
            ErrorMessage = "";
            ErrorCode = 0;
            HasError = false;
            try
            {
                s_Instance.GetChannelListSize(CardID, out ChannelListSize);
            }

            catch (Exception ex)
            {
                CommonInternal.ShowErrorMessage(s_Instance, System.Reflection.MethodInfo.GetCurrentMethod(), ex.Message, ex.StackTrace, CardID);

                ErrorMessage = ex.Message;
                ErrorCode = Card.GetLastError();
                HasError = true;
                // A size of 0 on failure looks the same as an empty channel list.
                ChannelListSize = 0;
            }
        }

        public static void GetFrequency(uint CardID, out double SampleRate, out String ErrorMessage, out Int32 ErrorCode, out bool HasError)
        {
            ErrorMessage = "";
            ErrorCode = 0;
            HasError = false;
            try
            {
                s_Instance.GetFrequency(CardID, out SampleRate);
            }

            catch (Exception ex)
            {
                CommonInternal.ShowErrorMessage(s_Instance, System.Reflection.MethodInfo.GetCurrentMethod(), ex.Message, ex.StackTrace, CardID);

                ErrorMessage = ex.Message;
                ErrorCode = Card.GetLastError();
                HasError = true;
                SampleRate = 0;
            }
        }

        public static void GetNumberOfValues(uint CardID, out uint NumberOfValues, out String ErrorMessage, out Int32 ErrorCode, out bool HasError)
        {
            ErrorMessage = "";
            ErrorCode = 0;
            HasError = false;
            try
            {
                s_Instance.GetNumberOfValues(CardID, out NumberOfValues);
            }

            catch (Exception ex)
            {
                CommonInternal.ShowErrorMessage(s_Instance, System.Reflection.MethodInfo.GetCurrentMethod(), ex.Message, ex.StackTrace, CardID);

                ErrorMessage = ex.Message;
                ErrorCode = Card.GetLastError();
                HasError = true;
                // A count of 0 on failure looks like an empty buffer, so HasError has to be
                // checked before any data is read.
                NumberOfValues = 0;
            }
        }

        public static void GetStreamPipeLevel(uint CardID, out double StreamPipeLevel, out String ErrorMessage, out Int32 ErrorCode, out bool HasError)
        {
            ErrorMessage = "";
            ErrorCode = 0;
            HasError = false;
            try
            {
                s_Instance.GetStreamPipeLevel(CardID, out StreamPipeLevel);
            }

            catch (Exception ex)
            {
                CommonInternal.ShowErrorMessage(s_Instance, System.Reflection.MethodInfo.GetCurrentMethod(), ex.Message, ex.StackTrace, CardID);

                ErrorMessage = ex.Message;
                ErrorCode = Card.GetLastError();
                HasError = true;
                StreamPipeLevel = 0;
            }
        }

        public static void ReadBit(uint CardID, uint Channel, out uint BitState, out String ErrorMessage, out Int32 ErrorCode, out bool HasError)
        {
            ErrorMessage = "";
            ErrorCode = 0;
            HasError = false;
            try
            {
                s_Instance.ReadBit(CardID, Channel, out BitState);
            }

            catch (Exception ex)
            {
                CommonInternal.ShowErrorMessage(s_Instance, System.Reflection.MethodInfo.GetCurrentMethod(), ex.Message, ex.StackTrace, CardID, Channel);

                ErrorMessage = ex.Message;
                ErrorCode = Card.GetLastError();
                HasError = true;
                // A state of 0 on failure cannot be told apart from a low bit.
                BitState = 0;
            }
        }

        public static void GetBurstSizeInBytes(uint CardID, out uint BurstSizeInBytes, out String ErrorMessage, out Int32 ErrorCode, out bool HasError)
        {
            ErrorMessage = "";
            ErrorCode = 0;
            HasError = false;
            try
            {
                s_Instance.GetBurstSizeInBytes(CardID, out BurstSizeInBytes);
            }

            catch (Exception ex)
            {
                CommonInternal.ShowErrorMessage(s_Instance, System.Reflection.MethodInfo.GetCurrentMethod(), ex.Message, ex.StackTrace, CardID);

                ErrorMessage = ex.Message;
                ErrorCode = Card.GetLastError();
                HasError = true;
                BurstSizeInBytes = 0;
            }
        }

        public static void ReadData(uint CardID, uint NumberOfValues, out byte[] Data, out String ErrorMessage, out Int32 ErrorCode, out bool HasError)
        {
            ErrorMessage = "";
            ErrorCode = 0;
            HasError = false;
            try
            {
                // Data is whatever array the plugin returns; its length is not compared with
                // NumberOfValues here.
                s_Instance.ReadData(CardID, NumberOfValues, out Data);
            }

            catch (Exception ex)
            {
                CommonInternal.ShowErrorMessage(s_Instance, System.Reflection.MethodInfo.GetCurrentMethod(), ex.Message, ex.StackTrace, CardID, NumberOfValues);

                ErrorMessage = ex.Message;
                ErrorCode = Card.GetLastError();
                HasError = true;
                // On failure the host gets a zero-length array instead of null.
                Data = new byte[0];
            }
        }

        public static void ReadPort(uint CardID, uint Port, out uint PortState, out String ErrorMessage, out Int32 ErrorCode, out bool HasError)
        {
            ErrorMessage = "";
            ErrorCode = 0;
            HasError = false;
            try
            {
                s_Instance.ReadPort(CardID, Port, out PortState);
            }

            catch (Exception ex)
            {
                CommonInternal.ShowErrorMessage(s_Instance, System.Reflection.MethodInfo.GetCurrentMethod(), ex.Message, ex.StackTrace, CardID, Port);

                ErrorMessage = ex.Message;
                ErrorCode = Card.GetLastError();
                HasError = true;
                // A state of 0 on failure looks like a port with all bits low.
                PortState = 0;
            }
        }

        public static void SetChannelDirection(uint CardID, uint Channel, uint Direction, out String ErrorMessage, out Int32 ErrorCode, out bool HasError)
        {
            ErrorMessage = "";
            ErrorCode = 0;
            HasError = false;
            try
            {
                s_Instance.SetChannelDirection(CardID, Channel, Direction);
            }

            catch (Exception ex)
            {
                // Setters have no value output, so the catch fills only the error outputs, and the
                // value that was to be set appears among the values shown.
                CommonInternal.ShowErrorMessage(s_Instance, System.Reflection.MethodInfo.GetCurrentMethod(), ex.Message, ex.StackTrace, CardID, Channel, Direction);

                ErrorMessage = ex.Message;
                ErrorCode = Card.GetLastError();
                HasError = true;
            }
        }

        public static void SetFrequency(uint CardID, double SampleRate, out String ErrorMessage, out Int32 ErrorCode, out bool HasError)
        {
            ErrorMessage = "";
            ErrorCode = 0;
            HasError = false;
            try
            {
                s_Instance.SetFrequency(CardID, SampleRate);
            }

            catch (Exception ex)
            {
                CommonInternal.ShowErrorMessage(s_Instance, System.Reflection.MethodInfo.GetCurrentMethod(), ex.Message, ex.StackTrace, CardID, SampleRate);

                ErrorMessage = ex.Message;
                ErrorCode = Card.GetLastError();
                HasError = true;
            }
        }

        public static void WriteBit(uint CardID, uint Channel, uint BitState, out String ErrorMessage, out Int32 ErrorCode, out bool HasError)
        {
            ErrorMessage = "";
            ErrorCode = 0;
            HasError = false;
            try
            {
                s_Instance.WriteBit(CardID, Channel, BitState);
            }

            catch (Exception ex)
            {
                CommonInternal.ShowErrorMessage(s_Instance, System.Reflection.MethodInfo.GetCurrentMethod(), ex.Message, ex.StackTrace, CardID, Channel, BitState);

                ErrorMessage = ex.Message;
                ErrorCode = Card.GetLastError();
                HasError = true;
            }
        }

        public static void WritePort(uint CardID, uint Port, uint PortState, out String ErrorMessage, out Int32 ErrorCode, out bool HasError)
        {
            ErrorMessage = "";
            ErrorCode = 0;
            HasError = false;
            try
            {
                s_Instance.WritePort(CardID, Port, PortState);
            }

            catch (Exception ex)
            {
                CommonInternal.ShowErrorMessage(s_Instance, System.Reflection.MethodInfo.GetCurrentMethod(), ex.Message, ex.StackTrace, CardID, Port, PortState);

                ErrorMessage = ex.Message;
                ErrorCode = Card.GetLastError();
                HasError = true;
            }
        }

        public static void GetInfos(uint CardID, out uint PortCount, out uint PortWidth, out uint DigitalInCount, out uint DigitalOutCount, out String ErrorMessage, out Int32 ErrorCode, out bool HasError)
        {
            ErrorMessage = "";
            ErrorCode = 0;
            HasError = false;
            try
            {
                s_Instance.GetInfos(CardID, out PortCount, out PortWidth, out DigitalInCount, out DigitalOutCount);
            }

            catch (Exception ex)
            {
                // Only CardID is passed on for display, because the other four parameters are
                // outputs.
                CommonInternal.ShowErrorMessage(s_Instance, System.Reflection.MethodInfo.GetCurrentMethod(), ex.Message, ex.StackTrace, CardID);

                ErrorMessage = ex.Message;
                ErrorCode = Card.GetLastError();
                HasError = true;
                // All four outputs are set to 0, because every out parameter must be assigned even
                // when the call throws.
                PortCount = 0;
                PortWidth = 0;
                DigitalInCount = 0;
                DigitalOutCount = 0;
            }
        }
    }
}
