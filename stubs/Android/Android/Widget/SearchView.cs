// Stand-in for android.widget.SearchView (Mono.Android): the device's "search ID TEXT" submits it.
using Android.Runtime;

namespace Android.Widget
{
    public class SearchView : LinearLayout
    {
        internal string query = "";
        IOnQueryTextListener queryListener;
        IOnCloseListener closeListener;
        bool iconified = true;

        /// <summary>Sets the text (OnQueryTextChange) and, with submit, OnQueryTextSubmit.</summary>
        public void SetQuery(string query, bool submit)
        {
            this.query = query ?? "";
            queryListener?.OnQueryTextChange(this.query);
            // This submits even an empty query; Android skips the submit when the text is empty.
            if (submit) queryListener?.OnQueryTextSubmit(this.query);
        }

        public void SetIconifiedByDefault(bool iconified) => this.iconified = iconified;

        public void ClearFocus() { }

        public void SetOnQueryTextListener(IOnQueryTextListener listener) => queryListener = listener;

        public void SetOnCloseListener(IOnCloseListener listener) => closeListener = listener;

        public interface IOnQueryTextListener : IJavaObject
        {
            bool OnQueryTextChange(string newText);
            bool OnQueryTextSubmit(string query);
        }

        public interface IOnCloseListener : IJavaObject
        {
            bool OnClose();
        }
    }
}
