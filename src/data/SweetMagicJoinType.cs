/*
 * Six comparison operators an IF condition can use, numbered 0 to 5.
 */
namespace EvroLin.SweetMagic.data
{
    /// <summary>
    /// IF文のタイプ
    /// </summary>
    public enum SweetMagicJoinType
    {
        equal,

        notequal,

        greater,

        greaterequal,

        less,

        lessequal
    }
}
