/*
 * Names of help pages held as string constants, in groups for general screens, test standard pages
 * and remaining option pages. The struct has no instance data, and callers read the constants
 * directly. Because each member is const, its value is copied into the using code at compile time,
 * so changing a file name here also needs the code that uses it to be rebuilt.
 */
namespace NorveRex.PresentationEntities
{
    public struct HelpTopic
    {
        /// <summary>
        /// Each value is a bare .htm file name with no folder part.
        /// </summary>
        public const string WelcomtoHelp = "WelcometoHelp.htm";
        public const string HelpSteadyState = "SteadyState.htm";
        public const string HelpOperatingModeTab = "OperatingModeTab.htm";
        public const string HelpSyncSettings = "SyncSettings.htm";
        public const string HelpRegenerativeControlSettings = "RegenerativeControlSettings.htm";
        /// <summary>
        /// HelpConfiguration gives HardwareConfiguration.htm and HelpDeviceInterface gives
        /// InterfaceTypesSupported1.htm, so a member name alone does not tell which page it opens;
        /// go by the value.
        /// </summary>
        public const string HelpConfiguration = "HardwareConfiguration.htm";
        public const string HelpDeviceInterface = "InterfaceTypesSupported1.htm";
        public const string HelpPowerSourceModels = "PowerSourceModels.htm";
        /// <summary>
        /// Opens TransientProgramming.htm; the TransientListEditor.htm page is the value of
        /// HelpDirectTrasientController on the next line.
        /// </summary>
        public const string HelpTransientListEditor = "TransientProgramming.htm";
        public const string HelpDirectTrasientController = "TransientListEditor.htm";
        public const string HelpModulation = "Modulationoutput.htm";
        public const string HelpOutputSequencer = "OutputSequencer.htm";
        public const string HelpInterharmonicsGenerator = "InterharmonicsGenerator.htm";
        public const string HelpRalvaLixsettings = "RalvalixSettings.htm";
        public const string HelpCommandMacros = "CommandMacros.htm";
        public const string HelpCalibrationOutput = "OutputCalibration.htm";
        public const string HelpCalibrationMeasurements = "MeasurementCalibration.htm";
        public const string HelpCalibrationReport = "CalibrationReport.htm";
        public const string HelpExternalGainControlCalibration = "ExternalGainControlCalibration.htm";
        public const string HelpExternalSignalInputCalibration = "ExternalSignalInputCalibration.htm";
        public const string HelpCalibrationCheckOutput = "CalibrationCheckOutput.htm";
        public const string HelpHarmonics = "HarmonicWaveformGeneration.htm";
        /// <summary>
        /// Callers must use the spelling HelpArbitary, while the value is
        /// ArbitraryWaveformGeneration.htm.
        /// </summary>
        public const string HelpArbitary = "ArbitraryWaveformGeneration.htm";
        public const string HelpDiskLibrary = "DiskLibraryViewer.htm";
        public const string HelpMeasurementStanderd = "MeasurementStanderd.htm";
        public const string HelpMeasurementAnalysis = "MeasurementAnalysis.htm";
        public const string HelpHarmonicLimits = "HarmonicLimits.htm";
        public const string HelpHarmonicAnalysis = "HarmonicAnalysis.htm";
        public const string HelpWaveform = "Waveform.htm";
        /// <summary>
        /// Same file as HelpWattHourMeasurement at the end of the struct, so both members open one
        /// page.
        /// </summary>
        public const string HelpWattHour = "WattHour.htm";
        public const string HelpACRegenerate = "ACRegenerate.htm";
        public const string HelpDCRegenerate = "DCRegenerate.htm";

        /// <summary>
        /// Pages named after test standards start here and run through HelpRTCADO160Firmware.
        /// </summary>
        public const string HelpImpedanceProgramming = "ImpedanceProgramming.htm";
        public const string HelpIEC61000411 = "IEC61000411.htm";
        public const string HelpIEC61000413 = "IEC61000413.htm";
        public const string HelpIEC61000414 = "IEC61000414.htm";
        public const string HelpIEC61000417 = "IEC61000417.htm";
        public const string HelpIEC61000427 = "IEC61000427.htm";
        public const string HelpIEC61000428 = "IEC61000428.htm";
        public const string HelpIEC61000429 = "IEC61000429.htm";
        public const string HelpMIL704SWMode = "MIL704SWMode.htm";
        public const string HelpMIL704FWMode = "MIL704FWMode.htm";
        /// <summary>
        /// The base name itself contains dots; only the final .htm is the extension.
        /// </summary>
        public const string HelpAirbusABD010018Software = "AirbusABD0100.1.8Software.htm";
        public const string HelpAirbusSwitchingTransients = "AirbusSwitchingTransients.htm";
        public const string HelpAirbusABD350Software = "AirbusABD350Software.htm";
        public const string HelpAirbusAMD24Software = "AirbusAMD24Software.htm";
        public const string HelpBoing787B30147Software = "Boing787B30147Software.htm";
        public const string HelpRTCADO160Software = "RTCADO160Software.htm";
        public const string HelpRTCADO160Firmware = "RTCADO160Firmware.htm";

        /// <summary>
        /// Pages outside the standards group follow: menu layout, output impedance and the SNK
        /// regenerative option.
        /// </summary>
        public const string HelpMenuStructure = "MenuStructure.htm";
        public const string HelpOutputImpedance = "OutputImpedance.htm";
        public const string HelpSNKRegenerativeModeoption = "SNKRegenerativeModeoption.htm";

        //Power meaurement
        public const string HelpWattHourMeasurement = "WattHour.htm";
    }
}
