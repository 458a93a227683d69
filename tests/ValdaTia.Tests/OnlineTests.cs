using System;
using System.Linq;
using System.Threading;
using ValdaTia;
using Xunit;

public class OnlineTests
{
    string message; int code; bool hasError;

    void Ok() => Assert.False(hasError, message);

    object ADChannel()
    {
        Card.ClearAllChannelLists(0, out message, out code, out hasError);
        AD.AddChannelToList(0, 1, 1, 0, 1, out object reference, out message, out code, out hasError);
        Ok();
        return reference;
    }

    object DAChannel()
    {
        DA.AddChannelToList(0, 0, out object reference, out message, out code, out hasError);
        return reference;
    }

    [Fact]
    public void DigitalFilters()
    {
        object channel = ADChannel();
        Online.DigitalFilter_FIR(channel, 2, 1000, 50, 200, false, 16, 0, 0, true, out object fir, out message, out code, out hasError);
        Ok();
        Assert.Contains("DigitalFilter_FIR on AD1", fir.ToString());
        Assert.Contains("CutoffFrequencyHigh=200", fir.ToString());
        Online.DigitalFilter_IIR(channel, 0, 0, 0.25, 0, true, 4, 1, 60, 0, out object iir, out message, out code, out hasError);
        Ok();
        Assert.Contains("FilterOrder=4", iir.ToString());

        var shown = Dialogs.Answer(() => Online.DigitalFilter_FIR(channel, 0, 1000, 500, 0, false, 16, 0, 0, true, out _, out message, out code, out hasError));
        Assert.Equal((true, "Cut-off frequency 500 is out of range (above 0 and below 500).", -5), (hasError, message, code));
        Assert.Contains("Online.DigitalFilter_FIR", shown.Single());
        Dialogs.Answer(() => Online.DigitalFilter_IIR(channel, 3, 1000, 0.1, 1.5, true, 4, 1, 60, 0, out _, out message, out code, out hasError));
        Assert.Equal((true, -5), (hasError, code));
        Dialogs.Answer(() => Online.DigitalFilter_IIR(channel, 0, 1000, 100, 0, false, 0, 1, 60, 0, out _, out message, out code, out hasError));
        Assert.Equal((true, -5), (hasError, code));
        object da = DAChannel();
        Dialogs.Answer(() => Online.DigitalFilter_FIR(da, 0, 1000, 100, 0, false, 16, 0, 0, true, out _, out message, out code, out hasError));
        Assert.Equal((true, -4), (hasError, code));
    }

    [Fact]
    public void FFTAnalyzer_SpectrumOfTheLatestSamples()
    {
        object channel = ADChannel();
        DA.AddChannelToList(0, 1, out _, out message, out code, out hasError);
        DA.WriteScaledData(0, 0, new[] { 2.5, 0, -2.5, 0 }, 0, out _, out message, out code, out hasError);
        DA.StartOutput(0, out message, out code, out hasError);
        Online.FFT_Analyzer(channel, 8, 0, 1, 0, 0, out object fft, out message, out code, out hasError);
        Ok();
        AD.SetFrequency(0, 1000, out message, out code, out hasError);
        AD.StartMeasure(0, out message, out code, out hasError);
        Thread.Sleep(20);
        double[] byReference = AD.FFT_ReadData_ByReference(fft, out message, out code, out hasError);
        Ok();
        double[] byEntry = AD.FFT_ReadData_ByChannelListEntry(0, 0, out message, out code, out hasError);
        Ok();
        AD.StopMeasure(0, out message, out code, out hasError);
        DA.StopOutput(0, out message, out code, out hasError);
        Card.ClearAllChannelLists(0, out message, out code, out hasError);
        Assert.Equal(new[] { 0.0, 0.0, 10.0, 0.0 }, byReference.Select(v => Math.Round(v, 6)));
        Assert.Equal(byReference.Select(v => Math.Round(v, 6)), byEntry.Select(v => Math.Round(v, 6)));

        Dialogs.Answer(() => Online.FFT_Analyzer(channel, 100, 0, 1, 0, 0, out _, out message, out code, out hasError));
        Assert.Equal((true, -5), (hasError, code));
        Dialogs.Answer(() => AD.FFT_ReadData_ByReference(channel, out message, out code, out hasError));
        Assert.Equal((true, -4), (hasError, code));
        Dialogs.Answer(() => AD.FFT_ReadData_ByChannelListEntry(0, 0, out message, out code, out hasError));
        Assert.Equal((true, -3), (hasError, code));
    }

    [Fact]
    public void OnlineTrigger()
    {
        object channel = ADChannel();
        Online.OnlineTrigger(channel, true, 1.5, 2.5, 1, true, true, false, 0, 0, 1, false, 0, 0, 0, false, false, false, 0, 0, 0, true, out object trigger, out message, out code, out hasError);
        Ok();
        Assert.Contains("StartTrigger_Threshold1=1.5", trigger.ToString());
        Assert.Contains("ReTrigger=1", trigger.ToString());
        Dialogs.Answer(() => Online.OnlineTrigger(null, true, 1.5, 2.5, 1, true, true, false, 0, 0, 1, false, 0, 0, 0, false, false, false, 0, 0, 0, true, out _, out message, out code, out hasError));
        Assert.Equal((true, -4), (hasError, code));
    }

    [Fact]
    public void PIDController()
    {
        object channel = ADChannel();
        Online.PID_Controller(channel, 1, 0.5, 0, 0, 1, 2, -10, 10, 3, 1000, out object pid, out message, out code, out hasError);
        Ok();
        Assert.Contains("NominalValue=2", pid.ToString());
        Online.PID_ChangeNominalValue(pid, 4, out message, out code, out hasError);
        Ok();
        Online.PID_ChangeParameter(pid, 3, 0.25, 0.125, out message, out code, out hasError);
        Ok();
        Assert.Contains("NominalValue=4", pid.ToString());
        Assert.Contains("D=0.125, DA_OutputChannel=3", pid.ToString());
        Assert.Contains(", P=3, ", pid.ToString());

        Online.FFT_Analyzer(channel, 8, 0, 1, 0, 0, out object fft, out message, out code, out hasError);
        var shown = Dialogs.Answer(() => Online.PID_ChangeParameter(fft, 1, 1, 1, out message, out code, out hasError));
        Assert.Equal((true, "The reference is not a PID controller.", -4), (hasError, message, code));
        Assert.Contains("Online.PID_ChangeParameter", shown.Single());
        Dialogs.Answer(() => Online.PID_Controller(channel, 1, 0.5, 0, 0, 1, 2, -10, 10, 4, 1000, out _, out message, out code, out hasError));
        Assert.Equal((true, -3), (hasError, code));
    }
}
