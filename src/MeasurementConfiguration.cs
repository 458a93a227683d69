/*
 * Exposes operations on device and MAI properties and settings as static calls, each forwarding to
 * the one shared GalmeVia.IMeasurementConfiguration held in s_Instance. Apart from a null check in
 * GetHumanReadableDeviceSettingsDescription, every public method has the same shape. It first sets
 * its out parameters to defaults (empty string, zero, false, null), then makes one call on
 * s_Instance inside a try. Any exception becomes the ErrorMessage, ErrorCode and HasError out
 * values instead of escaping. Before setting them, it passes the current method, the exception
 * text and stack trace, and its inputs, if any, to CommonInternal.ShowErrorMessage.
 */
using System;

namespace ValdaTia
{
	public class MeasurementConfiguration
	{
		/// <summary>
		/// Shared implementation that every method forwards to; while it is null, each forwarded
		/// call throws NullReferenceException, which the method's catch reports like any other
		/// failure.
		/// </summary>
		internal static GalmeVia.IMeasurementConfiguration s_Instance;

		/// <summary>
		/// Runs once before the class is first used; the null check skips
		/// CommonInternal.LoadAssemblies() when s_Instance already holds an instance.
		/// </summary>
		static MeasurementConfiguration()
		{
			if (s_Instance != null)
				return;

			CommonInternal.LoadAssemblies();
		}

		/// <summary>
		/// The defaults are set before the try because C# treats an out argument as unassigned
		/// inside the catch once the forwarded call has thrown, so the method could not compile
		/// without them. Out arguments alias the caller's variables, so after a failure Properties
		/// is null unless the forwarded call wrote to it before throwing.
		/// </summary>
		public static void GetDeviceProperties(uint CardID, out object Properties, out string ErrorMessage, out int ErrorCode, out bool HasError)
		{
			ErrorMessage = "";
			ErrorCode = 0;
			HasError = false;
			Properties = null;

			try
			{
				s_Instance.GetDeviceProperties(CardID, out Properties);
			}
			catch (Exception ex)
			{
				// Reporting comes first, then the out values: ErrorMessage copies ex.Message and
				// ErrorCode takes what Card.GetLastError() returns at that moment. A failed call
				// therefore yields HasError true, the exception text and that code, while a
				// successful call leaves the empty string, 0 and false.
				CommonInternal.ShowErrorMessage(s_Instance, System.Reflection.MethodInfo.GetCurrentMethod(), ex.Message, ex.StackTrace, CardID);
				ErrorMessage = ex.Message;
				ErrorCode = Card.GetLastError();
				HasError = true;
			}
		}

		/// <summary>
		/// On failure PropertiesAsText keeps the empty string set here, unless the forwarded call
		/// had already written it; the properties object is what ShowErrorMessage receives.
		/// </summary>
		public static void SerializeDeviceProperties(object Properties, out string PropertiesAsText, out string ErrorMessage, out int ErrorCode, out bool HasError)
		{
			ErrorMessage = "";
			ErrorCode = 0;
			HasError = false;
			PropertiesAsText = "";

			try
			{
				s_Instance.SerializeDeviceProperties(Properties, out PropertiesAsText);
			}
			catch (Exception ex)
			{
				CommonInternal.ShowErrorMessage(s_Instance, System.Reflection.MethodInfo.GetCurrentMethod(), ex.Message, ex.StackTrace, Properties);
				ErrorMessage = ex.Message;
				ErrorCode = Card.GetLastError();
				HasError = true;
			}
		}

		/// <summary>
		/// Settings counterpart of SerializeDeviceProperties; the input settings object is what
		/// gets reported when the conversion throws.
		/// </summary>
		public static void SerializeDeviceSettings(object Settings, out string SettingsAsText, out string ErrorMessage, out int ErrorCode, out bool HasError)
		{
			ErrorMessage = "";
			ErrorCode = 0;
			HasError = false;
			SettingsAsText = "";

			try
			{
				s_Instance.SerializeDeviceSettings(Settings, out SettingsAsText);
			}
			catch (Exception ex)
			{
				CommonInternal.ShowErrorMessage(s_Instance, System.Reflection.MethodInfo.GetCurrentMethod(), ex.Message, ex.StackTrace, Settings);
				ErrorMessage = ex.Message;
				ErrorCode = Card.GetLastError();
				HasError = true;
			}
		}


		public static void GetHumanReadableDeviceSettingsDescription(object Settings, out string SettingsDescription, out string ErrorMessage, out int ErrorCode, out bool HasError)
		{
			ErrorMessage = "";
			ErrorCode = 0;
			HasError = false;
			SettingsDescription = "";

			// A null Settings means nothing to describe: the defaults above become the result,
			// HasError stays false and s_Instance is never called.
			if (Settings == null)
				return;

			try
			{
				s_Instance.GetHumanReadableDeviceSettingsDescription(Settings, out SettingsDescription);
			}
			catch (Exception ex)
			{
				CommonInternal.ShowErrorMessage(s_Instance, System.Reflection.MethodInfo.GetCurrentMethod(), ex.Message, ex.StackTrace, Settings);
				ErrorMessage = ex.Message;
				ErrorCode = Card.GetLastError();
				HasError = true;
			}
		}


		/// <summary>
		/// Same text conversion as the device variants but for MAI properties; with no CardID
		/// involved, the input object is the only value reported on failure.
		/// </summary>
		public static void SerializeMAIProperties(object Properties, out string PropertiesAsText, out string ErrorMessage, out int ErrorCode, out bool HasError)
		{
			ErrorMessage = "";
			ErrorCode = 0;
			HasError = false;
			PropertiesAsText = "";

			try
			{
				s_Instance.SerializeMAIProperties(Properties, out PropertiesAsText);
			}
			catch (Exception ex)
			{
				CommonInternal.ShowErrorMessage(s_Instance, System.Reflection.MethodInfo.GetCurrentMethod(), ex.Message, ex.StackTrace, Properties);
				ErrorMessage = ex.Message;
				ErrorCode = Card.GetLastError();
				HasError = true;
			}
		}


		public static void SerializeMAISettings(object Settings, out string SettingsAsText, out string ErrorMessage, out int ErrorCode, out bool HasError)
		{
			ErrorMessage = "";
			ErrorCode = 0;
			HasError = false;
			SettingsAsText = "";

			try
			{
				s_Instance.SerializeMAISettings(Settings, out SettingsAsText);
			}
			catch (Exception ex)
			{
				CommonInternal.ShowErrorMessage(s_Instance, System.Reflection.MethodInfo.GetCurrentMethod(), ex.Message, ex.StackTrace, Settings);
				ErrorMessage = ex.Message;
				ErrorCode = Card.GetLastError();
				HasError = true;
			}
		}


		/// <summary>
		/// Reverse direction of SerializeDeviceProperties; the text itself, not a parsed object, is
		/// what ShowErrorMessage receives when parsing throws.
		/// </summary>
		public static void DeSerializeDeviceProperties(string PropertiesAsText, out object Properties, out string ErrorMessage, out int ErrorCode, out bool HasError)
		{
			ErrorMessage = "";
			ErrorCode = 0;
			HasError = false;
			Properties = null;

			try
			{
				s_Instance.DeSerializeDeviceProperties(PropertiesAsText, out Properties);
			}
			catch (Exception ex)
			{
				CommonInternal.ShowErrorMessage(s_Instance, System.Reflection.MethodInfo.GetCurrentMethod(), ex.Message, ex.StackTrace, PropertiesAsText);
				ErrorMessage = ex.Message;
				ErrorCode = Card.GetLastError();
				HasError = true;
			}
		}

		/// <summary>
		/// Settings counterpart of DeSerializeDeviceProperties, with Settings null on failure
		/// unless already written by the forwarded call.
		/// </summary>
		public static void DeSerializeDeviceSettings(string SettingsAsText, out object Settings, out string ErrorMessage, out int ErrorCode, out bool HasError)
		{
			ErrorMessage = "";
			ErrorCode = 0;
			HasError = false;
			Settings = null;

			try
			{
				s_Instance.DeSerializeDeviceSettings(SettingsAsText, out Settings);
			}
			catch (Exception ex)
			{
				CommonInternal.ShowErrorMessage(s_Instance, System.Reflection.MethodInfo.GetCurrentMethod(), ex.Message, ex.StackTrace, SettingsAsText);
				ErrorMessage = ex.Message;
				ErrorCode = Card.GetLastError();
				HasError = true;
			}
		}


		public static void DeSerializeMAIProperties(string PropertiesAsText, out object Properties, out string ErrorMessage, out int ErrorCode, out bool HasError)
		{
			ErrorMessage = "";
			ErrorCode = 0;
			HasError = false;
			Properties = null;

			try
			{
				s_Instance.DeSerializeMAIProperties(PropertiesAsText, out Properties);
			}
			catch (Exception ex)
			{
				CommonInternal.ShowErrorMessage(s_Instance, System.Reflection.MethodInfo.GetCurrentMethod(), ex.Message, ex.StackTrace, PropertiesAsText);
				ErrorMessage = ex.Message;
				ErrorCode = Card.GetLastError();
				HasError = true;
			}
		}

		public static void DeSerializeMAISettings(string SettingsAsText, out object Settings, out string ErrorMessage, out int ErrorCode, out bool HasError)
		{
			ErrorMessage = "";
			ErrorCode = 0;
			HasError = false;
			Settings = null;

			try
			{
				s_Instance.DeSerializeMAISettings(SettingsAsText, out Settings);
			}
			catch (Exception ex)
			{
				CommonInternal.ShowErrorMessage(s_Instance, System.Reflection.MethodInfo.GetCurrentMethod(), ex.Message, ex.StackTrace, SettingsAsText);
				ErrorMessage = ex.Message;
				ErrorCode = Card.GetLastError();
				HasError = true;
			}
		}

		/// <summary>
		/// Takes no input, so on failure ShowErrorMessage gets only the method, message and stack
		/// trace.
		/// </summary>
		public static void GetMAIProperties(out object Properties, out string ErrorMessage, out int ErrorCode, out bool HasError)
		{
			ErrorMessage = "";
			ErrorCode = 0;
			HasError = false;
			Properties = null;

			try
			{
				s_Instance.GetMAIProperties(out Properties);
			}
			catch (Exception ex)
			{
				CommonInternal.ShowErrorMessage(s_Instance, System.Reflection.MethodInfo.GetCurrentMethod(), ex.Message, ex.StackTrace);
				ErrorMessage = ex.Message;
				ErrorCode = Card.GetLastError();
				HasError = true;
			}
		}

		/// <summary>
		/// Has no result beyond the error triple; both CardID and Settings are reported on failure.
		/// </summary>
		public static void ApplyDeviceSettings(uint CardID, object Settings, out string ErrorMessage, out int ErrorCode, out bool HasError)
		{
			ErrorMessage = "";
			ErrorCode = 0;
			HasError = false;

			try
			{
				s_Instance.ApplyDeviceSettings(CardID, Settings);
			}
			catch (Exception ex)
			{
				CommonInternal.ShowErrorMessage(s_Instance, System.Reflection.MethodInfo.GetCurrentMethod(), ex.Message, ex.StackTrace, CardID, Settings);
				ErrorMessage = ex.Message;
				ErrorCode = Card.GetLastError();
				HasError = true;
			}
		}

		/// <summary>
		/// Forwards to the instance's CreateMAISettingsDevice and hands back its result in
		/// SettingsDevice.
		/// </summary>
		public static void CreateDeviceSettings(object PropertiesDevice, out object SettingsDevice, out string ErrorMessage, out int ErrorCode, out bool HasError)
		{
			ErrorMessage = "";
			ErrorCode = 0;
			HasError = false;
			SettingsDevice = null;

			try
			{
				s_Instance.CreateMAISettingsDevice(PropertiesDevice, out SettingsDevice);
			}
			catch (Exception ex)
			{
				CommonInternal.ShowErrorMessage(s_Instance, System.Reflection.MethodInfo.GetCurrentMethod(), ex.Message, ex.StackTrace, PropertiesDevice);
				ErrorMessage = ex.Message;
				ErrorCode = Card.GetLastError();
				HasError = true;
			}
		}

		/// <summary>
		/// CardIDs starts as null, which is what the caller sees if the forwarded call throws
		/// before assigning the array.
		/// </summary>
		public static void ApplySettings(object Settings, out uint[] CardIDs, out string ErrorMessage, out int ErrorCode, out bool HasError)
		{
			ErrorMessage = "";
			ErrorCode = 0;
			HasError = false;
			CardIDs = null;

			try
			{
				s_Instance.ApplySettings(Settings, out CardIDs);
			}
			catch (Exception ex)
			{
				CommonInternal.ShowErrorMessage(s_Instance, System.Reflection.MethodInfo.GetCurrentMethod(), ex.Message, ex.StackTrace, Settings);
				ErrorMessage = ex.Message;
				ErrorCode = Card.GetLastError();
				HasError = true;
			}
		}

		/// <summary>
		/// Takes one object and returns in CardIDs the array that the instance's GetIncludedCardIDs
		/// gives for it, with the same null default as ApplySettings.
		/// </summary>
		public static void GetIncludedCardIDs(object SettingsOrProperties, out uint[] CardIDs, out string ErrorMessage, out int ErrorCode, out bool HasError)
		{
			ErrorMessage = "";
			ErrorCode = 0;
			HasError = false;
			CardIDs = null;

			try
			{
				s_Instance.GetIncludedCardIDs(SettingsOrProperties, out CardIDs);
			}
			catch (Exception ex)
			{
				CommonInternal.ShowErrorMessage(s_Instance, System.Reflection.MethodInfo.GetCurrentMethod(), ex.Message, ex.StackTrace, SettingsOrProperties);
				ErrorMessage = ex.Message;
				ErrorCode = Card.GetLastError();
				HasError = true;
			}
		}


		/// <summary>
		/// Only the file name is reported on failure; the exception text from the load reaches the
		/// caller in ErrorMessage.
		/// </summary>
		public static void LoadDeviceSettingsFromDisk(string Filename, out object Settings, out string ErrorMessage, out int ErrorCode, out bool HasError)
		{
			ErrorMessage = "";
			ErrorCode = 0;
			HasError = false;
			Settings = null;

			try
			{
				s_Instance.LoadDeviceSettingsFromDisk(Filename, out Settings);
			}
			catch (Exception ex)
			{
				CommonInternal.ShowErrorMessage(s_Instance, System.Reflection.MethodInfo.GetCurrentMethod(), ex.Message, ex.StackTrace, Filename);
				ErrorMessage = ex.Message;
				ErrorCode = Card.GetLastError();
				HasError = true;
			}
		}



		public static void LoadMAISettingsFromDisk(string Filename, out object Settings, out string ErrorMessage, out int ErrorCode, out bool HasError)
		{
			ErrorMessage = "";
			ErrorCode = 0;
			HasError = false;
			Settings = null;

			try
			{
				s_Instance.LoadMAISettingsFromDisk(Filename, out Settings);
			}
			catch (Exception ex)
			{
				CommonInternal.ShowErrorMessage(s_Instance, System.Reflection.MethodInfo.GetCurrentMethod(), ex.Message, ex.StackTrace, Filename);
				ErrorMessage = ex.Message;
				ErrorCode = Card.GetLastError();
				HasError = true;
			}
		}

		public static void LoadDevicePropertiesFromDisk(string Filename, out object Properties, out string ErrorMessage, out int ErrorCode, out bool HasError)
		{
			ErrorMessage = "";
			ErrorCode = 0;
			HasError = false;
			Properties = null;

			try
			{
				s_Instance.LoadDevicePropertiesFromDisk(Filename, out Properties);
			}
			catch (Exception ex)
			{
				CommonInternal.ShowErrorMessage(s_Instance, System.Reflection.MethodInfo.GetCurrentMethod(), ex.Message, ex.StackTrace, Filename);
				ErrorMessage = ex.Message;
				ErrorCode = Card.GetLastError();
				HasError = true;
			}
		}

		public static void LoadMAIPropertiesFromDisk(string Filename, out object Properties, out string ErrorMessage, out int ErrorCode, out bool HasError)
		{
			ErrorMessage = "";
			ErrorCode = 0;
			HasError = false;
			Properties = null;

			try
			{
				s_Instance.LoadMAIPropertiesFromDisk(Filename, out Properties);
			}
			catch (Exception ex)
			{
				CommonInternal.ShowErrorMessage(s_Instance, System.Reflection.MethodInfo.GetCurrentMethod(), ex.Message, ex.StackTrace, Filename);
				ErrorMessage = ex.Message;
				ErrorCode = Card.GetLastError();
				HasError = true;
			}
		}

		/// <summary>
		/// Writes Settings under Filename; both values go to ShowErrorMessage on failure, and
		/// nothing else is returned.
		/// </summary>
		public static void SaveDeviceSettingsToDisk(string Filename, object Settings, out string ErrorMessage, out int ErrorCode, out bool HasError)
		{
			ErrorMessage = "";
			ErrorCode = 0;
			HasError = false;

			try
			{
				s_Instance.SaveDeviceSettingsToDisk(Filename, Settings);
			}
			catch (Exception ex)
			{
				CommonInternal.ShowErrorMessage(s_Instance, System.Reflection.MethodInfo.GetCurrentMethod(), ex.Message, ex.StackTrace, Filename, Settings);
				ErrorMessage = ex.Message;
				ErrorCode = Card.GetLastError();
				HasError = true;
			}
		}

		public static void SaveMAISettingsToDisk(string Filename, object Settings, out string ErrorMessage, out int ErrorCode, out bool HasError)
		{
			ErrorMessage = "";
			ErrorCode = 0;
			HasError = false;

			try
			{
				s_Instance.SaveMAISettingsToDisk(Filename, Settings);
			}
			catch (Exception ex)
			{
				CommonInternal.ShowErrorMessage(s_Instance, System.Reflection.MethodInfo.GetCurrentMethod(), ex.Message, ex.StackTrace, Filename, Settings);
				ErrorMessage = ex.Message;
				ErrorCode = Card.GetLastError();
				HasError = true;
			}
		}

		public static void SaveDevicePropertiesToDisk(string Filename, object Properties, out string ErrorMessage, out int ErrorCode, out bool HasError)
		{
			ErrorMessage = "";
			ErrorCode = 0;
			HasError = false;

			try
			{
				s_Instance.SaveDevicePropertiesToDisk(Filename, Properties);
			}
			catch (Exception ex)
			{
				CommonInternal.ShowErrorMessage(s_Instance, System.Reflection.MethodInfo.GetCurrentMethod(), ex.Message, ex.StackTrace, Filename, Properties);
				ErrorMessage = ex.Message;
				ErrorCode = Card.GetLastError();
				HasError = true;
			}
		}

		public static void SaveMAIPropertiesToDisk(string Filename, object Properties, out string ErrorMessage, out int ErrorCode, out bool HasError)
		{
			ErrorMessage = "";
			ErrorCode = 0;
			HasError = false;

			try
			{
				s_Instance.SaveMAIPropertiesToDisk(Filename, Properties);
			}
			catch (Exception ex)
			{
				CommonInternal.ShowErrorMessage(s_Instance, System.Reflection.MethodInfo.GetCurrentMethod(), ex.Message, ex.StackTrace, Filename, Properties);
				ErrorMessage = ex.Message;
				ErrorCode = Card.GetLastError();
				HasError = true;
			}
		}

		/// <summary>
		/// UserCancelled is preset to true and SettingsWritten to null. If the forwarded call
		/// throws before assigning them, the caller sees a cancel with nothing written, and only
		/// HasError true tells that case apart from a real cancel. FormTitle and FileMenuVisible
		/// are passed through unchanged and are also reported on failure.
		/// </summary>
		public static void EditOrCreateDeviceSettings(object Properties, object SettingsToEdit, string FormTitle, bool FileMenuVisible, out bool UserCancelled, out object SettingsWritten, out string ErrorMessage, out int ErrorCode, out bool HasError)
		{
			ErrorMessage = "";
			ErrorCode = 0;
			HasError = false;
			SettingsWritten = null;
			UserCancelled = true;

			try
			{
				s_Instance.EditOrCreateDeviceSettings(Properties, SettingsToEdit, FormTitle, FileMenuVisible, out UserCancelled, out SettingsWritten);
			}
			catch (Exception ex)
			{
				CommonInternal.ShowErrorMessage(s_Instance, System.Reflection.MethodInfo.GetCurrentMethod(), ex.Message, ex.StackTrace, Properties, SettingsToEdit, FormTitle, FileMenuVisible);
				ErrorMessage = ex.Message;
				ErrorCode = Card.GetLastError();
				HasError = true;
			}
		}

		/// <summary>
		/// MAI variant of EditOrCreateDeviceSettings without FileMenuVisible, with the same true
		/// and null presets for UserCancelled and SettingsWritten.
		/// </summary>
		public static void EditOrCreateMAISettings(object Properties, object SettingsToEdit, string FormTitle, out bool UserCancelled, out object SettingsWritten, out string ErrorMessage, out int ErrorCode, out bool HasError)
		{
			ErrorMessage = "";
			ErrorCode = 0;
			HasError = false;
			SettingsWritten = null;
			UserCancelled = true;

			try
			{
				s_Instance.EditOrCreateMAISettings(Properties, SettingsToEdit, FormTitle, out UserCancelled, out SettingsWritten);
			}
			catch (Exception ex)
			{
				CommonInternal.ShowErrorMessage(s_Instance, System.Reflection.MethodInfo.GetCurrentMethod(), ex.Message, ex.StackTrace, Properties, SettingsToEdit, FormTitle);
				ErrorMessage = ex.Message;
				ErrorCode = Card.GetLastError();
				HasError = true;
			}
		}
	}
}
