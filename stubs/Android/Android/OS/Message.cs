// Stand-in for android.os.Message (Mono.Android): named only in a signature of the push binding.
namespace Android.OS
{
    public sealed class Message : Java.Lang.Object
    {
    }
}
