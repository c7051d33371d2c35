namespace PowerSeries.Core.Mvvm
{
    /// <summary>
    /// Format of a file that ObjectXMLSerializer loads. Save writes one format, the XML document, and the callers open
    /// those files under either name.
    /// </summary>
    public enum SerializedFormat
    {
        /// <summary>
        /// An XML document written by XmlSerializer.
        /// </summary>
        Document,

        /// <summary>
        /// The same XML document as Document.
        /// </summary>
        Xml = Document
    }
}
