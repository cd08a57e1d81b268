/*
 * Declares the delegate type for handlers taking a sender object and ActionBarDrawerEventArgs,
 * returning nothing.
 */
using Android.Content;
using Android.Support.V4.View;

using Android.Content.Res;
using Android.Graphics;
using Android.Util;
using Android.Views;
using DK.Ostebaronen.Droid.ViewPagerIndicator;
namespace CydaTec.Helpers {
    public delegate void ActionBarDrawerChangedEventHandler (object s, ActionBarDrawerEventArgs e);
}
