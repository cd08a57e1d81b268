// Stand-in for Mono.Android's TextChangedEventArgs (TextView.TextChanged).
using System;

namespace Android.Text
{
    public class TextChangedEventArgs : EventArgs
    {
        internal TextChangedEventArgs() { }
    }
}
