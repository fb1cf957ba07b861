/*
 * Names two action kinds, csv (0) and content (1).
 */
namespace EvroLin.SweetMagic.data
{
    public enum SweetMagicActionType
    {
        csv,
        content
    }
}
