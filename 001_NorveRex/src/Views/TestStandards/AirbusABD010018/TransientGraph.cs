namespace NorveRex.Views.TestStandards.AirbusABD010018
{
    /// <summary>
    /// One point of a permutation's voltage step: Time in microseconds, Value in % of the nominal
    /// voltage. TransientTime and Voltage are the same two values under the names the report uses.
    /// </summary>
    public class TransientGraph
    {
        public double Time { get; set; }

        public double Value { get; set; }

        public double TransientTime
        {
            get { return Time; }
            set { Time = value; }
        }

        public double Voltage
        {
            get { return Value; }
            set { Value = value; }
        }
    }
}
