// Stand-in for android.telephony.TelephonyManager (Mono.Android): the phone's IMEI setting.
namespace Android.Telephony
{
    public class TelephonyManager : Java.Lang.Object
    {
        internal TelephonyManager() { }

        public string DeviceId => StandIn.Phone.Imei;
    }
}
