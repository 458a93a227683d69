/*
 * Exposes output-side operations (channel list, data writes, single-channel writes, rate, start
 * and stop) as static methods that forward to the GalmeVia.IDA held in s_Instance. Each wrapper
 * turns any exception into an error message, a code read from Card.GetLastError and a HasError
 * flag, after first passing the failure to CommonInternal.ShowErrorMessage. Unlike Counter, value
 * outputs are mostly not preset and get their fallback inside the catch.
 */
using System;

namespace ValdaTia
{
    public static class DA
    {
        /// <summary>
        /// Any exception from a call through this field, including one raised while it is null,
        /// ends up in the wrapper's catch.
        /// </summary>
        internal static GalmeVia.IDA s_Instance;

        /// <summary>
        /// Runs before the first DA member is used and calls CommonInternal.LoadAssemblies only if
        /// the field is still null.
        /// </summary>
        static DA()
        {
            if (s_Instance != null) return;

            CommonInternal.LoadAssemblies();
        }

        #region DA
        /// <summary>
        /// Returns the reference created for the added channel, or null on failure.
        /// </summary>
        public static void AddChannelToList(uint CardID, uint Channel, out object MeasurementChannelReference, out String ErrorMessage, out Int32 ErrorCode, out bool HasError)
        {
            ErrorMessage = "";
            ErrorCode = 0;
            HasError = false;
            try
            {
                s_Instance.AddChannelToList(CardID, Channel, out MeasurementChannelReference);
            }

            catch (Exception ex)
            {
                CommonInternal.ShowErrorMessage(s_Instance, System.Reflection.MethodInfo.GetCurrentMethod(), ex.Message, ex.StackTrace, CardID, Channel);

                ErrorMessage = ex.Message;
                ErrorCode = Card.GetLastError();
                HasError = true;
                // Needed because the exception may leave the try before the inner call assigns the
                // reference, and an out parameter must be set on every path.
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

        /// <summary>
        /// ChannelListSize is set either by the inner call or to 0 in the catch.
        /// </summary>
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
                ChannelListSize = 0;
            }
        }

        /// <summary>
        /// NumberOfValues falls back to 0 when the query throws.
        /// </summary>
        public static void GetFifoState(uint CardID, uint Channel, out uint NumberOfValues, out String ErrorMessage, out Int32 ErrorCode, out bool HasError)
        {
            ErrorMessage = "";
            ErrorCode = 0;
            HasError = false;
            try
            {
                s_Instance.GetFifoState(CardID, Channel, out NumberOfValues);
            }

            catch (Exception ex)
            {
                CommonInternal.ShowErrorMessage(s_Instance, System.Reflection.MethodInfo.GetCurrentMethod(), ex.Message, ex.StackTrace, CardID, Channel);

                ErrorMessage = ex.Message;
                ErrorCode = Card.GetLastError();
                HasError = true;
                NumberOfValues = 0;
            }
        }

        /// <summary>
        /// Passes ScaledValues and PartBlock through untouched; NumberOfValues comes back from the
        /// inner call, or 0 after a failure.
        /// </summary>
        public static void WriteScaledData(uint CardID, uint ChannelListEntry, Double[] ScaledValues, uint PartBlock, out uint NumberOfValues, out String ErrorMessage, out Int32 ErrorCode, out bool HasError)
        {
            ErrorMessage = "";
            ErrorCode = 0;
            HasError = false;
            try
            {
                // The array reference itself is forwarded, and the catch below also passes it to
                // the error report.
                s_Instance.WriteScaledData(CardID, ChannelListEntry, ScaledValues, PartBlock, out NumberOfValues);
            }

            catch (Exception ex)
            {
                CommonInternal.ShowErrorMessage(s_Instance, System.Reflection.MethodInfo.GetCurrentMethod(), ex.Message, ex.StackTrace, CardID, ChannelListEntry, ScaledValues, PartBlock);

                ErrorMessage = ex.Message;
                ErrorCode = Card.GetLastError();
                HasError = true;
                NumberOfValues = 0;
            }
        }

        /// <summary>
        /// Raw counterpart of WriteScaledData using int values; failure handling is identical.
        /// </summary>
        public static void WriteRawData(uint CardID, uint ChannelListEntry, int[] RawValues, uint PartBlock, out uint NumberOfValues, out String ErrorMessage, out Int32 ErrorCode, out bool HasError)
        {
            ErrorMessage = "";
            ErrorCode = 0;
            HasError = false;
            try
            {
                s_Instance.WriteRawData(CardID, ChannelListEntry, RawValues, PartBlock, out NumberOfValues);
            }

            catch (Exception ex)
            {
                CommonInternal.ShowErrorMessage(s_Instance, System.Reflection.MethodInfo.GetCurrentMethod(), ex.Message, ex.StackTrace, CardID, ChannelListEntry, RawValues, PartBlock);

                ErrorMessage = ex.Message;
                ErrorCode = Card.GetLastError();
                HasError = true;
                NumberOfValues = 0;
            }
        }

        /// <summary>
        /// Writes one raw value to the channel given by ChannelIndex, an int here rather than the
        /// uint used by the list methods.
        /// </summary>
        public static void WriteChannelRaw(uint CardID, int ChannelIndex, int RawValue, out String ErrorMessage, out Int32 ErrorCode, out bool HasError)
        {
            ErrorMessage = "";
            ErrorCode = 0;
            HasError = false;
            try
            {
                s_Instance.WriteChannelRaw(CardID, ChannelIndex, RawValue);
            }

            catch (Exception ex)
            {
                CommonInternal.ShowErrorMessage(s_Instance, System.Reflection.MethodInfo.GetCurrentMethod(), ex.Message, ex.StackTrace, CardID, ChannelIndex, RawValue);

                ErrorMessage = ex.Message;
                ErrorCode = Card.GetLastError();
                HasError = true;
            }
        }

        /// <summary>
        /// Voltage counterpart of WriteChannelRaw; VoltValue is forwarded and also included in the
        /// failure report.
        /// </summary>
        public static void WriteChannelVoltage(uint CardID, int ChannelIndex, Double VoltValue, out String ErrorMessage, out Int32 ErrorCode, out bool HasError)
        {
            ErrorMessage = "";
            ErrorCode = 0;
            HasError = false;
            try
            {
                s_Instance.WriteChannelVoltage(CardID, ChannelIndex, VoltValue);
            }

            catch (Exception ex)
            {
                CommonInternal.ShowErrorMessage(s_Instance, System.Reflection.MethodInfo.GetCurrentMethod(), ex.Message, ex.StackTrace, CardID, ChannelIndex, VoltValue);

                ErrorMessage = ex.Message;
                ErrorCode = Card.GetLastError();
                HasError = true;
            }
        }

        /// <summary>
        /// A failed query yields SampleRate 0, assigned in the catch.
        /// </summary>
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

        /// <summary>
        /// Forwards the rate unchanged and reports it alongside CardID on failure.
        /// </summary>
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

        /// <summary>
        /// Only CardID is forwarded; success leaves the error outputs at "", 0 and false.
        /// </summary>
        public static void StartOutput(uint CardID, out String ErrorMessage, out Int32 ErrorCode, out bool HasError)
        {
            ErrorMessage = "";
            ErrorCode = 0;
            HasError = false;
            try
            {
                s_Instance.StartOutput(CardID);
            }

            catch (Exception ex)
            {
                CommonInternal.ShowErrorMessage(s_Instance, System.Reflection.MethodInfo.GetCurrentMethod(), ex.Message, ex.StackTrace, CardID);

                ErrorMessage = ex.Message;
                ErrorCode = Card.GetLastError();
                HasError = true;
            }
        }

        /// <summary>
        /// Mirror of StartOutput with the same single-argument call and failure handling.
        /// </summary>
        public static void StopOutput(uint CardID, out String ErrorMessage, out Int32 ErrorCode, out bool HasError)
        {
            ErrorMessage = "";
            ErrorCode = 0;
            HasError = false;
            try
            {
                s_Instance.StopOutput(CardID);
            }

            catch (Exception ex)
            {
                CommonInternal.ShowErrorMessage(s_Instance, System.Reflection.MethodInfo.GetCurrentMethod(), ex.Message, ex.StackTrace, CardID);

                ErrorMessage = ex.Message;
                ErrorCode = Card.GetLastError();
                HasError = true;
            }
        }
        #endregion   
     
    
    }


}
