// Stand-in for the namespace Android.Support.V4.Content (Xamarin.Android.Support.v4), only the
// target of an unused alias in the app: one internal type makes the namespace exist.
namespace Android.Support.V4.Content
{
    internal static class CoreAliasTarget
    {
    }
}
