namespace NorveRex.Views.TestStandards.AirbusABD010018
{
    /// <summary>
    /// One point of a permutation's voltage step: Time in microseconds, Value in % of the nominal
    /// voltage. TransientTime and Voltage are the same two values under the names the report uses.
    /// </summary>
    public class TransientGraph
    {
        /// <summary>
        /// The time of the point (µs).
        /// </summary>
        public double Time { get; set; }

        /// <summary>
        /// The voltage of the point (% of nominal).
        /// </summary>
        public double Value { get; set; }

        /// <summary>
        /// The Time, under the name the report code reads.
        /// </summary>
        public double TransientTime
        {
            get { return Time; }
            set { Time = value; }
        }

        /// <summary>
        /// The Value, under the name the report code reads.
        /// </summary>
        public double Voltage
        {
            get { return Value; }
            set { Value = value; }
        }
    }
}
