/*
 * Declares the configuration contract for two scopes, a single device and MAI. Each scope has both
 * settings and properties. Each kind exists as an Object and can be turned into text and back
 * (Serialize and DeSerialize) or saved to and loaded from a file. Settings are applied per card,
 * or as a whole with the affected card IDs reported back. Interactive editors return UserCancelled
 * plus the resulting settings.
 */
using System;
using System.Linq;

namespace GalmeVia
{
    public interface IMeasurementConfiguration
    {
        void GetDeviceProperties(UInt32 CardID, out Object Properties);

        void GetMAIProperties(out Object Properties);

        void SerializeDeviceProperties(Object Properties, out string PropertiesAsText);

        void SerializeDeviceSettings(Object Settings, out string SettingsAsText);

        void SerializeMAIProperties(Object Properties, out string PropertiesAsText);

        void SerializeMAISettings(Object Settings, out string SettingsAsText);

        void DeSerializeDeviceProperties(string PropertiesAsText, out Object Properties);

        void DeSerializeDeviceSettings(string SettingsAsText, out Object Settings);

        void DeSerializeMAIProperties(string PropertiesAsText, out Object Properties);

        void DeSerializeMAISettings(string SettingsAsText, out Object Settings);

        void GetHumanReadableDeviceSettingsDescription(Object Settings, out string SettingsDescription);

        /// <summary>
        /// This applies settings to one given card. ApplySettings instead reports which CardIDs it
        /// touched.
        /// </summary>
        void ApplyDeviceSettings(UInt32 CardID, Object Settings);

        /// <summary>
        /// Creates default device settings from device properties.
        /// </summary>
        void CreateMAISettingsDevice(Object PropertiesDevice, out Object SettingsDevice);

        void ApplySettings(Object Settings, out UInt32[] CardIDs);

        /// <summary>
        /// This accepts either settings or properties and lists the card IDs they include.
        /// </summary>
        void GetIncludedCardIDs(Object SettingsOrProperties, out UInt32[] CardIDs);

        void LoadDeviceSettingsFromDisk(string Filename, out Object Settings);

        void LoadMAISettingsFromDisk(string Filename, out Object Settings);

        void LoadDevicePropertiesFromDisk(string Filename, out Object Properties);

        void LoadMAIPropertiesFromDisk(string Filename, out Object Properties);

        void SaveDeviceSettingsToDisk(string Filename, Object Settings);

        void SaveMAISettingsToDisk(string Filename, Object Settings);

        void SaveDevicePropertiesToDisk(string Filename, Object Properties);

        void SaveMAIPropertiesToDisk(string Filename, Object Properties);

        /// <summary>
        /// Only the device editor has FileMenuVisible. A caller should check UserCancelled before
        /// using SettingsWritten.
        /// </summary>
        void EditOrCreateDeviceSettings(Object Properties, Object SettingsToEdit, string FormTitle, bool FileMenuVisible, out bool UserCancelled, out Object SettingsWritten);

        void EditOrCreateMAISettings(Object Properties, Object SettingsToEdit, string FormTitle, out bool UserCancelled, out Object SettingsWritten);
    }
}
