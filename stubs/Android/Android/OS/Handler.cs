// Stand-in for android.os.Handler (Mono.Android): posts to the stand-in's UI thread.
using System;
using StandIn;

namespace Android.OS
{
    public class Handler : Java.Lang.Object
    {
        readonly int gen = Am.Generation;

        public bool PostDelayed(Action action, long delayMillis)
        {
            UiLoop.Post(action, delayMillis, this, gen);
            return true;
        }

        /// <summary>Removes pending posts of this handler whose delegate equals the given one.</summary>
        public void RemoveCallbacks(Action action) => UiLoop.Remove(this, action);
    }
}
