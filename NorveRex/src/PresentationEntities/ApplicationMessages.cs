/*
 * Collects constant message texts and composite format templates for user messages, graph titles
 * and phase labels. The type has no instance members and serves only to group these constants.
 * Because they are const, each compiled caller holds its own copy of the value, so a change
 * reaches a caller in another assembly only after that caller is rebuilt. The templates use
 * numbered placeholders for string.Format, which throws FormatException when a placeholder index
 * is beyond the supplied arguments.
 */
namespace NorveRex.PresentationEntities
{
    public struct ApplicationMessages
    {
        /// <summary>
        /// Each \n starts a new line of text: the first line states the mode and the rest name the
        /// disabled features, two of which share one literal.
        /// </summary>
        public const string ExternalFrequencyMsg = "Frequency Mode is set to External or Line Sync, Following features will be DISABLED. Switch to Internal to ENABLE them\n" +
               "Frequency can't be programmed\n"+
               "Frequency related Transients\nAvionics Test standards if supported by power source\n"+
               "IEC Test standards if supported by power source";

        public const string ExternalVoltageRefMsg = "Voltage Ref Mode is set to External: Following features will be DISABLED. Switch to Internal to ENABLE them\n" +
             "Voltage can't be programmed\n"+ 
             "Frequency can't be programmed\n"+
             "Phase can't be programmed\n"+
               "Frequency related Transients\nAvionics Test standards if supported by power source\n"+
               "IEC Test standards if supported by power source";

        public const string RPVVoltageRefMsg = "Voltage Ref Mode is set to RPV: Following features will be DISABLED. Switch to Internal to ENABLE them\n"+
    "Voltage can't be programmed\n"+  
                "Voltage related Transients\nAvionics Test standards if supported by power source\n"+
               "IEC Test standards if supported by power source";

        public const string RPVCurrentRefMsg = "Current Ref Mode is set to RPV: Following features will be DISABLED. Switch to Internal to ENABLE them\n"+
    "Current can't be programmed\n"+  
    "Current related Transients\nAvionics Test standards if supported by power source\n"+ 
               "IEC Test standards if supported by power source";

        public const string DCOffsetMsg = "Programmed Voltage and DC offset is not within programmed voltage range. Please program voltage or DC offset with lesser value";

        /// <summary>
        /// Needs three arguments, the third placed before " Hz". Each Dc variant below drops the
        /// frequency placeholder, so it needs one argument fewer than its Ac counterpart.
        /// </summary>
        public const string SinglePhase_GraphTitle_Ac = "{0} for {1} @ {2} Hz";
        public const string TwoPhase_GraphTitle_Ac = "Two phases {0} @ {1} Hz";
        public const string ThreePhaseGraphTitle_Ac = "Three Phases {0} @ {1} Hz";

        public const string  SinglePhase_GraphTitle_Dc= "{0} for {1}";
        public const string TwoPhase_GraphTitle_Dc = "Two phases {0}";
        public const string ThreePhaseGraphTitle_Dc = "Three Phases {0}";

        public const string CurrVsVoltage_GraphTitle_Ac = "Current Vs Voltage Graph for {0} @ {1} Hz";
        public const string CurrVsVoltage_GraphTitle_Dc = "Current Vs Voltage Graph for {0}";

        /// <summary>
        /// {0} is repeated as the prefix of each quantity and {2} follows each number. For example,
        /// string.Format with ("V", 10, "V", -10, 20) gives "Vmax = 10V, Vmin = -10V, Vpkpk = 20V".
        /// </summary>
        public const string Graph_SubTitle_AC = "{0}max = {1}{2}, {0}min = {3}{2}, {0}pkpk = {4}{2}";
        /// <summary>
        /// Needs four arguments, indices 0 to 3, and has no pkpk part.
        /// </summary>
        public const string Graph_SubTitle_DC = "{0}max = {1}{2}, {0}min = {3}{2}";

        /// <summary>
        /// The Ø character is non-ASCII, so these literals depend on the source file being saved
        /// and read in an encoding that keeps it.
        /// </summary>
        public const string PhaseA_DispalyText = "ØA";
        public const string PhaseB_DispalyText = "ØB";
        public const string PhaseC_DispalyText = "ØC";
        public const string Phase_DispalyText = "Ø";
    }
}
