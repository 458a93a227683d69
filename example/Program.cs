// Stand-in for LabVIEW, the host: calls the wrapper's public static methods as a VI does and prints what they return.
using System;
using System.Globalization;
using ValdaTia;

static class Program
{
    /// <summary>
    /// Set by Print whenever a call reports an error, so Main can turn it into the process exit
    /// code.
    /// </summary>
    static bool s_Failed;

    static void Print(string call, string result, string errorMessage, int errorCode, bool hasError)
    {
        // The or-assignment keeps the flag set once any call has failed, even if later calls
        // succeed.
        s_Failed |= hasError;
        Console.WriteLine("{0}: {1} HasError={2} ErrorCode={3} ErrorMessage={4}", call, result, hasError, errorCode, errorMessage);
    }

    /// <summary>
    /// Windows Forms dialogs, such as the error window and the folder browser in the wrapper, need
    /// a single-threaded apartment thread.
    /// </summary>
    [STAThread]
    static int Main(string[] args)
    {
        // The optional first argument is the DA voltage, parsed with the invariant culture so that
        // "2.5" works under any system locale. Without it, 2.5 V is written. A bad argument makes
        // Parse throw before any card call.
        double volts = args.Length > 0 ? double.Parse(args[0], CultureInfo.InvariantCulture) : 2.5;
        string message;
        int code;
        bool hasError;

        int cardID;
        Card.GetFirstDevice(out cardID, out message, out code, out hasError);
        Print("Card.GetFirstDevice", "CardID=" + cardID, message, code, hasError);
        // A negative card ID is clamped to 0 before the cast; without Math.Max, -1 would become
        // 4294967295.
        uint card = (uint)Math.Max(cardID, 0);

        Card.OpenDevice(card, out message, out code, out hasError);
        Print("Card.OpenDevice", "", message, code, hasError);

        DA.WriteChannelVoltage(card, 0, volts, out message, out code, out hasError);
        Print("DA.WriteChannelVoltage", "DA0=" + volts.ToString(CultureInfo.InvariantCulture) + " V", message, code, hasError);

        object channel;
        AD.AddChannelToList(card, 0, 1, 0, 1, out channel, out message, out code, out hasError);
        Print("AD.AddChannelToList", "AD0", message, code, hasError);

        AD.SetFrequency(card, 1000, out message, out code, out hasError);
        Print("AD.SetFrequency", "1000 Hz", message, code, hasError);

        Card.StartMeasure(card, out message, out code, out hasError);
        Print("Card.StartMeasure", "", message, code, hasError);
        // Gives the started measurement time to collect samples. At 1000 Hz that is about 100 per
        // channel, more than the 10 requested below.
        System.Threading.Thread.Sleep(100);

        double[] scaled;
        int[] raw;
        DateTime t0;
        double dt;
        uint read;
        AD.ReadData(card, 0, 10, out scaled, out raw, out t0, out dt, out read, out message, out code, out hasError);
        // Only the last value read is printed, and read == 0 prints "none" instead of indexing an
        // empty array.
        Print("AD.ReadData", "ValuesRead=" + read + " Voltage=" + (read > 0 ? scaled[read - 1].ToString("0.000", CultureInfo.InvariantCulture) : "none") + " V", message, code, hasError);

        Card.StopMeasure(card, out message, out code, out hasError);
        Print("Card.StopMeasure", "", message, code, hasError);

        Card.CloseDevice(card, out message, out code, out hasError);
        Print("Card.CloseDevice", "", message, code, hasError);
        // The exit code is 1 if any call reported an error, and 0 otherwise.
        return s_Failed ? 1 : 0;
    }
}
