/*
 * Holds one university course, filled either from server JSON or column by column from the
 * University table. The video link nests as viedo.link.url, and attachments nest as
 * attached.file[i].url. Points and credits are strings that the screens compare against "0".
 */
namespace CydaTec
{
    public class UniversityCourseItem
    {
        #region property

        public int id { get; set; }

        public string title { get; set; }

        public string description { get; set; }

        public string status { get; set; }

        public string credits { get; set; }

        public string point { get; set; }

        public string uploaded { get; set; }

        public string level { get; set; }

        public string url { get; set; }

        public string image { get; set; }

        public string test { get; set; }

        /// <summary>
        /// Kept as text, and the course screens parse it with Convert.ToDateTime.
        /// </summary>
        public string effectivedate { get; set; }

        public Viedo viedo { get; set; }

        public Attached attached { get; set; }
        public int product_type { get; set; }
        #endregion
    }
    public class Link
    {
        public string url { get; set; }
    }

    public class Viedo
    {
        public Link link { get; set; }
    }
    public class File
    {
        public string url { get; set; }
    }

    public class Attached
    {
        public File[] file { get; set; }
    }
}
