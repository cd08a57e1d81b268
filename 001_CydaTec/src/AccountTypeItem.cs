/*
 * Holds one nextPage string and nothing else; the class has no behaviour.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using CydaTec;
using Android.Preferences;
using Newtonsoft.Json;

namespace CydaTec
{
    class AccountTypeItem
    {
        public string nextPage { get; set; }
    }
}
