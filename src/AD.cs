using System;
using System.Windows.Forms;
using System.Diagnostics;
using System.ComponentModel;
using System.Reflection;
using System.Runtime.CompilerServices;


namespace ValdaTia
{
    /// <summary>
    /// Single instance hooked into AppDomain.CurrentDomain.AssemblyResolve. The event fires only
    /// after normal probing has failed for a name. The handler then redirects the listed MAI
    /// assemblies to replacements supplied at runtime and loads the German ValdaTia resources from
    /// a file.
    /// </summary>
    internal class AssembyResolveHandler
    {
        /// <summary>
        /// Keeps the exact delegate that was added. Removing the subscription requires passing this
        /// same instance to "-=". Nothing in this class removes it, so it stays active for the
        /// AppDomain.
        /// </summary>
        private ResolveEventHandler m_handler;
        private static AssembyResolveHandler instance;
        private Assembly m_MAIv2Replacement;
        private Assembly m_MAIControlsConfigReplacement;
        private Assembly m_MAIControlsConfigResDeReplacement;


        /// <summary>
        /// Private, so the single instance can only come from CreateInstance.
        /// </summary>
        private AssembyResolveHandler()
        {
            // Subscribing in the private constructor ties the registration to the single instance
            // created in CreateInstance.
            m_handler = new ResolveEventHandler(currentDomain_AssemblyResolve);
            AppDomain.CurrentDomain.AssemblyResolve += m_handler;
        }

        /// <summary>
        /// Erstellt die Instance -> Ist zwar auch nicht gerade das Wolhwahre, aber man versucht hier seine Paramter
        /// mit den restlichen internen Verwaltungsgeschichten zu trennen.
        /// </summary>
        private static void CreateInstance()
        {
            // Only the first call constructs the handler. Later calls reuse it, so the event is
            // never subscribed twice by this class.
            if (instance == null)
                instance = new AssembyResolveHandler();
        }

        /// <summary>
        /// This is the only entry point that creates the instance. The resolve handler is therefore
        /// not registered until the first call, and loads that fail before then are not redirected.
        /// Later calls overwrite all three replacements, including with null.
        /// </summary>
        public static void SetReplacements(Assembly AIMAIv2Replacer, Assembly AiMaicontrolsConfigReplacer, Assembly AiMaicontrolsConfigResDeReplacer)
        {
            CreateInstance();
            instance.m_MAIv2Replacement = AIMAIv2Replacer;
            instance.m_MAIControlsConfigReplacement = AiMaicontrolsConfigReplacer;
            instance.m_MAIControlsConfigResDeReplacement = AiMaicontrolsConfigResDeReplacer;

        }

        /// <summary>
        /// Wird nur bei Bedarf aufgerufen, wenn eine Assembly nicht gefunden wird.
        /// Liefert die gesetzten Ersatz-Assemblies bzw. lädt das deutsche Sprachpaket aus dem LabVIEW-Pfad.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        /// <returns></returns>
        private Assembly currentDomain_AssemblyResolve(object sender, ResolveEventArgs args)
        {
            Assembly assembly = null;

            // Any exception raised while resolving ends in the empty catch, so the handler returns
            // null. The runtime then reports its normal load failure instead of an error from
            // inside this handler.
            try
            {
                string asmName = args.Name.Split(',')[0];

                // Satellite resource requests for MAI_v2_NET must be checked before the generic
                // MAI_v2_NET rule below, because a name like "MAI_v2_NET.resources" also contains
                // "MAI_v2_NET" and would otherwise be answered with the main replacement.
                // Returning null here leaves the satellite unresolved, so the resource lookup
                // falls back to the neutral resources.
                if ((asmName.Contains("MAI_v2_NET")) && asmName.Contains(".resources"))
                    return null;

                // Generische Handler -> einfach das als Redirect benutzen
                if (asmName.Contains("MAI_v2_NET"))
                {
                    // Whatever SetReplacements stored is returned as-is. If it was never set, or
                    // was set to null, the load fails as usual.
                    return m_MAIv2Replacement;
                }

                // Same ordering rule as above: the ".resources" test must come before the plain
                // MAI.Controls.Configuration test. Only the name is compared, so every culture
                // asking for these resources gets the one German replacement.
                if ((asmName.Contains("MAI.Controls.Configuration")) && asmName.Contains(".resources"))
                    return m_MAIControlsConfigResDeReplacement;

                if (asmName.Contains("MAI.Controls.Configuration"))
                {
                    return m_MAIControlsConfigReplacement;
                }

                if (asmName.Contains("ValdaTia.resources"))
                {
                    // The file is always taken from the "de" subfolder under
                    // CommonInternal.g_sLVPath, whatever culture was requested. If the file is
                    // missing, LoadFile throws, the catch swallows it, and the handler returns
                    // null.
                    assembly = Assembly.LoadFile(CommonInternal.g_sLVPath + @"\de\" + "ValdaTia.resources.de");
                }
            }
            catch { }

            // The result is null when no rule matched or loading failed, and the runtime treats
            // the assembly as not found.
            return assembly;
        }
    }
    /// <summary>
    /// Metadata for presenting this class as a LabVIEW library: the LLB file name, the display name
    /// and the picture file.
    /// </summary>
    [LabViewLLB(FileName = "AnalogIN.LLB", DisplayName = "Analog IN", PNGName = "ADLibPic.png")]
    public static class AD
    {
        /// <summary>
        /// Every wrapper calls through this field. If it is still null, the call throws
        /// NullReferenceException inside the wrapper's try, and that is reported like any other
        /// error.
        /// </summary>
        internal static GalmeVia.IAD s_Instance = null;

        /// <summary>
        /// A static constructor runs once, before the first access to any member of AD. Every
        /// wrapper below therefore runs only after CommonInternal.LoadAssemblies.
        /// </summary>
        static AD() 
        {
            if (s_Instance != null)
                return;

            CommonInternal.LoadAssemblies();
        }

        /// <summary>
        /// Fügt einen Messkanal zur für das Streamen zu berücksichtigenden Kanalliste hinzu.<para />
        /// <para />
        /// Die Messkanäle müssen vor dem Aufruf von StartMeasure hinzugefügt werden.<para />
        /// Der Rückgabewert ist eine Referenz auf den jeweiligen Messkanal und kann beispielsweise bei der Funktion ReadData oder FFT_ReadData verwendet werden.
        /// </summary>
        /// <param name="CardID">(aus der Trägerkarten-Systemkomponente)</param>
        /// <param name="Channel">Channel-Parameter (Eingang 0 bis 7)</param>
        /// <param name="Oversampling">Oversamplingrate, falls auf Oversampling-Rate = 1, dann wird deaktiviert!</param>
        /// <param name="Gain">Verstärkungsfaktor, wobei 0-1, 1-2, 2-4 oder 3-8 möglich ist.</param>
        /// <param name="Bipolar">True-bipolarer Eingangsspannungsbereich, false-unipolarer Eingangsspannungsbereich</param>
        /// <param name="MeasurementChannelReference">Referenz auf den erstellten Messkanal.</param>
        /// <param name="ErrorMessage"></param>
        /// <param name="ErrorCode"></param>
        /// <param name="HasError"></param>
        public static void AddChannelToList(UInt32 CardID, UInt32 Channel, UInt32 Oversampling, UInt32 Gain, UInt32 Bipolar, out System.Object MeasurementChannelReference, out System.String ErrorMessage, out System.Int32 ErrorCode, out System.Boolean HasError)
        {
            // Common wrapper contract for every method in AD. The error outputs start out as "no
            // error". An exception from the s_Instance call does not propagate: it is reported
            // through ShowErrorMessage, then turned into ErrorMessage, ErrorCode and HasError =
            // true, and the data outputs are reset to neutral values.
            ErrorMessage = "";
            ErrorCode = 0;
            HasError = false;

            try
            {
                s_Instance.AddChannelToList(CardID, Channel, Oversampling, Gain, Bipolar, out MeasurementChannelReference);

            }
            catch (Exception ex)
            {
                // MethodBase.GetCurrentMethod() names this wrapper, and the input arguments are
                // passed along so the report shows the values that failed.
                CommonInternal.ShowErrorMessage(s_Instance, System.Reflection.MethodBase.GetCurrentMethod(), ex.Message, ex.StackTrace, CardID, Channel, Oversampling, Gain, Bipolar);

                ErrorMessage = ex.Message;
                // The error code is taken from Card.GetLastError(), not from the exception, so it
                // is whatever that call reports at this moment.
                ErrorCode = Card.GetLastError();
                HasError = true;
                // C# does not treat an out argument of a call that threw as assigned, so every out
                // parameter has to be set again in the catch before the method can return.
                MeasurementChannelReference = null;
            }
        }

        /// <summary>
        /// Leert die Messkanalliste.
        /// </summary>
        /// <param name="CardID">(aus der Trägerkarten-Systemkomponente)</param>
        /// <param name="ErrorMessage"></param>
        /// <param name="ErrorCode"></param>
        /// <param name="HasError"></param>
        public static void ClearChannelList(UInt32 CardID, out System.String ErrorMessage, out System.Int32 ErrorCode, out System.Boolean HasError)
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
                CommonInternal.ShowErrorMessage(s_Instance, System.Reflection.MethodBase.GetCurrentMethod(), ex.Message, ex.StackTrace, CardID);

                ErrorMessage = ex.Message;
                ErrorCode = Card.GetLastError();
                HasError = true;
            }
        }

        /// <summary>
        /// Liefert die Werte des FFT-Spektrums für den angegebenen Messkanal als ein Array.
        /// </summary>
        /// <param name="CardID">(Index der Karte im Hardware Management)</param>
        /// <param name="ChannelListEntry">Kanal aus der Kanalliste</param>
        /// <param name="ErrorMessage"></param>
        /// <param name="ErrorCode"></param>
        /// <param name="HasError"></param>
        /// <returns></returns>
        public static System.Double[] FFT_ReadData_ByChannelListEntry(UInt32 CardID, UInt32 ChannelListEntry, out System.String ErrorMessage, out System.Int32 ErrorCode, out System.Boolean HasError)
        {
            ErrorMessage = "";
            ErrorCode = 0;
            HasError = false;

            try
            {
                return s_Instance.FFT_ReadData_ByChannelListEntry(CardID, ChannelListEntry);

            }
            catch (Exception ex)
            {
                CommonInternal.ShowErrorMessage(s_Instance, System.Reflection.MethodBase.GetCurrentMethod(), ex.Message, ex.StackTrace, CardID, ChannelListEntry);

                ErrorMessage = ex.Message;
                ErrorCode = Card.GetLastError();
                HasError = true;
                // An empty array rather than null, so callers always get an array, of length zero
                // on error.
                return new System.Double[0];
            }
        }

        /// <summary>
        /// Bietet den Zugriff auf die Größe der Kanalliste, in der alle zu messenden Kanäle enthalten sind.
        /// </summary>
        /// <param name="CardID">(Index der Karte im Hardware Management)</param>
        /// <param name="ChannelListSize">Größe der Kanalliste</param>
        /// <param name="ErrorMessage"></param>
        /// <param name="ErrorCode"></param>
        /// <param name="HasError"></param>
        public static void GetChannelListSize(UInt32 CardID, out UInt32 ChannelListSize, out System.String ErrorMessage, out System.Int32 ErrorCode, out System.Boolean HasError)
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
                CommonInternal.ShowErrorMessage(s_Instance, System.Reflection.MethodBase.GetCurrentMethod(), ex.Message, ex.StackTrace, CardID);

                ErrorMessage = ex.Message;
                ErrorCode = Card.GetLastError();
                HasError = true;
                // Zero is also a possible real size, so HasError has to be checked to tell a
                // failure from an empty list.
                ChannelListSize = 0;
            }
        }

        /// <summary>
        /// Like FFT_ReadData_ByChannelListEntry, but the channel is identified by the reference
        /// returned from AddChannelToList. On error it returns an empty array.
        /// </summary>
        public static double[] FFT_ReadData_ByReference(object MesskanalReferenz, out string ErrorMessage, out int ErrorCode, out bool HasError)
        {
            ErrorMessage = "";
            ErrorCode = 0;
            HasError = false;

            try
            {
                return s_Instance.FFT_ReadData_ByReference(MesskanalReferenz);

            }
            catch (Exception ex)
            {
                CommonInternal.ShowErrorMessage(s_Instance, System.Reflection.MethodBase.GetCurrentMethod(), ex.Message, ex.StackTrace, MesskanalReferenz);

                ErrorMessage = ex.Message;
                ErrorCode = Card.GetLastError();
                HasError = true;
                return new double[0];
            }
        }


        /// <summary>
        /// Abfrage der Anzahl von Messwerten, die zum Zeitpunkt des Aufrufs für einen Messkanal zur Verfügung steht.
        /// Da der interne Datenpuffer fortlaufend gefüllt wird, ist die Anzahl der Werte variabel.
        /// </summary>
        /// <param name="CardID">(Index der Karte im Hardware Management)</param>
        /// <param name="NumberOfValues">Anzahl der Werte die zur Verfügung steht</param>
        /// <param name="ErrorMessage"></param>
        /// <param name="ErrorCode"></param>
        /// <param name="HasError"></param>
        public static void GetNumberOfValues(UInt32 CardID, out UInt32 NumberOfValues, out String ErrorMessage, out Int32 ErrorCode, out Boolean HasError)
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
                CommonInternal.ShowErrorMessage(s_Instance, System.Reflection.MethodBase.GetCurrentMethod(), ex.Message, ex.StackTrace, CardID);

                ErrorMessage = ex.Message;
                ErrorCode = Card.GetLastError();
                HasError = true;
                // A real result of 0 and an error both give 0 here. Check HasError.
                NumberOfValues = 0;
            }
        }

        
        /// <summary>
        /// Liefert die eingestellte Samplingrate der Karte.
        /// </summary>
        /// <param name="CardID">(Index der Karte im Hardware Management)</param>
        /// <param name="SampleRate">Samplingrate für die OnBoard-Pufferung und Datenübergabe</param>
        /// <param name="ErrorMessage"></param>
        /// <param name="ErrorCode"></param>
        /// <param name="HasError"></param>
        public static void GetFrequency(UInt32 CardID, out Double SampleRate, out String ErrorMessage, out Int32 ErrorCode, out Boolean HasError)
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
                CommonInternal.ShowErrorMessage(s_Instance, System.Reflection.MethodBase.GetCurrentMethod(), ex.Message, ex.StackTrace, CardID);

                ErrorMessage = ex.Message;
                ErrorCode = Card.GetLastError();
                HasError = true;
                // SampleRate = 0 on error. Check HasError before dividing by it or using it as a
                // rate.
                SampleRate = 0;
            }

        }

        /// <summary>
        /// Liefert die aktuelle Anzahl der erfassten Messwertrohdaten im Memory-Puffer der Software.
        /// </summary>
        /// <param name="CardID">(Index der Karte im Hardware Management)</param>
        /// <param name="StreamPipeLevel">Anzahl der erfassten Messwertrohdaten im Memory-Puffer</param>
        /// <param name="ErrorMessage"></param>
        /// <param name="ErrorCode"></param>
        /// <param name="HasError"></param>
        public static void GetStreamPipeLevel(UInt32 CardID, out System.Double StreamPipeLevel, out System.String ErrorMessage, out System.Int32 ErrorCode, out System.Boolean HasError)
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
                CommonInternal.ShowErrorMessage(s_Instance, System.Reflection.MethodBase.GetCurrentMethod(), ex.Message, ex.StackTrace, CardID);

                ErrorMessage = ex.Message;
                ErrorCode = Card.GetLastError();
                HasError = true;
                StreamPipeLevel = 0;
            }
        }

        /// <summary>
        /// Auslesen der Messwerte.
        /// Es werden eine bestimmte Anzahl der Messwerte für einen bestimmten Messkanal und Karte eingelesen.
        /// </summary>
        /// <param name="CardID">(Index der Karte im Hardware Management)</param>
        /// <param name="ChannelListEntry">Kanal aus der Kanalliste (Channel to read out)</param>
        /// <param name="NumberOfValues">Anzahl der zu lesenden Werte</param>
        /// <param name="ScaledValues">Array mit Messwerten (Phys. Einheit)</param>
        /// <param name="RawValues">Array mit Messwerten (Roh)</param>
        /// <param name="t0">Startzeitpunkt</param>
        /// <param name="dt">Zeitabstand zwischen zwei Werten</param>
        /// <param name="ValuesRead">Anzahl der gelesenen Werte</param>
        /// <param name="ErrorMessage"></param>
        /// <param name="ErrorCode"></param>
        /// <param name="HasError"></param>
        public static void ReadData(UInt32 CardID, UInt32 ChannelListEntry, UInt32 NumberOfValues, out System.Double[] ScaledValues, out System.Int32[] RawValues, out System.DateTime t0, out System.Double dt, out System.UInt32 ValuesRead, out System.String ErrorMessage, out System.Int32 ErrorCode, out System.Boolean HasError)
        {
            ErrorMessage = "";
            ErrorCode = 0;
            HasError = false;

            try
            {
                s_Instance.ReadData(CardID, ChannelListEntry, NumberOfValues, out ScaledValues, out RawValues, out t0, out dt, out ValuesRead);
            }
            catch (Exception ex)
            {
                CommonInternal.ShowErrorMessage(s_Instance, System.Reflection.MethodBase.GetCurrentMethod(), ex.Message, ex.StackTrace, CardID, ChannelListEntry, NumberOfValues);

                ErrorMessage = ex.Message;
                ErrorCode = Card.GetLastError();
                HasError = true;
                ScaledValues = new double[0];
                RawValues = new int[0];
                // On error t0 is DateTime.MinValue and dt is 0.0. Together with ValuesRead = 0 and
                // the empty arrays, this marks a read that returned no data.
                t0 = DateTime.MinValue;
                dt = 0.0;
                ValuesRead = 0;
            }
        }

        /// <summary>
        /// Wie ReadData, aber Kanal über die Hardware-Kanalnummer.
        /// </summary>
        /// <param name="CardID"></param>
        /// <param name="HardwareChannelIndex"></param>
        /// <param name="NumberOfValues"></param>
        /// <param name="ScaledValues"></param>
        /// <param name="RawValues"></param>
        /// <param name="t0"></param>
        /// <param name="dt"></param>
        /// <param name="ValuesRead"></param>
        /// <param name="ErrorMessage"></param>
        /// <param name="ErrorCode"></param>
        /// <param name="HasError"></param>
        public static void ReadData_ByHWChannelNumber(UInt32 CardID, UInt32 HardwareChannelIndex, UInt32 NumberOfValues, out System.Double[] ScaledValues, out System.Int32[] RawValues, out System.DateTime t0, out System.Double dt, out System.UInt32 ValuesRead, out System.String ErrorMessage, out System.Int32 ErrorCode, out System.Boolean HasError)
        {
            ErrorMessage = "";
            ErrorCode = 0;
            HasError = false;

            try
            {
                s_Instance.ReadData_ByHWChannelNumber(CardID, HardwareChannelIndex, NumberOfValues, out ScaledValues, out RawValues, out t0, out dt, out ValuesRead);
            }
            catch (Exception ex)
            {
                CommonInternal.ShowErrorMessage(s_Instance, System.Reflection.MethodBase.GetCurrentMethod(), ex.Message, ex.StackTrace, CardID, HardwareChannelIndex, NumberOfValues);

                ErrorMessage = ex.Message;
                ErrorCode = Card.GetLastError();
                HasError = true;
                ScaledValues = new double[0];
                RawValues = new int[0];
                t0 = DateTime.MinValue;
                dt = 0.0;
                ValuesRead = 0;
            }
        }

        /// <summary>
        ///As ReadData, but Channel by index!
        /// </summary>
        /// <param name="CardID"></param>
        /// <param name="ChannelListEntry"></param>
        /// <param name="NumberOfValues"></param>
        /// <param name="ScaledValues"></param>
        /// <param name="RawValues"></param>
        /// <param name="t0"></param>
        /// <param name="dt"></param>
        /// <param name="ValuesRead"></param>
        /// <param name="ErrorMessage"></param>
        /// <param name="ErrorCode"></param>
        /// <param name="HasError"></param>
        public static void ReadData_ByChannelListIndex(UInt32 CardID, UInt32 ChannelListEntry, UInt32 NumberOfValues, out System.Double[] ScaledValues, out System.Int32[] RawValues, out System.DateTime t0, out System.Double dt, out System.UInt32 ValuesRead, out System.String ErrorMessage, out System.Int32 ErrorCode, out System.Boolean HasError)
        {
            ErrorMessage = "";
            ErrorCode = 0;
            HasError = false;

            try
            {
                s_Instance.ReadData_ByChannelListIndex(CardID, ChannelListEntry, NumberOfValues, out ScaledValues, out RawValues, out t0, out dt, out ValuesRead);
            }
            catch (Exception ex)
            {
                CommonInternal.ShowErrorMessage(s_Instance, System.Reflection.MethodBase.GetCurrentMethod(), ex.Message, ex.StackTrace, CardID, ChannelListEntry, NumberOfValues);

                ErrorMessage = ex.Message;
                ErrorCode = Card.GetLastError();
                HasError = true;
                ScaledValues = new double[0];
                RawValues = new int[0];
                t0 = DateTime.MinValue;
                dt = 0.0;
                ValuesRead = 0;
            }
        }

        /// <summary>
        /// Wie ReadData_ByChannelListIndex, liefert aber nur den letzten Wert.
        /// </summary>
        /// <param name="CardID"></param>
        /// <param name="ChannelListEntry"></param>
        /// <param name="NumberOfValues"></param>
        /// <param name="ScaledValue"></param>
        /// <param name="RawValue"></param>
        /// <param name="t0"></param>
        /// <param name="dt"></param>
        /// <param name="ValuesRead"></param>
        /// <param name="ErrorMessage"></param>
        /// <param name="ErrorCode"></param>
        /// <param name="HasError"></param>
        public static void ReadData_ByChannelListIndex_ReturnLastValueOnly(UInt32 CardID, UInt32 ChannelListEntry, UInt32 NumberOfValues, out System.Double ScaledValue, out System.Int32 RawValue, out System.DateTime t0, out System.Double dt, out System.UInt32 ValuesRead, out System.String ErrorMessage, out System.Int32 ErrorCode, out System.Boolean HasError)
        {
            ErrorMessage = "";
            ErrorCode = 0;
            HasError = false;

            try
            {
                s_Instance.ReadData_ByChannelListIndex_ReturnLastValueOnly(CardID, ChannelListEntry, NumberOfValues, out ScaledValue, out RawValue, out t0, out dt, out ValuesRead);
            }
            catch (Exception ex)
            {
                CommonInternal.ShowErrorMessage(s_Instance, System.Reflection.MethodBase.GetCurrentMethod(), ex.Message, ex.StackTrace, CardID, ChannelListEntry, NumberOfValues);

                ErrorMessage = ex.Message;
                ErrorCode = Card.GetLastError();
                HasError = true;
                // On error the single value and raw value are both 0, so HasError has to be
                // checked to tell a failure from a real zero reading.
                ScaledValue = 0.0;
                RawValue = 0;
                t0 = DateTime.MinValue;
                dt = 0.0;
                ValuesRead = 0;
            }
        }

        /// <summary>
        /// Liefert die Eigenschaften eines Messkanals
        /// </summary>
        /// <param name="CardID"></param>
        /// <param name="MeasurementChannelIndex"></param>
        /// <param name="HardwareChannelNumber"></param>
        /// <param name="Name"></param>
        /// <param name="Unit"></param>
        /// <param name="UserScalingMode"></param>
        /// <param name="UserScalingFactorA"></param>
        /// <param name="UserScalingFactorB"></param>
        /// <param name="ErrorMessage"></param>
        /// <param name="ErrorCode"></param>
        /// <param name="HasError"></param>
        public static void GetMeasurementChannelInfos(UInt32 CardID, UInt32 MeasurementChannelIndex, out System.Int32 HardwareChannelNumber, out System.String Name, out System.String Unit, out System.UInt32 UserScalingMode, out System.Double UserScalingFactorA, out System.Double UserScalingFactorB, out System.String ErrorMessage, out System.Int32 ErrorCode, out System.Boolean HasError)
        {
            ErrorMessage = "";
            ErrorCode = 0;
            HasError = false;
            // Here the outputs are preset before the call, so the catch needs no resets. Out
            // arguments are passed by reference, so after an error each one holds either this
            // default or whatever the callee wrote before it threw. A HardwareChannelNumber of -1
            // is the default that marks no channel.
            HardwareChannelNumber = -1;
            Name = "";
            Unit = "";
            UserScalingMode = 0;
            UserScalingFactorA = 0.0;
            UserScalingFactorB = 0.0;

            try
            {
                s_Instance.GetMeasurementChannelInfos(CardID, MeasurementChannelIndex,
                                                    out HardwareChannelNumber, out Name, out Unit,
                                                    out UserScalingMode, out UserScalingFactorA, out UserScalingFactorB);
            }
            catch (Exception ex)
            {
                CommonInternal.ShowErrorMessage(s_Instance, System.Reflection.MethodBase.GetCurrentMethod(), ex.Message, ex.StackTrace, CardID, MeasurementChannelIndex);

                ErrorMessage = ex.Message;
                ErrorCode = Card.GetLastError();
                HasError = true;
            }
        }


        /// <summary>
        /// Like ReadData, but the channel is identified by the reference returned from
        /// AddChannelToList instead of by card and list entry.
        /// </summary>
        public static void ReadData_ByReference(object MeasurementChannel, UInt32 NumberOfValues, out System.Double[] ScaledValues, out System.Int32[] RawValues, out System.DateTime t0, out System.Double dt, out System.UInt32 ValuesRead, out System.String ErrorMessage, out System.Int32 ErrorCode, out System.Boolean HasError )
        {
            ErrorMessage = "";
            ErrorCode = 0;
            HasError = false;

            try
            {
                s_Instance.ReadData_ByReference(MeasurementChannel, NumberOfValues, out ScaledValues, out RawValues, out t0, out dt, out ValuesRead);

            }
            catch (Exception ex)
            {
                CommonInternal.ShowErrorMessage(s_Instance, System.Reflection.MethodBase.GetCurrentMethod(), ex.Message, ex.StackTrace, MeasurementChannel, NumberOfValues);

                ErrorMessage = ex.Message;
                ErrorCode = Card.GetLastError();
                HasError = true;
                ScaledValues = new double[0];
                RawValues = new int[0];
                t0 = DateTime.MinValue;
                dt = 0.0;
                ValuesRead = 0;
            }
        }

        /// <summary>
        /// Liest eine einzelne Spannung von einem Eingang.
        /// </summary>
        /// <param name="CardID"></param>
        /// <param name="Channel"></param>
        /// <param name="Oversampling"></param>
        /// <param name="Gain"></param>
        /// <param name="Bipolar"></param>
        /// <param name="Voltage"></param>
        /// <param name="ErrorMessage"></param>
        /// <param name="ErrorCode"></param>
        /// <param name="HasError"></param>
        public static void ReadSingleVoltage(UInt32 CardID, UInt32 Channel, UInt32 Oversampling, UInt32 Gain, UInt32 Bipolar, out System.Double Voltage, out System.String ErrorMessage, out System.Int32 ErrorCode, out System.Boolean HasError)
        {
            ErrorMessage = "";
            ErrorCode = 0;
            HasError = false;

            try
            {
                s_Instance.ReadSingleVoltage(CardID, Channel, Oversampling, Gain, Bipolar, out Voltage);
            }
            catch (Exception ex)
            {
                CommonInternal.ShowErrorMessage(s_Instance, System.Reflection.MethodBase.GetCurrentMethod(), ex.Message, ex.StackTrace, CardID, Channel, Oversampling, Gain, Bipolar);

                ErrorMessage = ex.Message;
                ErrorCode = Card.GetLastError();
                HasError = true;
                Voltage = 0.0;
            }
        }

        /// <summary>
        /// Liest einen einzelnen Rohwert von einem Eingang.
        /// </summary>
        /// <param name="CardID"></param>
        /// <param name="Channel"></param>
        /// <param name="Oversampling"></param>
        /// <param name="Gain"></param>
        /// <param name="Bipolar"></param>
        /// <param name="Value"></param>
        /// <param name="ErrorMessage"></param>
        /// <param name="ErrorCode"></param>
        /// <param name="HasError"></param>
        public static void ReadSingleValue(UInt32 CardID, UInt32 Channel, UInt32 Oversampling, UInt32 Gain, UInt32 Bipolar, out System.Int32 Value, out System.String ErrorMessage, out System.Int32 ErrorCode, out System.Boolean HasError)
        {
            ErrorMessage = "";
            ErrorCode = 0;
            HasError = false;

            try
            {
                s_Instance.ReadSingleValue(CardID, Channel, Oversampling, Gain, Bipolar, out Value);
            }
            catch (Exception ex)
            {
                CommonInternal.ShowErrorMessage(s_Instance, System.Reflection.MethodBase.GetCurrentMethod(), ex.Message, ex.StackTrace, CardID, Channel, Oversampling, Gain, Bipolar);

                ErrorMessage = ex.Message;
                ErrorCode = Card.GetLastError();
                HasError = true;
                Value = 0;
            }
        }

        /// <summary>
        /// Legt die Samplingrate für die OnBoard-Pufferung und für die Datenübergabe fest.
        /// </summary>
        /// <param name="CardID"></param>
        /// <param name="SampleRate"></param>
        /// <param name="ErrorMessage"></param>
        /// <param name="ErrorCode"></param>
        /// <param name="HasError"></param>
        public static void SetFrequency(UInt32 CardID, Double SampleRate, out System.String ErrorMessage, out System.Int32 ErrorCode, out System.Boolean HasError)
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
                CommonInternal.ShowErrorMessage(s_Instance, System.Reflection.MethodBase.GetCurrentMethod(), ex.Message, ex.StackTrace, CardID, SampleRate);

                ErrorMessage = ex.Message;
                ErrorCode = Card.GetLastError();
                HasError = true;
            }
        }

        /// <summary>
        /// Startet die Erfassung der Messwerte für alle zur Erfassung angemeldeten Kanäle einer Karte.
        /// </summary>
        /// <param name="CardID"></param>
        /// <param name="ErrorMessage"></param>
        /// <param name="ErrorCode"></param>
        /// <param name="HasError"></param>
        public static void StartMeasure(UInt32 CardID, out System.String ErrorMessage, out System.Int32 ErrorCode, out System.Boolean HasError)
        {
            ErrorMessage = "";
            ErrorCode = 0;
            HasError = false;

            try
            {
                s_Instance.StartMeasure(CardID);
            }
            catch (Exception ex)
            {
                CommonInternal.ShowErrorMessage(s_Instance, System.Reflection.MethodBase.GetCurrentMethod(), ex.Message, ex.StackTrace, CardID);

                ErrorMessage = ex.Message;
                ErrorCode = Card.GetLastError();
                HasError = true;
            }
        }

        /// <summary>
        /// Stoppt die Messwerterfassung für alle Messkanäle der angegebenen Karte.
        /// </summary>
        /// <param name="CardID"></param>
        /// <param name="ErrorMessage"></param>
        /// <param name="ErrorCode"></param>
        /// <param name="HasError"></param>
        public static void StopMeasure(UInt32 CardID, out System.String ErrorMessage, out System.Int32 ErrorCode, out System.Boolean HasError)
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
                CommonInternal.ShowErrorMessage(s_Instance, System.Reflection.MethodBase.GetCurrentMethod(), ex.Message, ex.StackTrace, CardID);

                ErrorMessage = ex.Message;
                ErrorCode = Card.GetLastError();
                HasError = true;
            }
        }


        /// <summary>
        /// Overload taking a card reference object instead of a CardID. The error contract is the
        /// same, and the reference itself is passed to the error report.
        /// </summary>
        public static void StartMeasure(object CardReference, out System.String ErrorMessage, out System.Int32 ErrorCode, out System.Boolean HasError)
        {
            ErrorMessage = "";
            ErrorCode = 0;
            HasError = false;

            try
            {
                s_Instance.StartMeasure(CardReference);
            }
            catch (Exception ex)
            {
                CommonInternal.ShowErrorMessage(s_Instance, System.Reflection.MethodBase.GetCurrentMethod(), ex.Message, ex.StackTrace, CardReference);

                ErrorMessage = ex.Message;
                ErrorCode = Card.GetLastError();
                HasError = true;
            }
        }

        /// <summary>
        /// Counterpart of the StartMeasure overload that takes a card reference object.
        /// </summary>
        public static void StopMeasure(object CardReference, out System.String ErrorMessage, out System.Int32 ErrorCode, out System.Boolean HasError)
        {
            ErrorMessage = "";
            ErrorCode = 0;
            HasError = false;

            try
            {
                s_Instance.StopMeasure(CardReference);
            }
            catch (Exception ex)
            {
                CommonInternal.ShowErrorMessage(s_Instance, System.Reflection.MethodBase.GetCurrentMethod(), ex.Message, ex.StackTrace, CardReference);

                ErrorMessage = ex.Message;
                ErrorCode = Card.GetLastError();
                HasError = true;
            }
        }

        /// <summary>
        /// Same wrapper contract. Only the CardID goes into the error report.
        /// </summary>
        public static void Reset_ALL_IEPE(UInt32 CardID, out System.String ErrorMessage, out System.Int32 ErrorCode, out System.Boolean HasError)
        {
            ErrorMessage = "";
            ErrorCode = 0;
            HasError = false;

            try
            {
                s_Instance.Reset_ALL_IEPE(CardID);
            }
            catch (Exception ex)
            {
                CommonInternal.ShowErrorMessage(s_Instance, System.Reflection.MethodBase.GetCurrentMethod(), ex.Message, ex.StackTrace, CardID);

                ErrorMessage = ex.Message;
                ErrorCode = Card.GetLastError();
                HasError = true;
            }
        }

        /// <summary>
        /// Same wrapper contract. The channel is addressed by hardware channel index, not by
        /// channel-list entry.
        /// </summary>
        public static void SetIEPE(UInt32 CardID, UInt32 HardwareChannelIndex, UInt32 IEPEMode, bool Apply20dBGain, out System.String ErrorMessage, out System.Int32 ErrorCode, out System.Boolean HasError)
        {
            ErrorMessage = "";
            ErrorCode = 0;
            HasError = false;

            try
            {
                s_Instance.SetIEPE(CardID, HardwareChannelIndex, IEPEMode, Apply20dBGain);
            }
            catch (Exception ex)
            {
                CommonInternal.ShowErrorMessage(s_Instance, System.Reflection.MethodBase.GetCurrentMethod(), ex.Message, ex.StackTrace, CardID, HardwareChannelIndex, IEPEMode);

                ErrorMessage = ex.Message;
                ErrorCode = Card.GetLastError();
                HasError = true;
            }
        }
    }
}
