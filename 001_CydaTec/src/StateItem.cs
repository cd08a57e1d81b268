/*
 * Holds a list of State entries, each pairing an ID string with a state string.
 */
#region

using System.Collections.Generic;

#endregion

namespace CydaTec
{
    internal class StateItem
    {
        #region property

        public List<State> state {
            get;
            set;
        }
	    #endregion
    }

    public class State
    {
        public string ID { get; set; }
        public string state { get; set; }
    }
}
