/*
 * Exposes counter operations as static methods that never throw to the caller, each forwarding its
 * arguments to the GalmeVia.ICounter held in s_Instance. Every wrapper first presets ErrorMessage
 * to "", ErrorCode to 0 and HasError to false, then makes the forwarded call inside a try block.
 * When that call throws, the catch passes the instance, the running method and the arguments to
 * CommonInternal.ShowErrorMessage, and then fills the three error outputs, so callers test
 * HasError instead of catching. The channel-creating methods hand back a reference typed as
 * object, which is the type the object-taking SetParameter and GetParameter overloads expect.
 */
using System;

namespace ValdaTia
{
    public static class Counter
    {
        /// <summary>
        /// Shared by every wrapper below; any exception raised while calling through it, including
        /// a NullReferenceException while it is still null, is caught and reported like any other
        /// failure.
        /// </summary>
        internal static GalmeVia.ICounter s_Instance;

        /// <summary>
        /// Runs once, before the first use of any Counter member, so every wrapper sees whatever
        /// this setup step leaves behind.
        /// </summary>
        static Counter()
        {
            // Skips CommonInternal.LoadAssemblies when the field already holds an instance.
            if (s_Instance != null) return;

            CommonInternal.LoadAssemblies();
        }

        /// <summary>
        /// Forwards only CardID; on success the three outputs keep their preset values "", 0 and
        /// false.
        /// </summary>
        public static void StartMeasure(uint CardID, out string ErrorMessage, out Int32 ErrorCode, out bool HasError)
        {
            // Out parameters must be assigned on every path, so the success values are written
            // first and only the catch overwrites them.
            ErrorMessage = "";
            ErrorCode = 0;
            HasError = false;
            try
            {
                s_Instance.StartMeasure(CardID);

            }

            catch (Exception ex)
            {
                // MethodInfo.GetCurrentMethod, called here, yields this wrapper
                // (Counter.StartMeasure), not the inner ICounter method, and the trailing
                // arguments are the inputs that went into the call.
                CommonInternal.ShowErrorMessage(s_Instance, System.Reflection.MethodInfo.GetCurrentMethod(), ex.Message, ex.StackTrace, CardID);

                ErrorMessage = ex.Message;
                // The numeric code comes from Card.GetLastError rather than from the exception, so
                // it is read only after the failure and after the report above.
                ErrorCode = Card.GetLastError();
                HasError = true;
            }
        }

        /// <summary>
        /// Same shape as StartMeasure: one forwarded call, and on failure the report gets CardID
        /// alone.
        /// </summary>
        public static void StopMeasure(uint CardID, out string ErrorMessage, out Int32 ErrorCode, out bool HasError)
        {
            ErrorMessage = "";
            ErrorCode = 0;
            HasError = false;
            try
            {
                s_Instance.StopMeasure(CardID);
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
        /// SampleRate is not preset, so it gets its value either from the inner call through the
        /// out argument or from the catch below.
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
                // Required for definite assignment, because an exception can leave the try before
                // the inner call assigns SampleRate; a failing read therefore returns SampleRate 0
                // with HasError true.
                SampleRate = 0;
            }
        }

        /// <summary>
        /// Forwards the requested rate unchanged; the report on failure includes both CardID and
        /// SampleRate.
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
        /// Reads one value for one channel-list entry; on failure SingleValue is forced to 0 in the
        /// catch, for the same definite-assignment reason as in GetFrequency.
        /// </summary>
        public static void ReadSingleValue(uint CardID, uint ChannelListEntry, out uint SingleValue, out String ErrorMessage, out Int32 ErrorCode, out bool HasError)
        {
            ErrorMessage = "";
            ErrorCode = 0;
            HasError = false;
            try
            {
                s_Instance.ReadSingleValue(CardID, ChannelListEntry, out SingleValue);

            }

            catch (Exception ex)
            {
                CommonInternal.ShowErrorMessage(s_Instance, System.Reflection.MethodInfo.GetCurrentMethod(), ex.Message, ex.StackTrace, CardID, ChannelListEntry);

                ErrorMessage = ex.Message;
                ErrorCode = Card.GetLastError();
                HasError = true;
                SingleValue = 0;



            }
        }

        /// <summary>
        /// Returns four descriptive outputs for one measurement channel index, all preset before
        /// the try so the catch does not have to assign them.
        /// </summary>
        public static void GetMeasurementChannelInfos(uint CardID, uint MeasurementChannelIndex, out int HardwareChannelNumber, out int CounterType, out String Name, out String Unit, out String ErrorMessage, out Int32 ErrorCode, out bool HasError)
        {
            ErrorMessage = "";
            ErrorCode = 0;
            HasError = false;
            // -1 marks "no hardware channel" on failure; out arguments are passed by reference, so
            // anything the inner call wrote before throwing stays in place instead of these
            // defaults.
            HardwareChannelNumber = -1;
            Name = "";
            Unit = "";
            CounterType = 0;
            try
            {
                s_Instance.GetMeasurementChannelInfos(CardID, MeasurementChannelIndex, out HardwareChannelNumber, out CounterType, out Name, out Unit);

            }

            catch (Exception ex)
            {
                CommonInternal.ShowErrorMessage(s_Instance, System.Reflection.MethodInfo.GetCurrentMethod(), ex.Message, ex.StackTrace, CardID, MeasurementChannelIndex);

                ErrorMessage = ex.Message;
                ErrorCode = Card.GetLastError();
                HasError = true;




            }
        }

        /// <summary>
        /// Data starts as null and NumberOfValuesRead as 0; on success both come from the inner
        /// call, so the caller should rely on NumberOfValuesRead rather than assume Data holds
        /// NumberOfValuesToRead entries.
        /// </summary>
        public static void ReadData(uint CardID, uint ChannelListEntry, uint NumberOfValuesToRead, out uint[] Data, out uint NumberOfValuesRead, out String ErrorMessage, out Int32 ErrorCode, out bool HasError)
        {
            ErrorMessage = "";
            ErrorCode = 0;
            HasError = false;
            NumberOfValuesRead = 0;
            Data = null;
            try
            {
                s_Instance.ReadData(CardID, ChannelListEntry, NumberOfValuesToRead, out Data, out NumberOfValuesRead);


            }

            catch (Exception ex)
            {
                CommonInternal.ShowErrorMessage(s_Instance, System.Reflection.MethodInfo.GetCurrentMethod(), ex.Message, ex.StackTrace, CardID, ChannelListEntry);

                ErrorMessage = ex.Message;
                ErrorCode = Card.GetLastError();
                HasError = true;



            }
        }

        /// <summary>
        /// Passes NumberOfValuesToRead through like ReadData but exposes only LastValue and the
        /// count, both preset to 0.
        /// </summary>
        public static void ReadData_ReturnLastValueOnly(uint CardID, uint ChannelListEntry
, uint NumberOfValuesToRead, out uint LastValue, out uint NumberOfValuesRead, out String ErrorMessage, out Int32 ErrorCode, out bool HasError)
        {
            ErrorMessage = "";
            ErrorCode = 0;
            HasError = false;
            NumberOfValuesRead = 0;
            LastValue = 0;
            try
            {
                s_Instance.ReadData_ReturnLastValueOnly(CardID, ChannelListEntry, NumberOfValuesToRead, out LastValue, out NumberOfValuesRead);


            }
            catch (Exception ex)
            {
                CommonInternal.ShowErrorMessage(s_Instance, System.Reflection.MethodInfo.GetCurrentMethod(), ex.Message, ex.StackTrace, CardID, ChannelListEntry);

                ErrorMessage = ex.Message;
                ErrorCode = Card.GetLastError();
                HasError = true;



            }
        }

        /// <summary>
        /// On failure the caller gets Data null, T0 DateTime.MinValue, dT 0 and NumberOfValuesRead
        /// 0, unless the inner call set some of them before throwing.
        /// </summary>
        public static void ReadData_Wave(uint CardID, uint ChannelListEntry, uint NumberOfValuesToRead, out double[] Data, out System.DateTime T0, out double dT, out uint NumberOfValuesRead, out String ErrorMessage, out Int32 ErrorCode, out bool HasError)
        {
            ErrorMessage = "";
            ErrorCode = 0;
            HasError = false;
            NumberOfValuesRead = 0;
            Data = null;

            // DateTime cannot be null, so MinValue serves as the "no start time" value.
            T0 = DateTime.MinValue;
            dT = 0;
            try
            {
                s_Instance.ReadData_Wave(CardID, ChannelListEntry, NumberOfValuesToRead, out Data, out T0, out dT, out NumberOfValuesRead);


            }


            catch (Exception ex)
            {
                CommonInternal.ShowErrorMessage(s_Instance, System.Reflection.MethodInfo.GetCurrentMethod(), ex.Message, ex.StackTrace, CardID, ChannelListEntry);

                ErrorMessage = ex.Message;
                ErrorCode = Card.GetLastError();
                HasError = true;



            }
        }
        /// <summary>
        /// Creates a channel and returns its reference through MeasurementChannelReference, which
        /// stays null when creation fails.
        /// </summary>
        public static void PlusewidthCounter(uint CardID, uint Channel, uint Edge, bool SyncToAD, uint Resolution, out object MeasurementChannelReference, out String ErrorMessage, out Int32 ErrorCode, out bool HasError)
        {
            ErrorMessage = "";
            ErrorCode = 0;
            HasError = false;
            MeasurementChannelReference = null;
            try
            {
                s_Instance.PlusewidthCounter(CardID, Channel, Edge, SyncToAD, Resolution, out MeasurementChannelReference);


            }
            catch (Exception ex)
            {
                // The report lists Edge before Channel, so its order differs from the parameter
                // order.
                CommonInternal.ShowErrorMessage(s_Instance, System.Reflection.MethodInfo.GetCurrentMethod(), ex.Message, ex.StackTrace, CardID, Edge, Channel, SyncToAD, Resolution);

                ErrorMessage = ex.Message;
                ErrorCode = Card.GetLastError();
                HasError = true;

            }
        }

        /// <summary>
        /// Same argument list and failure handling as PlusewidthCounter, forwarded to the ICounter
        /// method of the same name.
        /// </summary>
        public static void PeriodCounter(uint CardID, uint Channel, uint Edge, bool SyncToAD, uint Resolution, out object MeasurementChannelReference, out String ErrorMessage, out Int32 ErrorCode, out bool HasError)
        {
            ErrorMessage = "";
            ErrorCode = 0;
            HasError = false;
            MeasurementChannelReference = null;
            try
            {
                s_Instance.PeriodCounter(CardID, Channel, Edge, SyncToAD, Resolution, out MeasurementChannelReference);


            }
            catch (Exception ex)
            {
                CommonInternal.ShowErrorMessage(s_Instance, System.Reflection.MethodInfo.GetCurrentMethod(), ex.Message, ex.StackTrace, CardID, Edge, Channel, SyncToAD, Resolution);

                ErrorMessage = ex.Message;
                ErrorCode = Card.GetLastError();
                HasError = true;

            }
        }

        /// <summary>
        /// Takes the most configuration inputs of the creation wrappers, and every one is passed
        /// through unchanged and also listed in the report on failure.
        /// </summary>
        public static void IncrementCounter(uint CardID, uint Channel, uint Edge, bool SoftwareReset, uint HWResetMode, uint HWResetEdge, uint InterpolationMode, bool SyncToAD, out object MeasurementChannelReference, out String ErrorMessage, out Int32 ErrorCode, out bool HasError)
        {
            ErrorMessage = "";
            ErrorCode = 0;
            HasError = false;
            MeasurementChannelReference = null;
            try
            {
                s_Instance.IncrementCounter(CardID, Channel, Edge, SoftwareReset, HWResetMode, HWResetEdge, InterpolationMode, SyncToAD, out MeasurementChannelReference);


            }
            catch (Exception ex)
            {
                CommonInternal.ShowErrorMessage(s_Instance, System.Reflection.MethodInfo.GetCurrentMethod(), ex.Message, ex.StackTrace, CardID, Channel, Edge, SoftwareReset, HWResetMode, HWResetEdge, InterpolationMode, SyncToAD);

                ErrorMessage = ex.Message;
                ErrorCode = Card.GetLastError();
                HasError = true;

            }

        }

        /// <summary>
        /// Forwards PresetValue and UpDown as they are; MeasurementChannelReference is null on
        /// failure.
        /// </summary>
        public static void ImpulsConter(uint CardID, uint Channel, uint PresetValue, uint UpDown, uint Edge, bool SyncToAD, out object MeasurementChannelReference, out String ErrorMessage, out Int32 ErrorCode, out bool HasError)
        {
            ErrorMessage = "";
            ErrorCode = 0;
            HasError = false;
            MeasurementChannelReference = null;
            try
            {
                s_Instance.ImpulsConter(CardID, Channel, PresetValue, UpDown, Edge, SyncToAD, out MeasurementChannelReference);


            }
            catch (Exception ex)
            {
                CommonInternal.ShowErrorMessage(s_Instance, System.Reflection.MethodInfo.GetCurrentMethod(), ex.Message, ex.StackTrace, CardID, Channel, PresetValue, UpDown, Edge, SyncToAD);

                ErrorMessage = ex.Message;
                ErrorCode = Card.GetLastError();
                HasError = true;

            }
        }

        /// <summary>
        /// StreamPipeLevel is preset to 0, so a failed query returns 0 with HasError true.
        /// </summary>
        public static void GetStreamPipeLevel(uint CardID, out double StreamPipeLevel, out String ErrorMessage, out Int32 ErrorCode, out bool HasError)
        {
            ErrorMessage = "";
            ErrorCode = 0;
            HasError = false;
            StreamPipeLevel = 0;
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
            }
        }

        /// <summary>
        /// Card-wide count; GetNumberOfValuesForChannel below asks for one measurement channel
        /// index.
        /// </summary>
        public static void GetNumberOfValues(uint CardID, out uint NumberOfValues, out String ErrorMessage, out Int32 ErrorCode, out bool HasError)
        {
            ErrorMessage = "";
            ErrorCode = 0;
            HasError = false;
            NumberOfValues = 0;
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
            }
        }

        /// <summary>
        /// NumberOfValues is preset to 0 and only the inner call changes it.
        /// </summary>
        public static void GetNumberOfValuesForChannel(uint CardID, uint MeasurementChannelIndex, out uint NumberOfValues, out String ErrorMessage, out Int32 ErrorCode, out bool HasError)
        {
            ErrorMessage = "";
            ErrorCode = 0;
            HasError = false;
            NumberOfValues = 0;
            try
            {
                s_Instance.GetNumberOfValuesForChannel(CardID, MeasurementChannelIndex, out NumberOfValues);


            }
            catch (Exception ex)
            {
                CommonInternal.ShowErrorMessage(s_Instance, System.Reflection.MethodInfo.GetCurrentMethod(), ex.Message, ex.StackTrace, CardID, MeasurementChannelIndex);


                ErrorMessage = ex.Message;
                ErrorCode = Card.GetLastError();
                HasError = true;
            }
        }

        /// <summary>
        /// ChannelListSize is 0 after a failure, the same value an empty list would give, so
        /// HasError is the only way to tell the two apart.
        /// </summary>
        public static void GetChannelListSize(uint CardID, out uint ChannelListSize, out String ErrorMessage, out Int32 ErrorCode, out bool HasError)
        {
            ErrorMessage = "";
            ErrorCode = 0;
            HasError = false;
            ChannelListSize = 0;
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



            }
        }

        /// <summary>
        /// Takes Resolution before SyncToAD, the reverse of PlusewidthCounter and PeriodCounter,
        /// and forwards them in this order.
        /// </summary>
        public static void FrequencyCounter(uint CardID, uint Channel, uint Edge, uint Resolution, bool SyncToAD, out object MeasurementChannelReference, out String ErrorMessage, out Int32 ErrorCode, out bool HasError)
        {
            ErrorMessage = "";
            ErrorCode = 0;
            HasError = false;
            MeasurementChannelReference = null;
            try
            {
                s_Instance.FrequencyCounter(CardID, Channel, Edge, Resolution, SyncToAD, out MeasurementChannelReference);


            }
            catch (Exception ex)
            {
                CommonInternal.ShowErrorMessage(s_Instance, System.Reflection.MethodInfo.GetCurrentMethod(), ex.Message, ex.StackTrace, CardID, Channel, Edge, Resolution, SyncToAD);

                ErrorMessage = ex.Message;
                ErrorCode = Card.GetLastError();
                HasError = true;

            }
        }

        /// <summary>
        /// No outputs beyond the three error values; on failure only CardID is reported.
        /// </summary>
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
        /// Forwards the setting unchanged; the failure report includes CardID only.
        /// </summary>
        public static void SetBounceSuppression(uint CardID, uint BounceSuppression, out String ErrorMessage, out Int32 ErrorCode, out bool HasError)
        {
            ErrorMessage = "";
            ErrorCode = 0;
            HasError = false;
            try
            {
                s_Instance.SetBounceSuppression(CardID, BounceSuppression);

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
        /// BounceSuppression is preset to 0 and is 0 on failure unless the inner call wrote it
        /// first.
        /// </summary>
        public static void GetBounceSuppression(uint CardID, out uint BounceSuppression, out String ErrorMessage, out Int32 ErrorCode, out bool HasError)
        {
            ErrorMessage = "";
            ErrorCode = 0;
            HasError = false;
            BounceSuppression = 0;
            try
            {
                s_Instance.GetBounceSuppression(CardID, out BounceSuppression);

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
        /// Overload keyed by a reference returned from a channel-creation method; Success reports
        /// the inner call's own result, separate from HasError, which reflects only an exception.
        /// </summary>
        public static void SetParameter(object MeasurementChannelReference, uint ParameterIndex, uint ParameterValue, out bool Success, out String ErrorMessage, out Int32 ErrorCode, out bool HasError)
        {
            ErrorMessage = "";
            ErrorCode = 0;
            HasError = false;
            Success = false;
            try
            {
                // If this throws, Success keeps the false preset above and HasError becomes true.
                s_Instance.SetParameter(MeasurementChannelReference, ParameterIndex, ParameterValue, out Success);

            }

            catch (Exception ex)
            {
                CommonInternal.ShowErrorMessage(s_Instance, System.Reflection.MethodInfo.GetCurrentMethod(), ex.Message, ex.StackTrace, MeasurementChannelReference, ParameterIndex, ParameterValue);

                ErrorMessage = ex.Message;
                ErrorCode = Card.GetLastError();
                HasError = true;



            }
        }

        /// <summary>
        /// ParameterValue is assigned first, ahead of the error outputs, and is 0 when the lookup
        /// throws.
        /// </summary>
        public static void GetParameter(object MeasurementChannelReference, uint ParameterIndex, out uint ParameterValue, out String ErrorMessage, out Int32 ErrorCode, out bool HasError)
        {
            ParameterValue = 0;
            ErrorMessage = "";
            ErrorCode = 0;
            HasError = false;
            try
            {
                s_Instance.GetParameter(MeasurementChannelReference, ParameterIndex, out ParameterValue);

            }

            catch (Exception ex)
            {
                CommonInternal.ShowErrorMessage(s_Instance, System.Reflection.MethodInfo.GetCurrentMethod(), ex.Message, ex.StackTrace, MeasurementChannelReference, ParameterIndex);

                ErrorMessage = ex.Message;
                ErrorCode = Card.GetLastError();
                HasError = true;



            }
        }

        /// <summary>
        /// Overload that names the channel by CardID and channel-list entry instead of a reference;
        /// otherwise it matches the object-taking SetParameter.
        /// </summary>
        public static void SetParameter(uint CardID, uint ChannelListEntry, uint ParameterIndex, uint ParameterValue, out bool Success, out String ErrorMessage, out Int32 ErrorCode, out bool HasError)
        {
            ErrorMessage = "";
            ErrorCode = 0;
            HasError = false;
            Success = false;
            try
            {
                s_Instance.SetParameter(CardID, ChannelListEntry, ParameterIndex, ParameterValue, out Success);

            }

            catch (Exception ex)
            {
                CommonInternal.ShowErrorMessage(s_Instance, System.Reflection.MethodInfo.GetCurrentMethod(), ex.Message, ex.StackTrace, CardID, ChannelListEntry, ParameterIndex, ParameterValue);

                ErrorMessage = ex.Message;
                ErrorCode = Card.GetLastError();
                HasError = true;



            }
        }

        /// <summary>
        /// Channel-list counterpart of the object-taking GetParameter; ParameterValue is preset to
        /// 0 before the call.
        /// </summary>
        public static void GetParameter(uint CardID, uint ChannelListEntry, uint ParameterIndex, out uint ParameterValue, out String ErrorMessage, out Int32 ErrorCode, out bool HasError)
        {
            ParameterValue = 0;
            ErrorMessage = "";
            ErrorCode = 0;
            HasError = false;
            try
            {
                s_Instance.GetParameter(CardID, ChannelListEntry, ParameterIndex, out ParameterValue);

            }

            catch (Exception ex)
            {
                // ParameterValue can appear here because it was assigned before the try; it holds
                // 0 unless the inner call wrote it before throwing.
                CommonInternal.ShowErrorMessage(s_Instance, System.Reflection.MethodInfo.GetCurrentMethod(), ex.Message, ex.StackTrace, CardID, ChannelListEntry, ParameterIndex, ParameterValue);

                ErrorMessage = ex.Message;
                ErrorCode = Card.GetLastError();
                HasError = true;



            }
        }

        /// <summary>
        /// General form of the creation methods, where CounterMode is forwarded as given; the
        /// reference is null on failure.
        /// </summary>
        public static void CreateMaesurementChannel(uint CardID, uint Channel, uint CounterMode, bool SyncToAD, out object MeasurementChannelReference, out String ErrorMessage, out Int32 ErrorCode, out bool HasError)
        {
            MeasurementChannelReference = null;
            ErrorMessage = "";
            ErrorCode = 0;
            HasError = false;
            try
            {
                s_Instance.CreateMaesurementChannel(CardID, Channel, CounterMode, SyncToAD, out MeasurementChannelReference);

            }

            catch (Exception ex)
            {
                CommonInternal.ShowErrorMessage(s_Instance, System.Reflection.MethodInfo.GetCurrentMethod(), ex.Message, ex.StackTrace, CardID, Channel, CounterMode, SyncToAD);

                ErrorMessage = ex.Message;
                ErrorCode = Card.GetLastError();
                HasError = true;



            }
        }


    }
}
