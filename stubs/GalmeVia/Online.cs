// Stand-in for the vendor plugin's GalmeVia.Online: online functions on the AD channels of the simulated cards.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GalmeVia
{
    /// <summary>The reference of an online function: its kind, its AD channel and its parameters.</summary>
    public class OnlineFunction
    {
        internal string Kind;
        internal ADChannel Channel;
        internal readonly SortedDictionary<string, double> Parameters = new SortedDictionary<string, double>();

        internal double Value(string name)
        {
            return Parameters[name];
        }

        public override string ToString()
        {
            return Kind + " on AD" + Channel.Channel + ": " + string.Join(", ", Parameters.Select(p => p.Key + "=" + p.Value));
        }
    }

    public class Online : IOnline
    {
        internal static readonly List<OnlineFunction> Functions = new List<OnlineFunction>();

        static OnlineFunction Create(string kind, object MeasurementChannelReference, params object[] namesAndValues)
        {
            OnlineFunction function = new OnlineFunction { Kind = kind, Channel = Sim.Ref<ADChannel>(MeasurementChannelReference, "an AD measurement channel") };
            for (int i = 0; i < namesAndValues.Length; i += 2)
                function.Parameters[(string)namesAndValues[i]] = Convert.ToDouble(namesAndValues[i + 1]);
            Functions.Add(function);
            return function;
        }

        static void CheckFilter(int FilterTyp, double SampleRate, double CutoffFrequencyLow, double CutoffFrequencyHigh, bool FrequenciesAreNormalized, uint FilterOrder)
        {
            Sim.Check(FilterTyp >= 0 && FilterTyp <= 3, Sim.BadValue, "Filter type " + FilterTyp + " is out of range (0 low pass, 1 high pass, 2 band pass, 3 band stop).");
            Sim.Check(FilterOrder >= 1, Sim.BadValue, "The filter order must be 1 or more.");
            double limit = FrequenciesAreNormalized ? 1 : SampleRate / 2;
            foreach (double cutoff in FilterTyp >= 2 ? new[] { CutoffFrequencyLow, CutoffFrequencyHigh } : new[] { CutoffFrequencyLow })
                Sim.Check(cutoff > 0 && cutoff < limit, Sim.BadValue, "Cut-off frequency " + cutoff + " is out of range (above 0 and below " + limit + ").");
        }

        static OnlineFunction PID(object reference)
        {
            OnlineFunction function = reference as OnlineFunction;
            Sim.Check(function != null && function.Kind == "PID_Controller", Sim.WrongReference, "The reference is not a PID controller.");
            return function;
        }

        public void DigitalFilter_FIR(object MeasurementChannelReference, int FilterTyp, double SampleRate, double CutoffFrequencyLow, double CutoffFrequencyHigh, bool FrequenciesAreNormalized, uint FilterOrder, int FilterWindowType, double FilterWindowParameter, bool ScalePassband, out object OnlineFunctionReference)
        {
            Sim.Ref<ADChannel>(MeasurementChannelReference, "an AD measurement channel");
            CheckFilter(FilterTyp, SampleRate, CutoffFrequencyLow, CutoffFrequencyHigh, FrequenciesAreNormalized, FilterOrder);
            OnlineFunctionReference = Create("DigitalFilter_FIR", MeasurementChannelReference, "FilterTyp", FilterTyp, "SampleRate", SampleRate, "CutoffFrequencyLow", CutoffFrequencyLow, "CutoffFrequencyHigh", CutoffFrequencyHigh,
                "FrequenciesAreNormalized", FrequenciesAreNormalized, "FilterOrder", FilterOrder, "FilterWindowType", FilterWindowType, "FilterWindowParameter", FilterWindowParameter, "ScalePassband", ScalePassband);
        }

        public void DigitalFilter_IIR(object MeasurementChannelReference, int FilterTyp, double SampleRate, double CutoffFrequencyLow, double CutoffFrequencyHigh, bool FrequenciesAreNormalized, uint FilterOrder, double PassAbsorbtion, double StopBandAttenuation, int DesignMethod, out object OnlineFunctionReference)
        {
            Sim.Ref<ADChannel>(MeasurementChannelReference, "an AD measurement channel");
            CheckFilter(FilterTyp, SampleRate, CutoffFrequencyLow, CutoffFrequencyHigh, FrequenciesAreNormalized, FilterOrder);
            OnlineFunctionReference = Create("DigitalFilter_IIR", MeasurementChannelReference, "FilterTyp", FilterTyp, "SampleRate", SampleRate, "CutoffFrequencyLow", CutoffFrequencyLow, "CutoffFrequencyHigh", CutoffFrequencyHigh,
                "FrequenciesAreNormalized", FrequenciesAreNormalized, "FilterOrder", FilterOrder, "PassAbsorbtion", PassAbsorbtion, "StopBandAttenuation", StopBandAttenuation, "DesignMethod", DesignMethod);
        }

        public void FFT_Analyzer(object MeasurementChannelReference, int NumberOfFFTPoints, int ResultingSpectrum, double Gain, int FIRWindowFunction, double KaiserWindowParameterBeta, out object OnlineFunctionReference)
        {
            Sim.Ref<ADChannel>(MeasurementChannelReference, "an AD measurement channel");
            Sim.Check(NumberOfFFTPoints >= 2 && (NumberOfFFTPoints & (NumberOfFFTPoints - 1)) == 0, Sim.BadValue, "The number of FFT points " + NumberOfFFTPoints + " is not a power of two.");
            OnlineFunctionReference = Create("FFT_Analyzer", MeasurementChannelReference, "NumberOfFFTPoints", NumberOfFFTPoints, "ResultingSpectrum", ResultingSpectrum, "Gain", Gain,
                "FIRWindowFunction", FIRWindowFunction, "KaiserWindowParameterBeta", KaiserWindowParameterBeta);
        }

        public void OnlineTrigger(object MeasurementChannelReference, bool StartTrigger_Aktiv, double StartTrigger_Threshold1, double StartTrigger_Threshold2, int StartTrigger_Type, bool StartTrigger_EnabledAtStart, bool StartTrigger_StartsMeasurement, bool StartTrigger_SetsTTLPin, uint StartTrigger_TTLPin, int StartTrigger_TTLPinInitialState, int StartTrigger_TTLPinTriggeredState, bool StopTrigger_Aktiv, double StopTrigger_Threshold1, double StopTrigger_Threshold2, int StopTrigger_Type, bool StopTrigger_EnabledAtStart, bool StopTrigger_StartsMeasurement, bool StopTrigger_SetsTTLPin, uint StopTrigger_TTLPin, int StopTrigger_TTLPinInitialState, int StopTrigger_TTLPinTriggeredState, bool ReTrigger, out object OnlineFunctionReference)
        {
            OnlineFunctionReference = Create("OnlineTrigger", MeasurementChannelReference,
                "StartTrigger_Aktiv", StartTrigger_Aktiv, "StartTrigger_Threshold1", StartTrigger_Threshold1, "StartTrigger_Threshold2", StartTrigger_Threshold2, "StartTrigger_Type", StartTrigger_Type,
                "StartTrigger_EnabledAtStart", StartTrigger_EnabledAtStart, "StartTrigger_StartsMeasurement", StartTrigger_StartsMeasurement, "StartTrigger_SetsTTLPin", StartTrigger_SetsTTLPin,
                "StartTrigger_TTLPin", StartTrigger_TTLPin, "StartTrigger_TTLPinInitialState", StartTrigger_TTLPinInitialState, "StartTrigger_TTLPinTriggeredState", StartTrigger_TTLPinTriggeredState,
                "StopTrigger_Aktiv", StopTrigger_Aktiv, "StopTrigger_Threshold1", StopTrigger_Threshold1, "StopTrigger_Threshold2", StopTrigger_Threshold2, "StopTrigger_Type", StopTrigger_Type,
                "StopTrigger_EnabledAtStart", StopTrigger_EnabledAtStart, "StopTrigger_StartsMeasurement", StopTrigger_StartsMeasurement, "StopTrigger_SetsTTLPin", StopTrigger_SetsTTLPin,
                "StopTrigger_TTLPin", StopTrigger_TTLPin, "StopTrigger_TTLPinInitialState", StopTrigger_TTLPinInitialState, "StopTrigger_TTLPinTriggeredState", StopTrigger_TTLPinTriggeredState, "ReTrigger", ReTrigger);
        }

        public void PID_Controller(object MeasurementChannelReference, double P, double I, double D, int ControllerType, double Gain, double NominalValue, double MinValue, double MaxValue, uint DA_OutputChannel, double SampleRate, out object OnlineFunctionReference)
        {
            Sim.Ref<ADChannel>(MeasurementChannelReference, "an AD measurement channel");
            Sim.Index(DA_OutputChannel, 4, "DA output channel");
            OnlineFunctionReference = Create("PID_Controller", MeasurementChannelReference, "P", P, "I", I, "D", D, "ControllerType", ControllerType, "Gain", Gain,
                "NominalValue", NominalValue, "MinValue", MinValue, "MaxValue", MaxValue, "DA_OutputChannel", DA_OutputChannel, "SampleRate", SampleRate);
        }

        public void PID_ChangeNominalValue(object OnlineFunctionPIDControllerReference, double NominalValue)
        {
            PID(OnlineFunctionPIDControllerReference).Parameters["NominalValue"] = NominalValue;
        }

        public void PID_ChangeParameter(object OnlineFunctionPIDControllerReference, double P, double I, double D)
        {
            OnlineFunction pid = PID(OnlineFunctionPIDControllerReference);
            pid.Parameters["P"] = P;
            pid.Parameters["I"] = I;
            pid.Parameters["D"] = D;
        }
    }
}
