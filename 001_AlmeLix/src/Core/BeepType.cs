using System;

namespace AlmeLix.Core
{
    /// <summary>
    /// Values are the numbers sent to the device for each beep pattern.
    /// </summary>
    public enum BeepType : int
    {
        Low = 0,            // Single low-frequency beep
        High = 1,           // Single high-frequency beep
        High2Low = 2,       // High then low beep
        Low2High = 3,       // Low then high beep
        LowLow = 4,         // Double low beep
        HighHigh = 5,       // Double high beep
    }
}
