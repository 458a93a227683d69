/*
 * P/Invoke declarations for reading a value under HKEY_LOCAL_MACHINE. Passing KEY_READ combined
 * with KEY_WOW64_32KEY as samDesired opens the 32 bit view even from a 64 bit process. Each
 * function returns a Win32 error code, 0 on success, and an opened key must be closed with
 * RegCloseKey.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace ValdaTia
{
    /// <summary>
    /// Reads the 32 bit view of the registry from a 64 bit process.
    /// </summary>
    internal static class RegKeyFromx64
    {
        public static readonly UIntPtr HKEY_LOCAL_MACHINE = new UIntPtr(0x80000002u);
        public const int KEY_READ = 0x20019;
        public const int KEY_WOW64_32KEY = 0x0200;

        [DllImport("advapi32.dll", CharSet = CharSet.Unicode, EntryPoint = "RegOpenKeyExW")]
        public static extern int RegOpenKeyExW(UIntPtr hKey, string subKey, uint ulOptions, int samDesired, out UIntPtr hkResult);

        /// <summary>
        /// lpcbData counts bytes, not characters: on input it gives the buffer size, and on output
        /// it gives the size of the data.
        /// </summary>
        [DllImport("advapi32.dll", CharSet = CharSet.Unicode, EntryPoint = "RegQueryValueExW")]
        public static extern int RegQueryValueEx(UIntPtr hKey, string lpValueName, int lpReserved, out uint lpType, StringBuilder lpData, ref uint lpcbData);

        [DllImport("advapi32.dll")]
        public static extern int RegCloseKey(UIntPtr hKey);
    }
}
