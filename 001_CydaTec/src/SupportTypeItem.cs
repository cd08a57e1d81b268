/*
 * Holds a support type: a guid string and a type string.
 */
namespace CydaTec
{
    internal class SupportTypeItem
    {
        #region property
        public string guid { get; set; }

        public string type { get; set; }

	    #endregion
    }
}
