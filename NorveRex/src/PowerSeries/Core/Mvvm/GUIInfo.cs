using System.Reflection;

namespace PowerSeries.Core.Mvvm
{
    /// <summary>
    /// Facts about the program itself that the About box, reports and calibration files show.
    /// </summary>
    public class GUIInfo : PropertyChangedBase
    {
        /// <summary>
        /// Gets the version of the program, e.g. "1.0.0.0".
        /// </summary>
        public string Version
        {
            get { return Assembly.GetExecutingAssembly().GetName().Version.ToString(); }
        }
    }
}
