/*
 * Option enums and view-name constants shared by the presentation layer. Enums without explicit
 * values number from 0 in declaration order, so N1 is 0 and N11 is 10. T_InterruptEnum, T_Option
 * and RevValue set their values explicitly.
 */
namespace NorveRex.PresentationEntities
{
    using System;

    [Serializable]
    public enum T_InterruptEnum
    {
        T1_Interrupt = 0,
        T2_Interrupt = 1,
        T3_Interrupt = 2,
        T4_Interrupt = 3
    }

    public enum N_OptionsEnum
    {
        N1 = 0,
        N2,
        N3,
        N4,
        N5,
        N6,
        N7,
        N8,
        N9,
        N10,
        N11
    }

    /// <summary>
    /// FlatCurve: T1 width 
    /// OverSwing: T1 duration
    /// </summary>
    [Serializable]
    public enum T_Option
    {
        T1 = 0,
        T2 = 1,
        T3 = 2
    }

    /// <summary>
    /// To differentiate if an action was performed from UI or if its set programmatically or by setup file
    /// </summary>
    public enum UserActionValue
    {
        /// <summary>
        /// None is 0 and so is the default; an unset UserActionValue is neither FromUI nor
        /// FromCode.
        /// </summary>
        None,
        FromUI,
        FromCode
    }

    public enum WaveformType
    {
        Sine,
        Square,
        Clipped,
        Custom
    }

    /// <summary>
    /// Allows specifiation of whether a range is low or high
    /// </summary>
    public enum RangeMode
    {
        Low,
        High,
        Optional
    }

    public enum RevValue
    {
        /// <summary>
        /// RevE is the only member and is 1, so a default RevValue of 0 has no name.
        /// </summary>
        RevE = 1
    }

    public struct ViewNames
    {
        public const string Configuration = "Configuration";
        public const string OperatingMode = "Operating Mode";
    }
}
