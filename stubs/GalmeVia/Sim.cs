// Stand-in for the MAI cards and their driver: the state of the simulated cards, kept in memory.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GalmeVia
{
    /// <summary>An exception of the simulated card, with the code that ICard.GetLastError returns next.</summary>
    public class SimException : Exception
    {
        public readonly int Code;
        public SimException(int code, string message) : base(message) { Code = code; }
    }

    internal static class Sim
    {
        public const int UnknownCard = -1, NotOpen = -2, OutOfRange = -3, WrongReference = -4, BadValue = -5,
            NotStarted = -6, BitIsInput = -7, WrongText = -8, NoFile = -9, NotRemote = -10;
        public const double MaxRate = 100000;
        public const int Buffer = 100000;

        public static int LastError;
        public static readonly SortedDictionary<uint, SimCard> Cards = new SortedDictionary<uint, SimCard>();
        public static readonly List<KeyValuePair<string, int>> Disconnected = new List<KeyValuePair<string, int>>();

        static Sim()
        {
            Cards[0] = new SimCard(0, "SIM0000") { Open = true };
            Cards[1] = new SimCard(1, "SIM0001");
        }

        public static Exception Fail(int code, string message)
        {
            LastError = code;
            return new SimException(code, message);
        }

        public static SimCard Find(uint id)
        {
            SimCard card;
            if (!Cards.TryGetValue(id, out card))
                throw Fail(UnknownCard, "Unknown card ID " + id + ".");
            return card;
        }

        /// <summary>The card, which must be open.</summary>
        public static SimCard Get(uint id)
        {
            SimCard card = Find(id);
            if (!card.Open)
                throw Fail(NotOpen, "Card " + id + " is not open.");
            return card;
        }

        public static void Check(bool ok, int code, string message)
        {
            if (!ok)
                throw Fail(code, message);
        }

        public static void Index(long index, int count, string what)
        {
            Check(index >= 0 && index < count, OutOfRange, what + " " + index + " is out of range (0 to " + (count - 1) + ").");
        }

        public static void Rate(double rate)
        {
            Check(rate > 0 && rate <= MaxRate, BadValue, "Frequency " + rate + " Hz is out of range (above 0 up to " + MaxRate + " Hz).");
        }

        public static T Ref<T>(object reference, string what) where T : class
        {
            T typed = reference as T;
            Check(typed != null, WrongReference, "The reference is not " + what + ".");
            return typed;
        }
    }

    /// <summary>A buffered measurement: the values available grow with the time since its start.</summary>
    internal class SimStream
    {
        public double Frequency = 1000;
        public DateTime? Start;
        public readonly List<long> Read = new List<long>();

        public void Begin()
        {
            Start = DateTime.Now;
            Read.Clear();
        }

        public long Total()
        {
            if (Start == null)
                throw Sim.Fail(Sim.NotStarted, "The measurement is not started.");
            return (long)((DateTime.Now - Start.Value).TotalSeconds * Frequency);
        }

        public long Available(int entry)
        {
            return Math.Min(Sim.Buffer, Total() - ReadOf(entry));
        }

        public long MostAvailable(int entries)
        {
            long most = 0;
            for (int i = 0; i < entries; i++)
                most = Math.Max(most, Available(i));
            return most;
        }

        /// <summary>Takes up to count values of an entry; returns the sample index of the first.</summary>
        public long Take(int entry, uint count, out uint taken)
        {
            long total = Total();
            long first = Math.Max(ReadOf(entry), total - Sim.Buffer);
            taken = (uint)Math.Min(count, total - first);
            Read[entry] = first + taken;
            return first;
        }

        private long ReadOf(int entry)
        {
            while (Read.Count <= entry)
                Read.Add(0);
            return Read[entry];
        }
    }

    internal class ADChannel
    {
        public SimCard Card;
        public uint Channel, Gain, Bipolar;
    }

    internal class DAChannel
    {
        public SimCard Card;
        public uint Channel;
    }

    internal class CounterChannel
    {
        public SimCard Card;
        public uint Channel, Type;
        public bool SyncToAD;
        /// <summary>Edge, Resolution, PresetValue, UpDown.</summary>
        public uint[] Parameters = new uint[4];
        public long EdgesAtStart;
    }

    internal class TTLChannel
    {
        public SimCard Card;
        public uint Port, Width;
    }

    internal class PWMChannel
    {
        public uint Frequency, Ratio;
    }

    internal class SimCard
    {
        public readonly uint ID;
        public readonly string Serial;
        public bool Open, Differential, Streaming, Monaural, Loopback;
        public string RemoteAddress;
        public int RemotePort;
        public uint RunningMode = 3, TriggerExtern, ExternEdge, BounceSuppression;
        public bool ADConfigured, CTConfigured, DAConfigured;
        public readonly byte[] Flash = new byte[64];

        public readonly List<ADChannel> AD = new List<ADChannel>();
        public readonly SimStream ADStream = new SimStream();
        public readonly bool[] IEPE20dB = new bool[8];
        public readonly bool[] HPFilter = new bool[6];
        public readonly uint[] HPResponse = new uint[6];

        public readonly List<DAChannel> DA = new List<DAChannel>();
        public readonly double[] DAValue = new double[4];
        public readonly List<double>[] Fifo = { new List<double>(), new List<double>(), new List<double>(), new List<double>() };
        public double DAFrequency = 1000;
        public bool DARunning;

        public readonly List<CounterChannel> Counters = new List<CounterChannel>();
        public readonly SimStream CTStream = new SimStream();
        public readonly PWMChannel[] PWM = { new PWMChannel(), new PWMChannel(), new PWMChannel(), new PWMChannel() };
        public bool PWMEnabled;

        public readonly bool[] Output = new bool[16];
        public readonly bool[] Bits = new bool[16];
        public readonly long[] Edges = new long[8];
        public readonly List<TTLChannel> TTL = new List<TTLChannel>();
        public readonly SimStream TTLStream = new SimStream();

        public SimCard(uint id, string serial)
        {
            ID = id;
            Serial = serial;
        }

        public int ADChannels { get { return Differential ? 4 : 8; } }

        /// <summary>What DA channel n outputs at sample k: its FIFO in turn while the output runs, else the value last written.</summary>
        public double DAOutput(int channel, long k)
        {
            if (Monaural && channel == 1)
                channel = 0;
            List<double> fifo = Fifo[channel];
            if (DARunning && fifo.Count > 0)
                return fifo[(int)(k % fifo.Count)];
            return DAValue[channel];
        }

        /// <summary>The voltage at AD channel n: DA channel n mod 4, x10 with IEPE 20 dB gain, less its mean with the audio high pass on.</summary>
        public double Input(uint channel, long k)
        {
            int da = (int)(channel % 4);
            double value = DAOutput(da, k);
            if (channel < HPFilter.Length && HPFilter[channel])
            {
                List<double> fifo = Fifo[Monaural && da == 1 ? 0 : da];
                value -= DARunning && fifo.Count > 0 ? fifo.Average() : value;
            }
            return IEPE20dB[channel] ? value * 10 : value;
        }

        /// <summary>The 16 bit code of a voltage in the range of gain code 0-3 (x1, x2, x4, x8), bipolar +-10 V or unipolar 0-10 V.</summary>
        public static int Raw(double volts, uint gain, uint bipolar)
        {
            double full = 10.0 / (1 << (int)gain);
            if (bipolar != 0)
                return (int)Math.Max(-32768, Math.Min(32767, Math.Round(volts / full * 32768)));
            return (int)Math.Max(0, Math.Min(65535, Math.Round(volts / full * 65535)));
        }

        public static double Scaled(int raw, uint gain, uint bipolar)
        {
            double full = 10.0 / (1 << (int)gain);
            return bipolar != 0 ? raw * full / 32768 : raw * full / 65535;
        }

        public void StopAll()
        {
            ADStream.Start = null;
            CTStream.Start = null;
            TTLStream.Start = null;
        }
    }
}
