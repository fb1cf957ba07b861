/*
 * Holds one join condition: two SWVariant operands and the SweetMagicJoinType comparison between
 * them. The constructor sets all three, but public setters leave each one writable.
 */
namespace EvroLin.SweetMagic.data
{
    public class SWJoinCond
    {
        public SWVariant a { get; set; }
        public SWVariant b { get; set; }
        public SweetMagicJoinType condType { get; set; }

        public SWJoinCond(SWVariant a, SWVariant b, SweetMagicJoinType condType)
        {
            this.a = a;
            this.b = b;
            this.condType = condType;
        }

        public bool isCond()
        {
            return true;
        }
    }
}
