// Stand-in for java.io.File (Mono.Android): a path on the phone's file system, used as given.
namespace Java.IO
{
    public class File : Java.Lang.Object
    {
        public File(string pathname)
        {
            // Like java.io.File: repeated separators collapse and a trailing one is dropped.
            string p = System.Text.RegularExpressions.Regex.Replace(pathname, "/{2,}", "/");
            Path = p.Length > 1 ? p.TrimEnd('/') : p;
        }

        public File(File parent, string child) : this(parent.Path + "/" + child) { }

        public string Path { get; }

        public bool Exists() => System.IO.File.Exists(Path) || System.IO.Directory.Exists(Path);

        /// <summary>Makes the folder and its missing parents; false when it already existed or failed.</summary>
        public bool Mkdirs()
        {
            if (Exists()) return false;
            try { System.IO.Directory.CreateDirectory(Path); return true; }
            catch (System.Exception) { return false; }
        }

        public override string ToString() => Path;
    }
}
