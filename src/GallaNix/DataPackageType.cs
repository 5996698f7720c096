using System;

namespace GallaNix
{
    /// <summary>
    /// Message ids of the options screens, by their MessageId numbers (the one numbering phone
    /// and console share): a key press is the simulated controller input, a help option change
    /// the click on a help option.
    /// </summary>
    public static class DataPackageType
    {
        public const UInt16 KEY_WORD = (UInt16)MessageId.SimulationControllerInput;
        public const UInt16 HELP_OPTIONS = (UInt16)MessageId.ClickHelpOption;
    }
}
