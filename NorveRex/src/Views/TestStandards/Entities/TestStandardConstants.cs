namespace NorveRex.Views.TestStandards.Entities
{
    /// <summary>
    /// Boeing specific constants relevant for both test execution and analysis
    /// </summary>
    public class TestStandardConstants
    {
        /// <summary>
        /// Dwell is in microseconds, so 90000 is 90 ms.
        /// </summary>
        public const int MAX_IX_TRANS_DWELL = 90000;			/* 90000 us max dwell time for transients */
        public const long MAX_IX_VOLT_SLEW = 1000000000;			/* 1000+ V/us top voslew rate */
        public const long MAX_IX_FREQ_SLEW = 1000000000;			/* 1000-Hz/ms top freslew rate */
        /// <summary>
        /// The Iin waveform point limit differs by hardware: 4096 here against 2098 for the other
        /// source below.
        /// </summary>
        public const int IX_ACQ_BUFFER_SIZE = 4096;			/* Limit of tiger Iin waveform point count */
        public const int MX_ACQ_BUFFER_SIZE = 2098;    		/* limit of mongoose iin waveform point count over possible range */
        public const double IX_SAMPLE_RATE = 25.6;			/* max sample rates for Iin rms E.U. conversion */
        public const double IX2_SAMPLE_RATE = 10.4;
        /// <summary>
        /// One point under 1024, the upper bound on points uploaded for an arbitrary waveform.
        /// </summary>
        public const int LX_ARB_POINTS = 1023;			/* max number of points to up load in arb waveform */
        public const int ARB_DATAPNTS = 1023;			/* no of arb datapoints to up load in pptx just used for FOL implementation */
        /// <summary>
        /// Square root of two, used to convert between peak and rms, e.g. 115 V rms is about 162.6
        /// V peak.
        /// </summary>
        public const double SQR2 = 1.414213562373;
        public const int DISP_TBL_ONEPHS = 1;
        public const int DISP_TBL_TRIPHS = 3;
        public const int DISP_TBL_NONE = 0;
        /// <summary>
        /// Sets the harmonic buffer size, so harmonic orders beyond 40 have no room.
        /// </summary>
        public const int MAX_HARMS = 40;		/* sets harmonic buffersize */
    }
}
