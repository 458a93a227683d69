using System;
using System.Reflection;

namespace ValdaTia
{
  /// <summary>
  /// Wrapper for MAILib for loading all necessary plug-ins at LabView frontend. Use this wrapper class for every access from Labview to MAILib.Card.
  /// </summary>
  public static class Card
  {
    /// <summary>
    /// Static instance of the MAILib
    /// </summary>
    internal static GalmeVia.ICard s_Instance = null;

    /// <summary>
    /// Static constructor for loading MAILib on first instance handling.
    /// </summary>
    static Card()
    {
      if (s_Instance != null) return;
      
      // A static constructor runs once, before the first access to any member of Card, so the
      // first wrapper call from LabVIEW is what triggers the assembly load. If LoadAssemblies
      // throws, the type initializer fails and every later access to Card throws
      // TypeInitializationException. That exception never reaches the try blocks below, so no
      // HasError output is produced.
      CommonInternal.LoadAssemblies();
    }

    /// <summary>
    ///Returns the measurement state of a Card at LabView FrontEnd.
    /// </summary>
    /// <param name="CardID">Card ID index from 0 to max. handled cards (..)</param>
    /// <param name="ADMeasure">States, whether the measurement of AD-channel measurement task (hardware buffered) is active (true) or not (false).</param>
    /// <param name="CTMeasure">States, whether the measurement of Counter/Timer-channel measurement task (hardware buffered) is active (true) or not (false).</param>
    /// <param name="DAOutput">States, whether the measurement of DA-channel measurement task (hardware buffered) is active (true) or not (false).</param>
    /// <param name="ADMeasureConfigured">States, whether the measurement on AD-channels are configured (true) or not (false).</param>
    /// <param name="CTMeasureConfigured">States, whether the measurement on Counter/Timer-Channels are configured (true) or not (false).</param>
    /// <param name="DAOutputConfigured">States, whether the measurement on DA-channels are configured (true) or not (false).</param>
    /// <param name="ErrorMessage">Returns the last errors message</param>
    /// <param name="ErrorCode">Returns the last errors code</param>
    /// <param name="HasError">States whether the member call returned with an error before or not.</param>
    public static void GetMeasurementState(uint CardID, out bool ADMeasure, out bool CTMeasure, out bool DAOutput, out bool ADMeasureConfigured, out bool CTMeasureConfigured, out bool DAOutputConfigured, out string ErrorMessage, out int ErrorCode, out bool HasError)
    {
      // Out parameters must be assigned on every path, including the catch path, so the defaults
      // are set before the call. The library writes through the same references. After a failure
      // an output may therefore hold either this default or whatever the library wrote before
      // throwing, so read the outputs only when HasError is false.
      ErrorMessage = "";
      ErrorCode = 0;
      HasError = false;
      ADMeasure = false;
      CTMeasure = false;
      DAOutput = false;
      ADMeasureConfigured = false;
      CTMeasureConfigured = false;
      DAOutputConfigured = false;

      try
      {
        // The six bool outputs are passed by position in the library's order. Since they share one
        // type, swapping two of them compiles silently and mislabels the states.
        s_Instance.GetMeasurementState(CardID, out ADMeasure, out CTMeasure, out DAOutput, out ADMeasureConfigured, out CTMeasureConfigured, out DAOutputConfigured);
        return;
      }
      catch (Exception x)
      {
        // Reporting happens before the error outputs are filled. If ShowErrorMessage itself
        // throws, the exception leaves this wrapper and the outputs keep the defaults set above.
        // GetCurrentMethod names this wrapper in the report, and the trailing arguments are the
        // inputs that get logged with it.
        CommonInternal.ShowErrorMessage(s_Instance, MethodInfo.GetCurrentMethod(), x.Message, x.StackTrace, CardID);
        ErrorMessage = x.Message;
        // The code comes from the card through GetLastError, not from the exception. It can be
        // -666 when the card's code cannot be read.
        ErrorCode = GetLastError();
        HasError = true;
      }
    }

    /// <summary>
    /// Clears all hadware measurement channel lists on AD, DA and CounterTimer measurement tasks of a card at LabView FrontEnd.
    /// </summary>
    /// <param name="CardID">Card ID index from 0 to max. handled cards (..)</param>
    /// <param name="ErrorMessage">Returns the last errors message</param>
    /// <param name="ErrorCode">Returns the last errors code</param>
    /// <param name="HasError">States whether the member call returned with an error before or not.</param>
    public static void ClearAllChannelLists(uint CardID, out string ErrorMessage, out int ErrorCode, out bool HasError)
    {
      ErrorMessage = "";
      ErrorCode = 0;
      HasError = false;

      try
      {
        s_Instance.ClearAllChannelLists(CardID);
        return;
      }
      catch (Exception x)
      {
        CommonInternal.ShowErrorMessage(s_Instance, MethodInfo.GetCurrentMethod(), x.Message, x.StackTrace, CardID);
        ErrorMessage = x.Message;
        ErrorCode = GetLastError();
        HasError = true;
      }
    }

    /// <summary>
    /// Opens a MAI card.
    /// </summary>
    /// <param name="CardID">Card ID index from 0 to max. handled cards (..)</param>
    /// <param name="ErrorMessage">Returns the last error message</param>
    /// <param name="ErrorCode">Returns the last error code</param>
    /// <param name="HasError">States whether the member call returned with an error or not.</param>
    public static void OpenDevice(uint CardID, out string ErrorMessage, out int ErrorCode, out bool HasError)
    {
      ErrorMessage = "";
      ErrorCode = 0;
      HasError = false;

      try
      {
        s_Instance.OpenDevice(CardID);
        return;
      }
      catch (Exception x)
      {
        CommonInternal.ShowErrorMessage(s_Instance, MethodInfo.GetCurrentMethod(), x.Message, x.StackTrace, CardID);
        ErrorMessage = x.Message;
        ErrorCode = GetLastError();
        HasError = true;
      }
    }


    /// <summary>
    /// Closes/deinitializes a MAI card
    /// </summary>
    /// <param name="CardID">Card ID index from 0 to max. handled cards (..)</param>
    /// <param name="ErrorMessage">Returns the last error message</param>
    /// <param name="ErrorCode">Returns the last error code</param>
    /// <param name="HasError">States whether the member call returned with an error or not.</param>
    public static void CloseDevice(uint CardID, out string ErrorMessage, out int ErrorCode, out bool HasError)
    {
      ErrorMessage = "";
      ErrorCode = 0;
      HasError = false;

      try
      {
        s_Instance.CloseDevice(CardID);
        return;
      }
      catch (Exception x)
      {
        CommonInternal.ShowErrorMessage(s_Instance, MethodInfo.GetCurrentMethod(), x.Message, x.StackTrace, CardID);
        ErrorMessage = x.Message;
        ErrorCode = GetLastError();
        HasError = true;
      }
    }


    /// <summary>
    /// Establishes a connection to a WRAP device in a network.
    /// </summary>
    /// <param name="IPAddr">The device's IP address.</param>
    /// <param name="UDPPort">The device's UDP port.</param>
    /// <param name="DeviceID">Returns the Device ID to access the device by and later on close the device.</param>
    /// <param name="ErrorMessage">Returns the last error message</param>
    /// <param name="ErrorCode">Returns the last error code</param>
    /// <param name="HasError">States whether the member call returned with an error or not.</param>
    public static void ConnectRemoteDevice(string IPAddr, int UDPPort, out int DeviceID, out string ErrorMessage, out int ErrorCode, out bool HasError)
    {
      ErrorMessage = "";
      ErrorCode = 0;
      HasError = false;
      // -1 is what the caller sees if the connect fails before the library assigns DeviceID.
      DeviceID = -1;

      try
      {
        s_Instance.ConnectRemoteDevice(IPAddr, UDPPort, out DeviceID);
        return;
      }
      catch (Exception x)
      {
        // The report carries the address and port instead of a card ID, because no device ID
        // exists yet at this point.
        CommonInternal.ShowErrorMessage(s_Instance, MethodInfo.GetCurrentMethod(), x.Message, x.StackTrace, IPAddr, UDPPort);
        ErrorMessage = x.Message;
        ErrorCode = GetLastError();
        HasError = true;
      }
    }


    /// <summary>
    /// Establishes a connection to all found WRAP devices in a network.
    /// </summary>
    /// <param name="NewDevicesCount">Returns the number of found and connected devices.</param>
    /// <param name="ErrorMessage">Returns the last error message</param>
    /// <param name="ErrorCode">Returns the last error code</param>
    /// <param name="HasError">States whether the member call returned with an error or not.</param>
    public static void ConnectRemoteDevices(out uint NewDevicesCount, out string ErrorMessage, out int ErrorCode, out bool HasError)
    {
      ErrorMessage = "";
      ErrorCode = 0;
      HasError = false;

      try
      {
        s_Instance.ConnectRemoteDevices(out NewDevicesCount);
        return;
      }
      catch (Exception x)
      {
        // NewDevicesCount is not preset before the try like the other outputs are, so the catch
        // path has to assign it to satisfy definite assignment. On success the library's out
        // parameter assigns it. Without this line the method does not compile.
        NewDevicesCount = 0;

        // NewDevicesCount is already 0 at this point, and the report carries no inputs because
        // this call takes none.
        CommonInternal.ShowErrorMessage(s_Instance, System.Reflection.MethodInfo.GetCurrentMethod(), x.Message, x.StackTrace);
        ErrorMessage = x.Message;
        ErrorCode = GetLastError();
        HasError = true;
      }
    }


    /// <summary>
    /// Establishes a connection to a remote device in a network.
    /// </summary>
    /// <param name="Settings">Remote device settings of type Card_Settings for the device to be connected to.</param>
    /// <param name="DeviceID">Returns the Device ID to access the device by and later on close the device.</param>
    /// <param name="ErrorMessage">Returns the last error message</param>
    /// <param name="ErrorCode">Returns the last error code</param>
    /// <param name="HasError">States whether the member call returned with an error or not.</param>
    public static void ConnectRemoteDevice(object Settings, out int DeviceID, out string ErrorMessage, out int ErrorCode, out bool HasError)
    {
      ErrorMessage = "";
      ErrorCode = 0;
      HasError = false;
      DeviceID = -1;

      try
      {
        // This overload and the string overload below differ only in the static type of Settings.
        // A caller holding a string typed as object reaches this overload, not the string one. The
        // library call here is likewise resolved on the static type object.
        s_Instance.ConnectRemoteDevice(Settings, out DeviceID);
        return;
      }
      catch (Exception x)
      {

        // The settings object itself is passed to the report, since there is no device ID to log.
        CommonInternal.ShowErrorMessage(s_Instance, System.Reflection.MethodInfo.GetCurrentMethod(), x.Message, x.StackTrace, Settings);
        ErrorMessage = x.Message;
        ErrorCode = GetLastError();
        HasError = true;
      }
    }


    /// <summary>
    /// Establishes a connection to a remote device in a network.
    /// </summary>
    /// <param name="Settings">Remote device settings of type Card_Settings for the device to be connected to.</param>
    /// <param name="DeviceID">Returns the Device ID to access the device by and later on close the device.</param>
    /// <param name="ErrorMessage">Returns the last error message</param>
    /// <param name="ErrorCode">Returns the last error code</param>
    /// <param name="HasError">States whether the member call returned with an error or not.</param>
    public static void ConnectRemoteDevice(string Settings, out int DeviceID, out string ErrorMessage, out int ErrorCode, out bool HasError)
    {
      ErrorMessage = "";
      ErrorCode = 0;
      HasError = false;
      DeviceID = -1;

      try
      {
        // Resolved at compile time to the library overload taking a string, separate from the
        // object overload above.
        s_Instance.ConnectRemoteDevice(Settings, out DeviceID);
        return;
      }
      catch (Exception x)
      {

        CommonInternal.ShowErrorMessage(s_Instance, System.Reflection.MethodInfo.GetCurrentMethod(), x.Message, x.StackTrace, Settings);
        ErrorMessage = x.Message;
        ErrorCode = GetLastError();
        HasError = true;
      }
    }


    /// <summary>
    /// This functions disconnects a remote device and frees all its allocated resources.
    /// </summary>
    /// <param name="CardID">Remote device ID, as identifier for the remote device on server.</param>
    /// <param name="ErrorMessage">Returns the last error message</param>
    /// <param name="ErrorCode">Returns the last error code</param>
    /// <param name="HasError">States whether the member call returned with an error or not.</param>
    public static void DisconnectRemoteDevice(uint CardID, out string ErrorMessage, out int ErrorCode, out bool HasError)
    {
      ErrorMessage = "";
      ErrorCode = 0;
      HasError = false;

      try
      {
        s_Instance.DisconnectRemoteDevice(CardID);
        return;
      }
      catch (Exception x)
      {

        CommonInternal.ShowErrorMessage(s_Instance, System.Reflection.MethodInfo.GetCurrentMethod(), x.Message, x.StackTrace, CardID);
        ErrorMessage = x.Message;
        ErrorCode = GetLastError();
        HasError = true;
      }
    }


    /// <summary>
    /// Returns the Open/Close state of the Device
    /// </summary>
    /// <param name="CardID">Card ID index from 0 to max. handled cards (..)</param>
    /// <param name="IsOpen">Return value (true, if device is opened or false if device is closed).</param>
    /// <param name="ErrorMessage">Returns the last error message</param>
    /// <param name="ErrorCode">Returns the last error code</param>
    /// <param name="HasError">States whether the member call returned with an error or not.</param>
    public static void IsDeviceOpen(uint CardID, out bool IsOpen, out string ErrorMessage, out int ErrorCode, out bool HasError)
    {
      ErrorMessage = "";
      ErrorCode = 0;
      HasError = false;
      IsOpen = false;

      try
      {
        // A failed call leaves IsOpen false, which looks the same as a closed device. Check
        // HasError before trusting it.
        s_Instance.IsDeviceOpen(CardID, out IsOpen);
        return;
      }
      catch (Exception x)
      {
        CommonInternal.ShowErrorMessage(s_Instance, MethodInfo.GetCurrentMethod(), x.Message, x.StackTrace, CardID);
        ErrorMessage = x.Message;
        ErrorCode = GetLastError();
        HasError = true;
      }
    }


    /// <summary>
    /// Starts the hardware buffered measurement of a card at LabView FrontEnd.
    /// </summary>
    /// <param name="CardID">Card ID index from 0 to max. handled cards (..)</param>
    /// <param name="ErrorMessage">Returns the last error message</param>
    /// <param name="ErrorCode">Returns the last error code</param>
    /// <param name="HasError">States whether the member call returned with an error or not.</param>
    public static void StartMeasure(uint CardID, out string ErrorMessage, out int ErrorCode, out bool HasError)
    {
      ErrorMessage = "";
      ErrorCode = 0;
      HasError = false;

      try
      {
        s_Instance.StartMeasure(CardID);
        return;
      }
      catch (Exception x)
      {
        CommonInternal.ShowErrorMessage(s_Instance, MethodInfo.GetCurrentMethod(), x.Message, x.StackTrace, CardID);
        ErrorMessage = x.Message;
        ErrorCode = GetLastError();
        HasError = true;
      }
    }


    /// <summary>
    /// Stops the hardware buffered measurement of a card at LabView FrontEnd.
    /// </summary>
    /// <param name="CardID">Card ID index from 0 to max. handled cards (..)</param>
    /// <param name="ErrorMessage">Returns the last error message</param>
    /// <param name="ErrorCode">Returns the last error code</param>
    /// <param name="HasError">States whether the member call returned with an error or not.</param>
    public static void StopMeasure(uint CardID, out string ErrorMessage, out int ErrorCode, out bool HasError)
    {
      ErrorMessage = "";
      ErrorCode = 0;
      HasError = false;

      try
      {
        s_Instance.StopMeasure(CardID);
        return;
      }
      catch (Exception x)
      {
        CommonInternal.ShowErrorMessage(s_Instance, MethodInfo.GetCurrentMethod(), x.Message, x.StackTrace, CardID);
        ErrorMessage = x.Message;
        ErrorCode = GetLastError();
        HasError = true;
      }
    }


    /// <summary>
    /// Activates a synchronisation/trigger-Master or a synchronisation/trigger-Slave mode at LabView FrontEnd.
    /// </summary>
    /// <param name="CardID">Card ID index from 0 to max. handled cards (..)</param>
    /// <param name="MasterSlave">Switch-variable for selecting SYNCMASTER (1), SYNCSLAVE (2) or SYNC OFF (3).</param>
    /// <param name="ErrorMessage">Returns the last error message</param>
    /// <param name="ErrorCode">Returns the last error code</param>
    /// <param name="HasError">States whether the member call returned with an error or not.</param>
    public static void SetRunningMode(uint CardID, uint MasterSlave, out string ErrorMessage, out int ErrorCode, out bool HasError)
    {
      ErrorMessage = "";
      ErrorCode = 0;
      HasError = false;

      try
      {
        // MasterSlave is forwarded without checking the 1 to 3 range given in the summary.
        s_Instance.SetRunningMode(CardID, MasterSlave);
        return;
      }
      catch (Exception x)
      {
        // Both the card ID and the requested mode go into the report.
        CommonInternal.ShowErrorMessage(s_Instance, MethodInfo.GetCurrentMethod(), x.Message, x.StackTrace, CardID, MasterSlave);
        ErrorMessage = x.Message;
        ErrorCode = GetLastError();
        HasError = true;
      }
    }


    /// <summary>
    /// Activates a streaming mode
    /// </summary>
    /// <param name="CardID">Card ID index from 0 to max. handled cards (..)</param>
    /// <param name="StreamingModeON">Switch-variable for selecting streaming mode ON (true) or OFF (false).</param>
    /// <param name="ErrorMessage">Returns the last error message</param>
    /// <param name="ErrorCode">Returns the last error code</param>
    /// <param name="HasError">States whether the member call returned with an error or not.</param>
    public static void SetStreamingMode(uint CardID, bool StreamingModeON, out string ErrorMessage, out int ErrorCode, out bool HasError)
    {
      ErrorMessage = "";
      ErrorCode = 0;
      HasError = false;

      try
      {
        s_Instance.SetStreamingMode(CardID, StreamingModeON);
        return;
      }
      catch (Exception x)
      {
        // The requested streaming state is logged together with the card ID.
        CommonInternal.ShowErrorMessage(s_Instance, MethodInfo.GetCurrentMethod(), x.Message, x.StackTrace, CardID, StreamingModeON);
        ErrorMessage = x.Message;
        ErrorCode = GetLastError();
        HasError = true;
      }
    }


    /// <summary>
    /// Returns the content of the private non volatile storage on each MAI device as byte array. Valid byte range is from 0 to 63.
    /// </summary>
    /// <param name="CardID">Card ID index from 0 to max. handled cards (..)</param>
    /// <param name="FlashDataContent">Returns the content with the specified length.</param>
    /// <param name="ErrorMessage">Returns the last error message</param>
    /// <param name="ErrorCode">Returns the last error code</param>
    /// <param name="HasError">States whether the member call returned with an error or not.</param>
    public static void PrivateFlashDataRead(uint CardID, ref byte[] FlashDataContent, out string ErrorMessage, out int ErrorCode, out bool HasError)
    {
      ErrorMessage = "";
      ErrorCode = 0;
      HasError = false;

      try
      {
        // Because the array is passed by ref, the library may fill the caller's array in place or
        // hand back a different array. The caller must use the reference it gets back. On failure
        // the reference may still be the array that was passed in.
        s_Instance.PrivateFlashDataRead(CardID, ref FlashDataContent);
        return;
      }
      catch (Exception x)
      {
        CommonInternal.ShowErrorMessage(s_Instance, MethodInfo.GetCurrentMethod(), x.Message, x.StackTrace, CardID);
        ErrorMessage = x.Message;
        ErrorCode = GetLastError();
        HasError = true;
      }
    }


    /// <summary>
    /// Writes user content into the private non volatile storage on each MAI device. Valid byte range is from 0 to 63.
    /// </summary>
    /// <param name="CardID">Card ID index from 0 to max. handled cards (..)</param>
    /// <param name="FlashDataContent">Content to be written. User writable are bytes from address 0 to 16 only (indices 0 to 15 on C#).</param>
    /// <param name="ErrorMessage">Returns the last error message</param>
    /// <param name="ErrorCode">Returns the last error code</param>
    /// <param name="HasError">States whether the member call returned with an error or not.</param>
    public static void PrivateFlashDataWrite(uint CardID, byte[] FlashDataContent, out string ErrorMessage, out int ErrorCode, out bool HasError)
    {
      ErrorMessage = "";
      ErrorCode = 0;
      HasError = false;

      try
      {
        // The array is forwarded unchanged. This wrapper checks neither its length nor which
        // indices are set, so the user-writable range named in the summary is not enforced here.
        s_Instance.PrivateFlashDataWrite(CardID, FlashDataContent);
        return;
      }
      catch (Exception x)
      {
        // The whole content array is passed to the report alongside CardID.
        CommonInternal.ShowErrorMessage(s_Instance, MethodInfo.GetCurrentMethod(), x.Message, x.StackTrace, CardID, FlashDataContent);
        ErrorMessage = x.Message;
        ErrorCode = GetLastError();
        HasError = true;
      }
    }


    /// <summary>
    /// Erases the content of the private non volatile storage on the specified MAI device.
    /// </summary>
    /// <param name="CardID">Card ID index from 0 to max. handled cards (..)</param>
    /// <param name="ErrorMessage">Returns the last error message</param>
    /// <param name="ErrorCode">Returns the last error code</param>
    /// <param name="HasError">States whether the member call returned with an error or not.</param>
    public static void PrivateFlashDataClear(uint CardID, out string ErrorMessage, out int ErrorCode, out bool HasError)
    {
      ErrorMessage = "";
      ErrorCode = 0;
      HasError = false;

      try
      {
        s_Instance.PrivateFlashDataClear(CardID);
        return;
      }
      catch (Exception x)
      {
        CommonInternal.ShowErrorMessage(s_Instance, MethodInfo.GetCurrentMethod(), x.Message, x.StackTrace, CardID);
        ErrorMessage = x.Message;
        ErrorCode = GetLastError();
        HasError = true;
      }
    }


    /// <summary>
    /// Configures an A/D Card from LabView FrontEnd.
    /// </summary>
    /// <param name="CardID">Card ID index from 0 to max. handled cards (..)</param>
    /// <param name="TriggerExtern">TriggerExtern 0 = no extern trigger, 1 = trigger is at analog internal port AD0, 2 = trigger signal direct via TTL_INPUT.0</param>
    /// <param name="ExternEdge">Sets the hardware buffered measurement task (AD and CT task in multi-function) to a external start trigger. See defines: EXT_TRIGGER_FALLING_EDGE or EXT_TRIGGER_RISING_EDGE.</param>
    /// <param name="DifferentialMeasurement">True = differential measurement enabled, False = single ended measurement</param>
    /// <param name="ErrorMessage">Returns the last error message</param>
    /// <param name="ErrorCode">Returns the last error code</param>
    /// <param name="HasError">States whether the member call returned with an error or not.</param>
    public static void ConfigCard(uint CardID, uint TriggerExtern, uint ExternEdge, bool DifferentialMeasurement, out string ErrorMessage, out int ErrorCode, out bool HasError)
    {
      ErrorMessage = "";
      ErrorCode = 0;
      HasError = false;

      try
      {
        // TriggerExtern and ExternEdge are forwarded as given. This wrapper does not check them
        // against the values listed in the summary.
        s_Instance.ConfigCard(CardID, TriggerExtern, ExternEdge, DifferentialMeasurement);
        return;
      }
      catch (Exception x)
      {
        // All four inputs are logged, so a rejected trigger or edge setting can be traced from the
        // report.
        CommonInternal.ShowErrorMessage(s_Instance, MethodInfo.GetCurrentMethod(), x.Message, x.StackTrace, CardID, TriggerExtern, ExternEdge, DifferentialMeasurement);
        ErrorMessage = x.Message;
        ErrorCode = GetLastError();
        HasError = true;
      }
    }


    /// <summary>
    /// Configures all hardware measurement channels on all measurement tasks (AD, DA and CT) of a card at LabView FrontEnd according to there measurement channel lists (added by GUI or special functions of library).
    /// </summary>
    /// <param name="CardID">Card ID index from 0 to max. handled cards (..)</param>
    /// <param name="ErrorMessage">Returns the last error message</param>
    /// <param name="ErrorCode">Returns the last error code</param>
    /// <param name="HasError">States whether the member call returned with an error or not.</param>
    public static void ConfigMeasure(uint CardID, out string ErrorMessage, out int ErrorCode, out bool HasError)
    {
      ErrorMessage = "";
      ErrorCode = 0;
      HasError = false;

      try
      {
        s_Instance.ConfigMeasure(CardID);
        return;
      }
      catch (Exception x)
      {
        CommonInternal.ShowErrorMessage(s_Instance, MethodInfo.GetCurrentMethod(), x.Message, x.StackTrace, CardID);
        ErrorMessage = x.Message;
        ErrorCode = GetLastError();
        HasError = true;
      }
    }


    /// <summary>
    /// Returns the complete list of configured hardware channels on all measurement tasks for a given device (Card) at LabView FrontEnd.
    /// </summary>
    /// <param name="CardID">Card ID index from 0 to max. handled cards (..)</param>
    /// <param name="ADChannels">Returns the list of configured hardware channels on AD task.</param>
    /// <param name="DAChannels">Returns the list of configured hardware channels on DA task.</param>
    /// <param name="CTChannelsADSyncronized">Returns a list of synchronized Counter/Timer channels at LabView FrontEnd.</param>
    /// <param name="CTChannelsInCounterChannelList">Returns the list of other,NOT SYNCRONIZED CT channels in CounterChannels list.</param>
    /// <param name="TTL_isConfigured">Returns whether the TTL channels are configured (true) or not (false).</param>
    /// <param name="ErrorMessage">Returns the last error message</param>
    /// <param name="ErrorCode">Returns the last error code</param>
    /// <param name="HasError">States whether the member call returned with an error or not.</param>
    public static void GetMeasurementChannels_All(uint CardID, out uint[] ADChannels, out uint[] DAChannels, out uint[] CTChannelsADSyncronized, out uint[] CTChannelsInCounterChannelList, out bool TTL_isConfigured, out string ErrorMessage, out int ErrorCode, out bool HasError)
    {
      ErrorMessage = "";
      ErrorCode = 0;
      HasError = false;
      // The outputs start as zero-length arrays, not null. A caller that iterates them after a
      // failure therefore sees empty lists.
      ADChannels = new uint[0];
      DAChannels = new uint[0];
      CTChannelsInCounterChannelList = new uint[0];
      CTChannelsADSyncronized = new uint[0];
      TTL_isConfigured = false;

      try
      {
        // The outputs are passed by position in the library's order, which is not the order in
        // which the defaults are assigned above. The two CT lists share a type, so swapping them
        // compiles silently.
        s_Instance.GetMeasurementChannels_All(CardID, out ADChannels, out DAChannels, out CTChannelsADSyncronized, out CTChannelsInCounterChannelList, out TTL_isConfigured);
        return;
      }
      catch (Exception x)
      {
        CommonInternal.ShowErrorMessage(s_Instance, MethodInfo.GetCurrentMethod(), x.Message, x.StackTrace, CardID);
        ErrorMessage = x.Message;
        ErrorCode = GetLastError();
        HasError = true;
      }
    }


    /// <summary>
    /// Returns the complete list of configured hardware channels for a given device (Card) at LabView FrontEnd.
    /// </summary>
    /// <param name="CardID">Card ID index from 0 to max. handled cards (..)</param>
    /// <param name="ADChannels">Returns the list of configured hardware channels on AD task.</param>
    /// <param name="CTChannelsADSyncronized">Returns the list of Counter/Timer channels synchronized with the AD task.</param>
    /// <param name="TTL_isConfigured">Returns whether the TTL channels are configured (true) or not (false).</param>
    /// <param name="ErrorMessage">Returns the last error message</param>
    /// <param name="ErrorCode">Returns the last error code</param>
    /// <param name="HasError">States whether the member call returned with an error or not.</param>
    public static void GetMeasurementChannels_WithAdFrequency(uint CardID, out uint[] ADChannels, out uint[] CTChannelsADSyncronized, out bool TTL_isConfigured, out string ErrorMessage, out int ErrorCode, out bool HasError)
    {
      ErrorMessage = "";
      ErrorCode = 0;
      HasError = false;
      ADChannels = new uint[0];
      CTChannelsADSyncronized = new uint[0];
      // Empty arrays rather than null for the same reason as in GetMeasurementChannels_All.
      TTL_isConfigured = false;

      try
      {
        s_Instance.GetMeasurementChannels_WithAdFrequency(CardID, out ADChannels, out CTChannelsADSyncronized, out TTL_isConfigured);
        return;
      }
      catch (Exception x)
      {
        CommonInternal.ShowErrorMessage(s_Instance, MethodInfo.GetCurrentMethod(), x.Message, x.StackTrace, CardID);
        ErrorMessage = x.Message;
        ErrorCode = GetLastError();
        HasError = true;
      }
    }


    /// <summary>
    /// Returns the complete list of configured counter/timer channels for a given device (Card) at LabView FrontEnd.
    /// </summary>
    /// <param name="CardID">Card ID index from 0 to max. handled cards (..)</param>
    /// <param name="CTChannels">Returns counter/timer channels list.</param>
    /// <param name="ErrorMessage">Returns the last error message</param>
    /// <param name="ErrorCode">Returns the last error code</param>
    /// <param name="HasError">States whether the member call returned with an error or not.</param>
    public static void GetMeasurementChannels_WithCtFrequency(uint CardID, out uint[] CTChannels, out string ErrorMessage, out int ErrorCode, out bool HasError)
    {
      ErrorMessage = "";
      ErrorCode = 0;
      HasError = false;
      // Starts empty, not null, so a failed call still yields an array the caller can iterate.
      CTChannels = new uint[0];

      try
      {
        s_Instance.GetMeasurementChannels_WithCtFrequency(CardID, out CTChannels);
        return;
      }
      catch (Exception x)
      {
        CommonInternal.ShowErrorMessage(s_Instance, MethodInfo.GetCurrentMethod(), x.Message, x.StackTrace, CardID);
        ErrorMessage = x.Message;
        ErrorCode = GetLastError();
        HasError = true;
      }
    }


    /// <summary>
    /// Returns the complete list of configured D/A hardware channels for a given device (Card) at LabView FrontEnd after AddOutputChannels is called.
    /// </summary>
    /// <param name="CardID">Card ID index from 0 to max. handled cards (..)</param>
    /// <param name="DAChannels">Returns the list of configured D/A hardware channels for a given device (Card) at LabView FrontEnd.</param>
    /// <param name="ErrorMessage">Returns the last error message</param>
    /// <param name="ErrorCode">Returns the last error code</param>
    /// <param name="HasError">States whether the member call returned with an error or not.</param>
    public static void GetOutputChannels(uint CardID, out uint[] DAChannels, out string ErrorMessage, out int ErrorCode, out bool HasError)
    {
      ErrorMessage = "";
      ErrorCode = 0;
      HasError = false;
      // Starts empty, not null, so a failed call still yields an array the caller can iterate.
      DAChannels = new uint[0];

      try
      {
        s_Instance.GetOutputChannels(CardID, out DAChannels);
        return;
      }
      catch (Exception x)
      {
        CommonInternal.ShowErrorMessage(s_Instance, MethodInfo.GetCurrentMethod(), x.Message, x.StackTrace, CardID);
        ErrorMessage = x.Message;
        ErrorCode = GetLastError();
        HasError = true;
      }
    }


    /// <summary>
    /// Error message handler.
    /// </summary>
    /// <param name="ErrorMessageIN">Error message to show.</param>
    /// <param name="ErrorCodeIN">Error code of the error.</param>
    /// <param name="HasErrorIN">States whether an error occurred.</param>
    /// <param name="CardID">Identifier for the card, error occurs with.</param>
    public static void ErrorHandler(string ErrorMessageIN, int ErrorCodeIN, bool HasErrorIN, int CardID)
    {
      // This only reports. It neither throws nor changes any state, and it does nothing when
      // HasErrorIN is false. An empty string stands in for the stack trace because no exception
      // exists here, and ErrorCodeIN is logged ahead of CardID.
      if (HasErrorIN)
        CommonInternal.ShowErrorMessage(s_Instance, MethodInfo.GetCurrentMethod(), ErrorMessageIN, "", ErrorCodeIN, CardID);

      return;
    }


    /// <summary>
    /// Returns the sample widths, sampling rateslist and maximum channels of a specified MAI card
    /// </summary>
    /// <param name="CardID">Card ID index from 0 to max. handled cards (..)</param>
    /// <param name="ADSampleWidth">Return value of type int </param>
    /// <param name="ADSampleRate">Return value of type int </param>
    /// <param name="ADChannels">Return value of type int </param>
    /// <param name="DASampleWidth">Return value of type int </param>
    /// <param name="DASampleRate">Return value of type int </param>
    /// <param name="DAChannels">Return value of type int </param>
    /// <param name="CTSampleWidth">Return value of type int </param>
    /// <param name="CTSampleRate">Return value of type int </param>
    /// <param name="CTChannels">Return value of type int </param>
    /// <param name="TTLSampleWidth">Return value of type int </param>
    /// <param name="TTLSampleRate">Return value of type int </param>
    /// <param name="TTLChannels">Return value of type int </param>
    /// <param name="ErrorMessage">Returns the last error message</param>
    /// <param name="ErrorCode">Returns the last error code</param>
    /// <param name="HasError">States whether the member call returned with an error or not.</param>
    public static void GetCardAttributeInfos(uint CardID, out int ADSampleWidth, out int ADSampleRate, out int ADChannels, out int DASampleWidth, out int DASampleRate, out int DAChannels, out int CTSampleWidth, out int CTSampleRate, out int CTChannels, out int TTLSampleWidth, out int TTLSampleRate, out int TTLChannels, out string ErrorMessage, out int ErrorCode, out bool HasError)
    {
      ErrorMessage = "";
      ErrorCode = 0;
      HasError = false;
      ADSampleWidth = 0;
      ADSampleRate = 0;
      ADChannels = 0;
      DASampleWidth = 0;
      DASampleRate = 0;
      DAChannels = 0;
      CTSampleWidth = 0;
      CTSampleRate = 0;
      CTChannels = 0;
      TTLSampleWidth = 0;
      TTLSampleRate = 0;
      TTLChannels = 0;

      try
      {
        // The twelve int outputs are passed by position. Swapping any two compiles without error
        // and mislabels the values, so the order must match the library signature exactly.
        s_Instance.GetCardAttributeInfos(CardID, out ADSampleWidth, out ADSampleRate, out ADChannels, out DASampleWidth, out DASampleRate, out DAChannels, out CTSampleWidth, out CTSampleRate, out CTChannels, out TTLSampleWidth, out TTLSampleRate, out TTLChannels);
        return;
      }
      catch (Exception x)
      {
        CommonInternal.ShowErrorMessage(s_Instance, MethodInfo.GetCurrentMethod(), x.Message, x.StackTrace, CardID);
        ErrorMessage = x.Message;
        ErrorCode = GetLastError();
        HasError = true;
      }
    }


    /// <summary>
    /// Returns the Card (Device) ID for a specified device by its serial number.
    /// </summary>
    /// <param name="SerialNumber">Serial number of the device (see: card label)</param>
    /// <param name="CardID">Returns the card's (device's) ID.</param>
    /// <param name="ErrorMessage">Returns the last error message</param>
    /// <param name="ErrorCode">Returns the last error code</param>
    /// <param name="HasError">States whether the member call returned with an error or not.</param>
    public static void GetCardIDBySerial(string SerialNumber, out int CardID, out string ErrorMessage, out int ErrorCode, out bool HasError)
    {
      ErrorMessage = "";
      ErrorCode = 0;
      HasError = false;
      // CardID is int here, unlike the uint inputs of the other wrappers, so -1 can be the value
      // left on failure. Convert it to uint for the other wrappers only after HasError is false.
      CardID = -1;

      try
      {
        s_Instance.GetCardIDBySerial(SerialNumber, out CardID);
        return;
      }
      catch (Exception x)
      {
        CommonInternal.ShowErrorMessage(s_Instance, MethodInfo.GetCurrentMethod(), x.Message, x.StackTrace, SerialNumber);
        ErrorMessage = x.Message;
        ErrorCode = GetLastError();
        HasError = true;
      }
    }


    /// <summary>
    /// Returns all common card version informations.
    /// </summary>
    /// <param name="CardID">Card ID index from 0 to max. handled cards (..)</param>
    /// <param name="MeasurementProcessorVersion">Return value of type int </param>
    /// <param name="Controller">Return value of type int </param>
    /// <param name="SerialNumber">Returns the device serial number.</param>
    /// <param name="CardName">Return value of type string </param>
    /// <param name="CustomerName">Return value of type string </param>
    /// <param name="Customer_DateOfPurchase">Return value of type string </param>
    /// <param name="CustomerNumber">Return value of type string </param>
    /// <param name="CardProducer">Return value of type string </param>
    /// <param name="CardSeller">Return value of type string </param>
    /// <param name="ManufactureName">Return value of type string </param>
    /// <param name="MAILibVersion">Return value of type string </param>
    /// <param name="WDMDriverVersion">Return value of type string </param>
    /// <param name="MAIv2NETVersionInfo">Return value of type string </param>
    /// <param name="ErrorMessage">Returns the last error message</param>
    /// <param name="ErrorCode">Returns the last error code</param>
    /// <param name="HasError">States whether the member call returned with an error or not.</param>
    public static void GetCardVersionInfos(uint CardID, out int MeasurementProcessorVersion, out int Controller, out string SerialNumber, out string CardName, out string CustomerName, out string Customer_DateOfPurchase, out string CustomerNumber, out string CardProducer, out string CardSeller, out string ManufactureName, out string MAILibVersion, out string WDMDriverVersion, out string MAIv2NETVersionInfo, out string ErrorMessage, out int ErrorCode, out bool HasError)
    {
      ErrorMessage = "";
      ErrorCode = 0;
      HasError = false;
      MeasurementProcessorVersion = 0;
      Controller = 0;
      SerialNumber = "";
      CardName = "";
      CustomerName = "";
      Customer_DateOfPurchase = "";
      CustomerNumber = "";
      CardProducer = "";
      CardSeller = "";
      ManufactureName = "";
      MAILibVersion = "";
      WDMDriverVersion = "";
      MAIv2NETVersionInfo = "";

      try
      {
        // The same rule applies to the eleven string outputs. They share one type, so only their
        // position ties each value to its name.
        s_Instance.GetCardVersionInfos(CardID, out MeasurementProcessorVersion, out Controller, out SerialNumber, out CardName, out CustomerName, out Customer_DateOfPurchase, out CustomerNumber, out CardProducer, out CardSeller, out ManufactureName, out MAILibVersion, out WDMDriverVersion, out MAIv2NETVersionInfo);
        return;
      }
      catch (Exception x)
      {
        CommonInternal.ShowErrorMessage(s_Instance, MethodInfo.GetCurrentMethod(), x.Message, x.StackTrace, CardID);
        ErrorMessage = x.Message;
        ErrorCode = GetLastError();
        HasError = true;
      }
    }


    /// <summary>
    /// Returns the Card ID of the first device, the library MAILib has initialized. MAILib automatically initializes the first device it finds on system.
    /// </summary>
    /// <param name="CardID">Returns the ID of the first device (on system) the library MAILib has initialized.</param>
    /// <param name="ErrorMessage">Returns the last error message</param>
    /// <param name="ErrorCode">Returns the last error code</param>
    /// <param name="HasError">States whether the member call returned with an error or not.</param>
    public static void GetFirstDevice(out int CardID, out string ErrorMessage, out int ErrorCode, out bool HasError)
    {
      ErrorMessage = "";
      ErrorCode = 0;
      HasError = false;
      // -1 is the value the caller sees if the library throws before assigning CardID. Because the
      // type is int, it must be converted before passing it as a uint card ID.
      CardID = -1;

      try
      {
        s_Instance.GetFirstDevice(out CardID);
        return;
      }
      catch (Exception x)
      {
        // No inputs exist to log, so only the method and the exception details are reported.
        CommonInternal.ShowErrorMessage(s_Instance, MethodInfo.GetCurrentMethod(), x.Message, x.StackTrace);
        ErrorMessage = x.Message;
        ErrorCode = GetLastError();
        HasError = true;
      }
    }


    /// <summary>
    /// Read hardware and software extension, possibilities and restrictions in the device.
    /// </summary>
    /// <param name="CardID">Card ID index from 0 to max. handled cards (..)</param>
    /// <param name="HardwareExtension">Hardware extensions modules.</param>
    /// <param name="SoftwareExtension">Software extensions modules for given hardware extensions.</param>
    /// <param name="ErrorMessage">Returns the last error message</param>
    /// <param name="ErrorCode">Returns the last error code</param>
    /// <param name="HasError">States whether the member call returned with an error or not.</param>
    public static void GetHW_SW_Extensions(uint CardID, out uint HardwareExtension, out uint SoftwareExtension, out string ErrorMessage, out int ErrorCode, out bool HasError)
    {
      ErrorMessage = "";
      ErrorCode = 0;
      HasError = false;
      // Both masks stay 0 if the library throws before assigning them.
      HardwareExtension = 0;
      SoftwareExtension = 0;

      try
      {
        s_Instance.GetHW_SW_Extensions(CardID, out HardwareExtension, out SoftwareExtension);
        return;
      }
      catch (Exception x)
      {
        CommonInternal.ShowErrorMessage(s_Instance, MethodInfo.GetCurrentMethod(), x.Message, x.StackTrace, CardID);
        ErrorMessage = x.Message;
        ErrorCode = GetLastError();
        HasError = true;
      }
    }


    /// <summary>
    /// Returns the serial numbers of all installed and operational MAI devices and its zero object status.
    /// </summary>
    /// <param name="SerialNumbersOfInstalledDevices">Serial numbers of installed and operational MAI devices and its zero object status.</param>
    /// <param name="ErrorMessage">Returns the last error message</param>
    /// <param name="ErrorCode">Returns the last error code</param>
    /// <param name="HasError">States whether the member call returned with an error or not.</param>
    public static void GetInstalledDevicesSerialNumbers(out string[] SerialNumbersOfInstalledDevices, out string ErrorMessage, out int ErrorCode, out bool HasError)
    {
      ErrorMessage = "";
      ErrorCode = 0;
      HasError = false;
      // Unlike the channel-list getters, this output starts as null. After a failure the caller
      // can receive null rather than an empty array.
      SerialNumbersOfInstalledDevices = null;

      try
      {
        s_Instance.GetInstalledDevicesSerialNumbers(out SerialNumbersOfInstalledDevices);
        return;
      }
      catch (Exception x)
      {
        CommonInternal.ShowErrorMessage(s_Instance, MethodInfo.GetCurrentMethod(), x.Message, x.StackTrace);
        ErrorMessage = x.Message;
        ErrorCode = GetLastError();
        HasError = true;
      }
    }


    /// <summary>
    /// Returns the usb connection mode of the card.
    /// </summary>
    /// <param name="CardID">Card ID index from 0 to max. handled cards (..)</param>
    /// <param name="IsUSBHighSpeed">Returns USB High Speed connection state (true) or USB Full Speed connection state (false).</param>
    /// <param name="ErrorMessage">Returns the last error message</param>
    /// <param name="ErrorCode">Returns the last error code</param>
    /// <param name="HasError">States whether the member call returned with an error or not.</param>
    public static void IsUSBHighSpeed(uint CardID, out bool IsUSBHighSpeed, out string ErrorMessage, out int ErrorCode, out bool HasError)
    {
      ErrorMessage = "";
      ErrorCode = 0;
      HasError = false;
      IsUSBHighSpeed = false;

      try
      {
        // A failed call leaves the output false, which reads as a Full Speed connection. Check
        // HasError first.
        s_Instance.IsUSBHighSpeed(CardID, out IsUSBHighSpeed);
        return;
      }
      catch (Exception x)
      {
        CommonInternal.ShowErrorMessage(s_Instance, MethodInfo.GetCurrentMethod(), x.Message, x.StackTrace, CardID);
        ErrorMessage = x.Message;
        ErrorCode = GetLastError();
        HasError = true;
      }
    }


    /// <summary>
    /// Enables or disables the high pass filter on a specific audio channel.
    /// </summary>
    /// <param name="CardID">Card ID index from 0 to max. handled cards (..)</param>
    /// <param name="AudioChannelIndex">Index of the audio channel (=controller) to toggle the high pass filter. Possible input values are: 0, 1, .. 5</param>
    /// <param name="HPFilterIsOn">The desired high pass filter state.</param>
    /// <param name="ErrorMessage">Returns the last error message</param>
    /// <param name="ErrorCode">Returns the last error code</param>
    /// <param name="HasError">States whether the member call returned with an error or not.</param>
    public static void Audio_ADToggleHPFilter(uint CardID, uint AudioChannelIndex, bool HPFilterIsOn, out string ErrorMessage, out int ErrorCode, out bool HasError)
    {
      ErrorMessage = "";
      ErrorCode = 0;
      HasError = false;

      try
      {
        s_Instance.Audio_ADToggleHPFilter(CardID, AudioChannelIndex, HPFilterIsOn);
        return;
      }
      catch (Exception x)
      {
        // Only CardID is reported. The channel index and the requested filter state are not part
        // of the report.
        CommonInternal.ShowErrorMessage(s_Instance, MethodInfo.GetCurrentMethod(), x.Message, x.StackTrace, CardID);
        ErrorMessage = x.Message;
        ErrorCode = GetLastError();
        HasError = true;
      }
    }


    /// <summary>
    /// Enables one of the available high pass filters on all audio channels.
    /// Possible response types are:
    /// 0  ±3%
    /// 1  ±1%
    /// 2  -3.01dB
    /// 3  -0.03dB
    /// 4  200Hz Brick Wall 3% cutoff
    /// 5  ±0.5%
    /// 6  600Hz Brick Wall 3% cutoff
    /// </summary>
    /// <param name="CardID">Card ID index from 0 to max. handled cards (..)</param>
    /// <param name="AudioControllerIndex">Index of the audio controller. Possible range from 0 to 5 (six channel audio card) or 0 to 1 (two channel audio card (TUBE) </param>
    /// <param name="FilterResponseType">Index of the high pass filter response type to be selected. See list description above.</param>
    /// <param name="ErrorMessage">Returns the last error message</param>
    /// <param name="ErrorCode">Returns the last error code</param>
    /// <param name="HasError">States whether the member call returned with an error or not.</param>
    public static void Audio_ADToggleHPFilterResponse(uint CardID, uint AudioControllerIndex, uint FilterResponseType, out string ErrorMessage, out int ErrorCode, out bool HasError)
    {
      ErrorMessage = "";
      ErrorCode = 0;
      HasError = false;

      try
      {
        // FilterResponseType is not checked here against the 0 to 6 list in the summary, and
        // AudioControllerIndex is not checked against the card's controller count.
        s_Instance.Audio_ADToggleHPFilterResponse(CardID, AudioControllerIndex, FilterResponseType);
        return;
      }
      catch (Exception x)
      {
        // Only CardID is reported. The controller index and the response type are not logged.
        CommonInternal.ShowErrorMessage(s_Instance, MethodInfo.GetCurrentMethod(), x.Message, x.StackTrace, CardID);
        ErrorMessage = x.Message;
        ErrorCode = GetLastError();
        HasError = true;
      }
    }


    /// <summary>
    /// Switches the audio DA loopback mode on or off.
    /// </summary>
    /// <param name="CardID">Card ID index from 0 to max. handled cards (..)</param>
    /// <param name="LoopbackModeIsOn">Sets the Audio DA Loopback mode to on (true) or off (false).</param>
    /// <param name="ErrorMessage">Returns the last error message</param>
    /// <param name="ErrorCode">Returns the last error code</param>
    /// <param name="HasError">States whether the member call returned with an error or not.</param>
    public static void Audio_DAToggleLoopbackMode(uint CardID, bool LoopbackModeIsOn, out string ErrorMessage, out int ErrorCode, out bool HasError)
    {
      ErrorMessage = "";
      ErrorCode = 0;
      HasError = false;

      try
      {
        s_Instance.Audio_DAToggleLoopbackMode(CardID, LoopbackModeIsOn);
        return;
      }
      catch (Exception x)
      {
        CommonInternal.ShowErrorMessage(s_Instance, MethodInfo.GetCurrentMethod(), x.Message, x.StackTrace, CardID);
        ErrorMessage = x.Message;
        ErrorCode = GetLastError();
        HasError = true;
      }
    }


    /// <summary>
    /// Sets the mode of operation for stereo or monaural. In the monaural mode the analog output channel 1 on an audio card or the tube card will be disabled.
    /// The digital value of analog output channel 0 will be output on both channels.
    /// Stereo mode is set if monaural mode is false (default).
    /// </summary>
    /// <param name="CardID">Card ID index from 0 to max. handled cards (..)</param>
    /// <param name="MonauralModeIsOn">True enables the monaural mode, false enables the stereo mode.</param>
    /// <param name="ErrorMessage">Returns the last error message</param>
    /// <param name="ErrorCode">Returns the last error code</param>
    /// <param name="HasError">States whether the member call returned with an error or not.</param>
    public static void Audio_DAToggleMonauralMode(uint CardID, bool MonauralModeIsOn, out string ErrorMessage, out int ErrorCode, out bool HasError)
    {
      ErrorMessage = "";
      ErrorCode = 0;
      HasError = false;

      try
      {
        s_Instance.Audio_DAToggleMonauralMode(CardID, MonauralModeIsOn);
        return;
      }
      catch (Exception x)
      {
        CommonInternal.ShowErrorMessage(s_Instance, MethodInfo.GetCurrentMethod(), x.Message, x.StackTrace, CardID);
        ErrorMessage = x.Message;
        ErrorCode = GetLastError();
        HasError = true;
      }
    }


    /// <summary>
    /// Writes multiple values to multiple DA channels.
    /// </summary>
    /// <param name="CardID">Card ID index from 0 to max. handled cards (..)</param>
    /// <param name="Data">The sequence of values to be written to each of the DA channels configured. Each sequence must be of the length MinimumNumberOfValuesPerChannel.</param>
    /// <param name="MinimumNumberOfValuesPerChannel">The number of values per channel to be written. The sequence parameter must hold MINIMUM this amount of values for each adjusted DA channel.</param>
    /// <param name="Timeout">Timeout value in milliseconds. The timout corresponds to the hole output process. Use -1 to specify no trimeout.</param>
    /// <param name="ValuesWritten">Returns the number of values written.</param>
    /// <param name="ErrorMessage">Returns the last error message</param>
    /// <param name="ErrorCode">Returns the last error code</param>
    /// <param name="HasError">States whether the member call returned with an error or not.</param>
    public static void PutMultipleDAChannels(uint CardID, double[,] Data, uint MinimumNumberOfValuesPerChannel, double Timeout, out uint ValuesWritten, out string ErrorMessage, out int ErrorCode, out bool HasError)
    {
      ErrorMessage = "";
      ErrorCode = 0;
      HasError = false;
      // ValuesWritten stays 0 if the library throws before assigning it. A partial write is
      // visible only if the library set the value before failing.
      ValuesWritten = 0;

      try
      {
        // Timeout is forwarded as given, so the meaning of -1 as no timeout is applied by the
        // library, not here. MinimumNumberOfValuesPerChannel is not compared with the dimensions
        // of Data in this wrapper.
        s_Instance.PutMultipleDAChannels(CardID, Data, MinimumNumberOfValuesPerChannel, Timeout, out ValuesWritten);
        return;
      }
      catch (Exception x)
      {
        // The full Data array, the per-channel count and the timeout all go into the report with
        // CardID.
        CommonInternal.ShowErrorMessage(s_Instance, MethodInfo.GetCurrentMethod(), x.Message, x.StackTrace, CardID, Data, MinimumNumberOfValuesPerChannel, Timeout);
        ErrorMessage = x.Message;
        ErrorCode = GetLastError();
        HasError = true;
      }
    }


    /// <summary>
    /// Returns the card's last internal error code. If the error code cannot be read from the card, the error code -666 is returned.
    /// This error code has to be handled in calling environment (e.g. LabView) in order to return the specific card's error code.
    /// </summary>
    internal static int GetLastError()
    {
      // This must not throw, because it runs inside every wrapper's catch block. An exception here
      // would escape the wrapper instead of being reported through its error outputs. The bare
      // catch also covers a null s_Instance.
      try
      {
        return s_Instance.GetLastError();
      }
      catch { }
      // -666 is the fallback when the card's own code cannot be read. It is distinct from 0, which
      // every wrapper uses as its no-error default for ErrorCode.
      return (-666);
    }
  }
}
