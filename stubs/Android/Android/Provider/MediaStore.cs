// Stand-in for android.provider.MediaStore (Mono.Android): the constants of the camera intent.
namespace Android.Provider
{
    public sealed class MediaStore : Java.Lang.Object
    {
        internal MediaStore() { }

        public const string ActionImageCapture = "android.media.action.IMAGE_CAPTURE";

        public const string ExtraOutput = "output";
    }
}
