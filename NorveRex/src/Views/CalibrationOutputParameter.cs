/*
 * Output calibration steps and settings, numbered from 0 in declaration order up to
 * FullScaleHighFrequency at 23.
 */
namespace NorveRex.Views
{
    public enum CalibrationOutputParameter
    {
        ACFullScale60Hz,
        ACFullScale400Hz,
        ACOffset,
        DCOffset,
        ACVMONOffset,
        ACIMONOffset,
        DCVMONOffset,
        DCIMONOffset,
        DCPosFullScale,
        DCNegFullScale,
        PhaseCalibration,
        FullScaleExternalVoltage,
        FullScaleADCMeasurement,
        ACOutputCalFactorSetup,
        DCOutputCalFactorSetup,
        ACVMONOutputCalFactorSetup,
        ACIMONOutputCalFactorSetup,
        DCVMONOutputCalFactorSetup,
        DCIMONOutputCalFactorSetup,
        OutputPhase,
        ExternalSync,
        Auxiliary,
        FullScale,
        FullScaleHighFrequency,
        /// <summary>
        /// Equals DCPosFullScale (8), so both names give the same value and compare equal.
        /// </summary>
        DCFullScale = DCPosFullScale
    }
}
