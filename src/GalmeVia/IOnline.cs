/*
 * Declares online functions that attach to a measurement channel reference. Each creator (FIR or
 * IIR filter, FFT analyzer, trigger, PID controller) returns an Object online-function reference.
 * The PID controller's reference is later passed to PID_ChangeNominalValue and PID_ChangeParameter
 * to adjust it while it runs.
 */
using System;
using System.Linq;

namespace GalmeVia
{
    public interface IOnline
    {
        /// <summary>
        /// FIR and IIR share their leading arguments up to FilterOrder. FIR then takes window
        /// settings and ScalePassband; IIR takes attenuation values and DesignMethod.
        /// </summary>
        void DigitalFilter_FIR(Object MeasurementChannelReference, int FilterTyp, double SampleRate, double CutoffFrequencyLow, double CutoffFrequencyHigh, bool FrequenciesAreNormalized, UInt32 FilterOrder, int FilterWindowType, double FilterWindowParameter, bool ScalePassband, out Object OnlineFunctionReference);

        void DigitalFilter_IIR(Object MeasurementChannelReference, int FilterTyp, double SampleRate, double CutoffFrequencyLow, double CutoffFrequencyHigh, bool FrequenciesAreNormalized, UInt32 FilterOrder, double PassAbsorbtion, double StopBandAttenuation, int DesignMethod, out Object OnlineFunctionReference);

        void FFT_Analyzer(Object MeasurementChannelReference, int NumberOfFFTPoints, int ResultingSpectrum, double Gain, int FIRWindowFunction, double KaiserWindowParameterBeta, out Object OnlineFunctionReference);

        /// <summary>
        /// The start and stop triggers take the same ten fields each, in the same order, followed
        /// by a single ReTrigger flag.
        /// </summary>
        void OnlineTrigger(Object MeasurementChannelReference, bool StartTrigger_Aktiv, double StartTrigger_Threshold1, double StartTrigger_Threshold2, int StartTrigger_Type, bool StartTrigger_EnabledAtStart, bool StartTrigger_StartsMeasurement, bool StartTrigger_SetsTTLPin, UInt32 StartTrigger_TTLPin, int StartTrigger_TTLPinInitialState, int StartTrigger_TTLPinTriggeredState, bool StopTrigger_Aktiv, double StopTrigger_Threshold1, double StopTrigger_Threshold2, int StopTrigger_Type, bool StopTrigger_EnabledAtStart, bool StopTrigger_StartsMeasurement, bool StopTrigger_SetsTTLPin, UInt32 StopTrigger_TTLPin, int StopTrigger_TTLPinInitialState, int StopTrigger_TTLPinTriggeredState, bool ReTrigger, out Object OnlineFunctionReference);

        void PID_ChangeNominalValue(Object OnlineFunctionPIDControllerReference, double NominalValue);

        void PID_ChangeParameter(Object OnlineFunctionPIDControllerReference, double P, double I, double D);

        /// <summary>
        /// DA_OutputChannel names the analog output that the controller drives.
        /// </summary>
        void PID_Controller(Object MeasurementChannelReference, double P, double I, double D, int ControllerType, double Gain, double NominalValue, double MinValue, double MaxValue, UInt32 DA_OutputChannel, double SampleRate, out Object OnlineFunctionReference);
    }
}
