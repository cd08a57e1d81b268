/*
 * Holds a course type as an id string and a name.
 */
namespace CydaTec
{
    internal class UniversityCourseTypeItem
    {
        #region property

        public string id { get; set; }

        public string name { get; set; }
	    #endregion
    }
}
