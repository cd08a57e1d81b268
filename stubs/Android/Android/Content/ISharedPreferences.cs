// Stand-in for android.content.SharedPreferences and SharedPreferences.Editor (Mono.Android).
namespace Android.Content
{
    /// <summary>
    /// Has only string and int getters, unlike the real interface.
    /// </summary>
    public interface ISharedPreferences : Android.Runtime.IJavaObject
    {
        string GetString(string key, string defValue);

        int GetInt(string key, int defValue);

        ISharedPreferencesEditor Edit();
    }

    public interface ISharedPreferencesEditor : Android.Runtime.IJavaObject
    {
        ISharedPreferencesEditor PutString(string key, string value);

        ISharedPreferencesEditor PutInt(string key, int value);

        ISharedPreferencesEditor Remove(string key);

        void Apply();

        bool Commit();
    }
}
