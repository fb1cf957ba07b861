/*
 * Holds a pair of SweetMagicArgInfo values: an action's argument and the argument it maps to.
 */
using EvroLin.SweetMagic.data;

namespace EvroLin.SweetMagic
{
    public class ActionArgMappingInfo
    {
        public SweetMagicArgInfo actionArgInfo
        {
            get;
            set;
        }

        public SweetMagicArgInfo mappingArg
        {
            get;
            set;
        }
    }
}
