// Stand-in for android.util.TypedValue's unit constants (Mono.Android's ComplexUnitType).
namespace Android.Util
{
    public enum ComplexUnitType
    {
        Sp = 2,
    }
}
