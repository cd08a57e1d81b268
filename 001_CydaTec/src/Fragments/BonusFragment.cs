using Android.OS;
using Android.Views;

namespace CydaTec.Fragments
{
    /// <summary>
    /// The bonus function's page. No tile lists it yet (LogonFragment builds the item but never
    /// adds it), so it only shows its title.
    /// </summary>
    public class BonusFragment : Android.Support.V4.App.Fragment
    {
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);
            return inflater.Inflate(Resource.Layout.fragment_bonus, null);
        }
    }
}
