// Stand-in for the vendor plugin's GalmeVia.PWM: 4 PWM/FM outputs on each simulated card, measured by the counters.
using System;

namespace GalmeVia
{
    public class PWM : IPWM
    {
        static PWMChannel Channel(uint CardID, uint Channel)
        {
            SimCard card = Sim.Get(CardID);
            Sim.Index(Channel, card.PWM.Length, "PWM channel");
            return card.PWM[Channel];
        }

        static uint Frequency(uint Frequency)
        {
            Sim.Check(Frequency >= 1 && Frequency <= Sim.MaxRate, Sim.BadValue, "Frequency " + Frequency + " Hz is out of range (1 to " + Sim.MaxRate + " Hz).");
            return Frequency;
        }

        static uint Ratio(uint Ratio)
        {
            Sim.Check(Ratio <= 100, Sim.BadValue, "Ratio " + Ratio + " % is out of range (0 to 100 %).");
            return Ratio;
        }

        static void Prepare(uint CardID, uint Channel, uint StartFrequency, uint StartRatio)
        {
            PWMChannel pwm = PWM.Channel(CardID, Channel);
            pwm.Frequency = Frequency(StartFrequency);
            pwm.Ratio = Ratio(StartRatio);
        }

        public void Enable(uint CardID)
        {
            Sim.Get(CardID).PWMEnabled = true;
        }

        public void Disable(uint CardID)
        {
            Sim.Get(CardID).PWMEnabled = false;
        }

        public void PreparePWMOutput(uint CardID, uint Channel, uint StartFrequency, uint StartRatio)
        {
            Prepare(CardID, Channel, StartFrequency, StartRatio);
        }

        public void PrepareFMOutput(uint CardID, uint Channel, uint StartFrequency, uint StartRatio)
        {
            Prepare(CardID, Channel, StartFrequency, StartRatio);
        }

        public void WriteNewPWMRatio(uint CardID, uint Channel, uint Ratio)
        {
            PWM.Channel(CardID, Channel).Ratio = PWM.Ratio(Ratio);
        }

        public void WriteNewFMRatio(uint CardID, uint Channel, uint Frequency)
        {
            PWM.Channel(CardID, Channel).Frequency = PWM.Frequency(Frequency);
        }
    }
}
