// Stand-in for android.view.MotionEvent and GestureDetector (Mono.Android): the device's "fling"
// sends down, move and up events; the detector turns a fast swipe into OnFling.
using System;

namespace Android.Views
{
    public sealed class MotionEvent : Java.Lang.Object
    {
        internal readonly int action;
        internal readonly float x, y;
        internal readonly long time;

        internal MotionEvent(int action, float x, float y, long time)
        {
            this.action = action;
            this.x = x;
            this.y = y;
            this.time = time;
        }

        public float GetX() => x;

        public float GetY() => y;
    }

    public class GestureDetector : Java.Lang.Object
    {
        readonly IOnGestureListener listener;
        MotionEvent down, last;

        public GestureDetector(IOnGestureListener listener) { this.listener = listener; }

        public bool OnTouchEvent(MotionEvent e)
        {
            switch (e.action)
            {
                case 0:
                    down = last = e;
                    return listener.OnDown(e);
                case 2:
                    if (down == null) return false;
                    var prev = last;
                    last = e;
                    return listener.OnScroll(down, e, prev.x - e.x, prev.y - e.y);
                default:
                    if (down == null) return false;
                    var d = down;
                    down = null;
                    float dt = Math.Max(1, e.time - d.time) / 1000f, vx = (e.x - d.x) / dt, vy = (e.y - d.y) / dt;
                    // Unlike Android, a slow lift after a drag still reports OnSingleTapUp,
                    // OnShowPress and OnLongPress are never called, and a cancel is handled like a
                    // lift.
                    return Math.Abs(vx) > 50 || Math.Abs(vy) > 50 ? listener.OnFling(d, e, vx, vy) : listener.OnSingleTapUp(e);
            }
        }

        public interface IOnGestureListener : Android.Runtime.IJavaObject
        {
            bool OnDown(MotionEvent e);
            bool OnFling(MotionEvent e1, MotionEvent e2, float velocityX, float velocityY);
            void OnLongPress(MotionEvent e);
            bool OnScroll(MotionEvent e1, MotionEvent e2, float distanceX, float distanceY);
            void OnShowPress(MotionEvent e);
            bool OnSingleTapUp(MotionEvent e);
        }
    }
}
