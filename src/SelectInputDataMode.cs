namespace EvroLin.SweetMagic
{
    /// <summary>
    /// Which template editor (CSV or content) opens the input data dialog.
    /// </summary>
    public enum SelectInputDataMode
    {
        csv,
        content
    }
}
