// Stand-in for android.text.InputType flags (Mono.Android's InputTypes).
using System;

namespace Android.Text
{
    [Flags]
    public enum InputTypes
    {
        TextFlagCapCharacters = 0x1000,
    }
}
