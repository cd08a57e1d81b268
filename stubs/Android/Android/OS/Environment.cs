// Stand-in for android.os.Environment (Mono.Android): the phone's shared storage is
// StandIn.Phone.DataDir/sdcard, with the public folders a phone comes with.
namespace Android.OS
{
    public class Environment : Java.Lang.Object
    {
        internal Environment() { }

        public static string DirectoryDcim => "DCIM";

        public static Java.IO.File ExternalStorageDirectory
        {
            get
            {
                var sdcard = new Java.IO.File(System.IO.Path.Combine(StandIn.Phone.DataDir, "sdcard"));
                foreach (string folder in new[] { DirectoryDcim, "Download" })
                    System.IO.Directory.CreateDirectory(System.IO.Path.Combine(sdcard.Path, folder));
                return sdcard;
            }
        }

        public static Java.IO.File GetExternalStoragePublicDirectory(string type)
            => new Java.IO.File(ExternalStorageDirectory, type);
    }
}
