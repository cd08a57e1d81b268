// Part of the stand-in phone's runtime (not an Android API): forgets the data stand-in's static state
// (loaded preference files, open databases) so that a new run reads the data folder afresh.
namespace StandIn
{
    internal static class DataReset
    {
        /// <summary>Called by Phone.Reset.</summary>
        internal static void Run()
        {
            Android.Preferences.SharedPreferencesFile.Forget();
            Android.Database.Sqlite.SQLiteOpenHelper.CloseAll();
        }
    }
}
