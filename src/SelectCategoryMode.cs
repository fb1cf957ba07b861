namespace EvroLin.SweetMagic
{
    /// <summary>
    /// Which kind of template (query, content or CSV) a category or template dialog works on.
    /// </summary>
    public enum SelectCategoryMode
    {
        query,
        content,
        csv
    }
}
