/*
 * Forwards each call to the shared GalmeVia.IOnline in s_Instance. DigitalFilter_FIR,
 * DigitalFilter_IIR, FFT_Analyzer, OnlineTrigger and PID_Controller take a measurement channel
 * reference and return a new object in OnlineFunctionReference. The two PID_Change methods take an
 * existing reference and return nothing but the error values. Exceptions are caught, passed with
 * the numeric and flag arguments to CommonInternal.ShowErrorMessage, and then returned through
 * ErrorMessage, ErrorCode and HasError.
 */
using System;

namespace ValdaTia
{
	public static class Online
	{
		/// <summary>
		/// Shared implementation for all methods here; while it is null, each call throws
		/// NullReferenceException and is reported through the error out values.
		/// </summary>
		internal static GalmeVia.IOnline s_Instance;

		/// <summary>
		/// Runs once before first use and calls CommonInternal.LoadAssemblies() only when
		/// s_Instance is still null.
		/// </summary>
		static Online()
		{
			if (s_Instance != null)
				return;

			CommonInternal.LoadAssemblies();
		}

		/// <summary>
		/// OnlineFunctionReference gets no default before the try, so the catch has to assign null
		/// to it. C# requires every out parameter to be assigned on each path that returns
		/// normally, and the forwarded call's assignment does not count once it has thrown.
		/// </summary>
		public static void DigitalFilter_FIR(object MeasurementChannelReference, int FilterTyp, double SampleRate, double CutoffFrequencyLow, double CutoffFrequencyHigh, bool FrequenciesAreNormalized, uint FilterOrder, int FilterWindowType, double FilterWindowParameter, bool ScalePassband, out object OnlineFunctionReference, out string ErrorMessage, out int ErrorCode, out bool HasError)
		{
			ErrorMessage = "";
			ErrorCode = 0;
			HasError = false;

			try
			{
                s_Instance.DigitalFilter_FIR(MeasurementChannelReference, FilterTyp, SampleRate, CutoffFrequencyLow, CutoffFrequencyHigh, FrequenciesAreNormalized, FilterOrder, FilterWindowType, FilterWindowParameter, ScalePassband, out OnlineFunctionReference);
			}
			catch (Exception ex)
			{
				// MeasurementChannelReference is not among the reported values; only FilterTyp
				// through ScalePassband are passed, in declaration order.
				CommonInternal.ShowErrorMessage(s_Instance, System.Reflection.MethodInfo.GetCurrentMethod(), ex.Message, ex.StackTrace, FilterTyp, SampleRate, CutoffFrequencyLow, CutoffFrequencyHigh, FrequenciesAreNormalized, FilterOrder, FilterWindowType, FilterWindowParameter, ScalePassband);
				ErrorMessage = ex.Message;
				ErrorCode = Card.GetLastError();
				HasError = true;
				OnlineFunctionReference = null;
			}
		}


        /// <summary>
        /// Same pattern as DigitalFilter_FIR, with PassAbsorbtion, StopBandAttenuation and
        /// DesignMethod in place of the window and passband arguments; null is again written to
        /// OnlineFunctionReference only in the catch.
        /// </summary>
        public static void DigitalFilter_IIR(object MeasurementChannelReference, int FilterTyp, double SampleRate, double CutoffFrequencyLow, double CutoffFrequencyHigh, bool FrequenciesAreNormalized, uint FilterOrder, double PassAbsorbtion, double StopBandAttenuation, int DesignMethod, out object OnlineFunctionReference, out string ErrorMessage, out int ErrorCode, out bool HasError)
        {
            ErrorMessage = "";
            ErrorCode = 0;
            HasError = false;

            try
            {
                s_Instance.DigitalFilter_IIR(MeasurementChannelReference, FilterTyp, SampleRate, CutoffFrequencyLow, CutoffFrequencyHigh, FrequenciesAreNormalized, FilterOrder, PassAbsorbtion, StopBandAttenuation, DesignMethod, out OnlineFunctionReference);
            }
            catch (Exception ex)
            {
                CommonInternal.ShowErrorMessage(s_Instance, System.Reflection.MethodInfo.GetCurrentMethod(), ex.Message, ex.StackTrace, FilterTyp, SampleRate, CutoffFrequencyLow, CutoffFrequencyHigh, FrequenciesAreNormalized, FilterOrder, PassAbsorbtion, StopBandAttenuation, DesignMethod);
                ErrorMessage = ex.Message;
                ErrorCode = Card.GetLastError();
                HasError = true;
                OnlineFunctionReference = null;
            }
        }

		/// <summary>
		/// Forwards the FFT point count, spectrum selector, gain, window function and Kaiser beta
		/// unchanged, with no check here; any rejection comes back from s_Instance as an exception.
		/// </summary>
		public static void FFT_Analyzer(object MeasurementChannelReference, int NumberOfFFTPoints, int ResultingSpectrum, double Gain, int FIRWindowFunction, double KaiserWindowParameterBeta, out object OnlineFunctionReference, out string ErrorMessage, out int ErrorCode, out bool HasError)
		{
			ErrorMessage = "";
			ErrorCode = 0;
			HasError = false;

			try
			{
                s_Instance.FFT_Analyzer(MeasurementChannelReference, NumberOfFFTPoints, ResultingSpectrum, Gain, FIRWindowFunction, KaiserWindowParameterBeta, out OnlineFunctionReference);
			}
			catch (Exception ex)
			{
				CommonInternal.ShowErrorMessage(s_Instance, System.Reflection.MethodInfo.GetCurrentMethod(), ex.Message, ex.StackTrace, NumberOfFFTPoints, ResultingSpectrum, Gain, FIRWindowFunction, KaiserWindowParameterBeta);
				ErrorMessage = ex.Message;
				ErrorCode = Card.GetLastError();
				HasError = true;
				OnlineFunctionReference = null;
			}
		}

		/// <summary>
		/// Takes two groups of ten arguments, start then stop, each laid out as an active flag, two
		/// thresholds, a type, three flags, a TTL pin and two pin states, followed by ReTrigger.
		/// Both the forwarded call and the ShowErrorMessage list pass these by position, so any
		/// change to the parameter list must keep the same order in both. Many neighbouring
		/// arguments share a type, so a swap still compiles.
		/// </summary>
		public static void OnlineTrigger(object MeasurementChannelReference, bool StartTrigger_Aktiv, double StartTrigger_Threshold1, double StartTrigger_Threshold2, int StartTrigger_Type, bool StartTrigger_EnabledAtStart, bool StartTrigger_StartsMeasurement, bool StartTrigger_SetsTTLPin, uint StartTrigger_TTLPin, int StartTrigger_TTLPinInitialState, int StartTrigger_TTLPinTriggeredState, bool StopTrigger_Aktiv, double StopTrigger_Threshold1, double StopTrigger_Threshold2, int StopTrigger_Type, bool StopTrigger_EnabledAtStart, bool StopTrigger_StartsMeasurement, bool StopTrigger_SetsTTLPin, uint StopTrigger_TTLPin, int StopTrigger_TTLPinInitialState, int StopTrigger_TTLPinTriggeredState, bool ReTrigger, out object OnlineFunctionReference, out string ErrorMessage, out int ErrorCode, out bool HasError)
		{
			ErrorMessage = "";
			ErrorCode = 0;
			HasError = false;

			try
			{
                s_Instance.OnlineTrigger(
					MeasurementChannelReference,
                    StartTrigger_Aktiv,
                    StartTrigger_Threshold1,
                    StartTrigger_Threshold2,
                    StartTrigger_Type,
                    StartTrigger_EnabledAtStart,
                    StartTrigger_StartsMeasurement,
                    StartTrigger_SetsTTLPin,
                    StartTrigger_TTLPin,
                    StartTrigger_TTLPinInitialState,
                    StartTrigger_TTLPinTriggeredState,
                    StopTrigger_Aktiv,
                    StopTrigger_Threshold1,
                    StopTrigger_Threshold2,
                    StopTrigger_Type,
                    StopTrigger_EnabledAtStart,
                    StopTrigger_StartsMeasurement,
                    StopTrigger_SetsTTLPin,
                    StopTrigger_TTLPin,
                    StopTrigger_TTLPinInitialState,
                    StopTrigger_TTLPinTriggeredState,
					ReTrigger,
					out OnlineFunctionReference);
			}
			catch (Exception ex)
			{
                CommonInternal.ShowErrorMessage(s_Instance, System.Reflection.MethodInfo.GetCurrentMethod(), ex.Message, ex.StackTrace, StartTrigger_Aktiv, StartTrigger_Threshold1, StartTrigger_Threshold2, StartTrigger_Type, StartTrigger_EnabledAtStart, StartTrigger_StartsMeasurement, StartTrigger_SetsTTLPin, StartTrigger_TTLPin, StartTrigger_TTLPinInitialState, StartTrigger_TTLPinTriggeredState, StopTrigger_Aktiv, StopTrigger_Threshold1, StopTrigger_Threshold2, StopTrigger_Type, StopTrigger_EnabledAtStart, StopTrigger_StartsMeasurement, StopTrigger_SetsTTLPin, StopTrigger_TTLPin, StopTrigger_TTLPinInitialState, StopTrigger_TTLPinTriggeredState, ReTrigger);
				ErrorMessage = ex.Message;
				ErrorCode = Card.GetLastError();
				HasError = true;
				OnlineFunctionReference = null;
			}
		}


		/// <summary>
		/// Returns nothing but the error triple; only NominalValue, not the object reference, is
		/// reported on failure.
		/// </summary>
		public static void PID_ChangeNominalValue(object OnlineFunctionPIDControllerReference, double NominalValue, out string ErrorMessage, out int ErrorCode, out bool HasError)
		{
			ErrorMessage = "";
			ErrorCode = 0;
			HasError = false;

			try
			{
				s_Instance.PID_ChangeNominalValue(OnlineFunctionPIDControllerReference, NominalValue);
			}
			catch (Exception ex)
			{
				CommonInternal.ShowErrorMessage(s_Instance, System.Reflection.MethodInfo.GetCurrentMethod(), ex.Message, ex.StackTrace, NominalValue);
				ErrorMessage = ex.Message;
				ErrorCode = Card.GetLastError();
				HasError = true;
			}
		}

		public static void PID_ChangeParameter(object OnlineFunctionPIDControllerReference, double P, double I, double D, out string ErrorMessage, out int ErrorCode, out bool HasError)
		{
			ErrorMessage = "";
			ErrorCode = 0;
			HasError = false;

			try
			{
				s_Instance.PID_ChangeParameter(OnlineFunctionPIDControllerReference, P, I, D);
			}
			catch (Exception ex)
			{
				CommonInternal.ShowErrorMessage(s_Instance, System.Reflection.MethodInfo.GetCurrentMethod(), ex.Message, ex.StackTrace, P, I, D);
				ErrorMessage = ex.Message;
				ErrorCode = Card.GetLastError();
				HasError = true;
			}
		}

		/// <summary>
		/// Builds the object from the channel reference plus P, I, D, ControllerType, Gain,
		/// NominalValue, MinValue, MaxValue, DA_OutputChannel and SampleRate. On failure all of
		/// these except the channel reference are reported, and OnlineFunctionReference is set to
		/// null in the catch.
		/// </summary>
		public static void PID_Controller(object MeasurementChannelReference, double P, double I, double D, int ControllerType, double Gain, double NominalValue, double MinValue, double MaxValue, uint DA_OutputChannel, double SampleRate, out object OnlineFunctionReference, out string ErrorMessage, out int ErrorCode, out bool HasError)
		{
			ErrorMessage = "";
			ErrorCode = 0;
			HasError = false;

			try
			{
				s_Instance.PID_Controller(MeasurementChannelReference, P, I, D, ControllerType, Gain, NominalValue, MinValue, MaxValue, DA_OutputChannel, SampleRate, out OnlineFunctionReference);
			}
			catch (Exception ex)
			{
				CommonInternal.ShowErrorMessage(s_Instance, System.Reflection.MethodInfo.GetCurrentMethod(), ex.Message, ex.StackTrace, P, I, D, ControllerType, Gain, NominalValue, MinValue, MaxValue, DA_OutputChannel, SampleRate);
				ErrorMessage = ex.Message;
				ErrorCode = Card.GetLastError();
				HasError = true;
				OnlineFunctionReference = null;
			}
		}
	}
}
