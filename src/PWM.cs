/*
 * Drives per-card output channels through the shared GalmeVia.IPWM in s_Instance. Enable and
 * Disable act on a whole card, the two Prepare methods set up a channel with a start frequency and
 * ratio, and the two Write methods change one value on a channel. Each call reports failure
 * through ErrorMessage, ErrorCode and HasError after passing its inputs to
 * CommonInternal.ShowErrorMessage, and none returns any other result.
 */
using System;

namespace ValdaTia
{
	public static class PWM
	{
		/// <summary>
		/// Shared implementation for all methods here; while it is null, each call throws and is
		/// reported through the error out values.
		/// </summary>
		internal static GalmeVia.IPWM s_Instance;

		/// <summary>
		/// Runs once before first use and calls CommonInternal.LoadAssemblies() only when
		/// s_Instance is still null.
		/// </summary>
		static PWM()
		{
			if (s_Instance != null)
				return;

			CommonInternal.LoadAssemblies();
		}

		public static void Enable(uint CardID, out string ErrorMessage, out int ErrorCode, out bool HasError)
		{
			ErrorMessage = "";
			ErrorCode = 0;
			HasError = false;

			try
			{
				s_Instance.Enable(CardID);
			}
			catch (Exception ex)
			{
				CommonInternal.ShowErrorMessage(s_Instance, System.Reflection.MethodInfo.GetCurrentMethod(), ex.Message, ex.StackTrace, CardID);
				ErrorMessage = ex.Message;
				ErrorCode = Card.GetLastError();
				HasError = true;
			}
		}

		public static void Disable(uint CardID, out string ErrorMessage, out int ErrorCode, out bool HasError)
		{
			ErrorMessage = "";
			ErrorCode = 0;
			HasError = false;

			try
			{
				s_Instance.Disable(CardID);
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
		/// Takes the same four uint values as PreparePWMOutput and forwards them unchanged with no
		/// range check here; any rejection arrives from s_Instance as an exception.
		/// </summary>
		public static void PrepareFMOutput(uint CardID, uint Channel, uint StartFrequency, uint StartRatio, out string ErrorMessage, out int ErrorCode, out bool HasError)
		{
			ErrorMessage = "";
			ErrorCode = 0;
			HasError = false;

			try
			{
				s_Instance.PrepareFMOutput(CardID, Channel, StartFrequency, StartRatio);
			}
			catch (Exception ex)
			{
				CommonInternal.ShowErrorMessage(s_Instance, System.Reflection.MethodInfo.GetCurrentMethod(), ex.Message, ex.StackTrace, CardID, Channel, StartFrequency, StartRatio);
				ErrorMessage = ex.Message;
				ErrorCode = Card.GetLastError();
				HasError = true;
			}
		}

		public static void PreparePWMOutput(uint CardID, uint Channel, uint StartFrequency, uint StartRatio, out string ErrorMessage, out int ErrorCode, out bool HasError)
		{
			ErrorMessage = "";
			ErrorCode = 0;
			HasError = false;

			try
			{
				s_Instance.PreparePWMOutput(CardID, Channel, StartFrequency, StartRatio);
			}
			catch (Exception ex)
			{
				CommonInternal.ShowErrorMessage(s_Instance, System.Reflection.MethodInfo.GetCurrentMethod(), ex.Message, ex.StackTrace, CardID, Channel, StartFrequency, StartRatio);
				ErrorMessage = ex.Message;
				ErrorCode = Card.GetLastError();
				HasError = true;
			}
		}

		public static void WriteNewPWMRatio(uint CardID, uint Channel, uint Ratio, out string ErrorMessage, out int ErrorCode, out bool HasError)
		{
			ErrorMessage = "";
			ErrorCode = 0;
			HasError = false;

			try
			{
				s_Instance.WriteNewPWMRatio(CardID, Channel, Ratio);
			}
			catch (Exception ex)
			{
				CommonInternal.ShowErrorMessage(s_Instance, System.Reflection.MethodInfo.GetCurrentMethod(), ex.Message, ex.StackTrace, CardID, Channel, Ratio);
				ErrorMessage = ex.Message;
				ErrorCode = Card.GetLastError();
				HasError = true;
			}
		}

		/// <summary>
		/// Its third value is named Frequency, where WriteNewPWMRatio has Ratio, and it goes
		/// unchanged to the instance's WriteNewFMRatio.
		/// </summary>
		public static void WriteNewFMRatio(uint CardID, uint Channel, uint Frequency, out string ErrorMessage, out int ErrorCode, out bool HasError)
		{
			ErrorMessage = "";
			ErrorCode = 0;
			HasError = false;

			try
			{
				s_Instance.WriteNewFMRatio(CardID, Channel, Frequency);
			}
			catch (Exception ex)
			{
				CommonInternal.ShowErrorMessage(s_Instance, System.Reflection.MethodInfo.GetCurrentMethod(), ex.Message, ex.StackTrace, CardID, Channel, Frequency);
				ErrorMessage = ex.Message;
				ErrorCode = Card.GetLastError();
				HasError = true;
			}
		}
	}
}
