/*
 * Declares pulse-output control per card and channel. Output is enabled or disabled per card, set
 * up with a start frequency and ratio, then updated through the WriteNew members.
 */
using System;
using System.Linq;

namespace GalmeVia
{
    public interface IPWM
    {
        void Enable(UInt32 CardID);

        void Disable(UInt32 CardID);

        void PrepareFMOutput(UInt32 CardID, UInt32 Channel, UInt32 StartFrequency, UInt32 StartRatio);

        void PreparePWMOutput(UInt32 CardID, UInt32 Channel, UInt32 StartFrequency, UInt32 StartRatio);

        void WriteNewPWMRatio(UInt32 CardID, UInt32 Channel, UInt32 Ratio);

        void WriteNewFMRatio(UInt32 CardID, UInt32 Channel, UInt32 Frequency);
    }
}
