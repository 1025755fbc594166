using System.Collections.Generic;
using System.Linq;

namespace SyvaDex.UFT_Stores
{
    internal sealed partial class BluStore
    {
        /// <summary>
        /// The lines and sub-lines of the line map (NotMultiLU_Line, keyed "basket#line" and
        /// "basket#line#subline") under keys joined with '-' instead, as the custom basket group
        /// window looks them up.
        /// </summary>
        public Dictionary<string, LineBookItem> LineBookMapByDash => LineMapJoinedWith('-');

        /// <summary>The same, joined with '_' (the custom basket group's polling of its sub-lines).</summary>
        public Dictionary<string, LineBookItem> LineBookMapByUnderscore => LineMapJoinedWith('_');

        private Dictionary<string, LineBookItem> LineMapJoinedWith(char separator)
        {
            if (NotMultiLU_Line == null)
                return new Dictionary<string, LineBookItem>();
            return NotMultiLU_Line.ToDictionary(kvp => kvp.Key.Replace('#', separator), kvp => kvp.Value);
        }
    }
}
