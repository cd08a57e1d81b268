// Stand-in for android.view.inputmethod (Mono.Android): the soft keyboard has nothing to show here.
using System;
using Android.OS;

namespace Android.Views.InputMethods
{
    public sealed class InputMethodManager : Java.Lang.Object
    {
        internal InputMethodManager() { }

        public bool HideSoftInputFromWindow(IBinder windowToken, HideSoftInputFlags flags) => windowToken != null;
    }

    [Flags]
    public enum HideSoftInputFlags
    {
        None = 0,
        NotAlways = 2,
    }

    public enum ImeAction
    {
        Send = 4,
        Next = 5,
        Done = 6,
    }
}
