/*
 * The static constructor calls CommonInternal.LoadAssemblies on first use of the class, unless
 * s_Instance is already set.
 */
using System;

namespace ValdaTia
{
    public static class SSI
    {
        internal static GalmeVia.ISSI s_Instance;

        static SSI()
        {
            if (s_Instance != null) return;

            CommonInternal.LoadAssemblies();
        }
    }
}
