// Stand-in for android.content.Context (Mono.Android): the base of every context class.
namespace Android.Content
{
    public abstract partial class Context : Java.Lang.Object
    {
    }
}
