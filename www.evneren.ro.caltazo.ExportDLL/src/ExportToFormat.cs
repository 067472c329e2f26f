namespace www.evneren.ro.caltazo.ExportDLL
{
    /// <summary>
    /// File formats a table can be exported to.
    /// </summary>
    public enum ExportToFormat
    {
        MicrosoftWord
    }
}
