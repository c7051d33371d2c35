namespace NorveRex.Views.WaveForm.Entities
{
    /// <summary>
    /// One acquired waveform buffer listed in a waveform report (WaveformReportData.WaveFormData). The reports show the
    /// waveform as its graph image (WaveformGraph); no buffer is listed.
    /// </summary>
    public class WaveformBufferData
    {
    }
}
