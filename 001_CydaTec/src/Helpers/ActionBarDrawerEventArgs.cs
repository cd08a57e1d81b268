/*
 * Event data for drawer callbacks: the drawer view, how far it has slid as a float offset, and a
 * new state as an integer.
 */
using System;

using Android.OS;
using Android.App;
using Android.Support.V4.View;
using Android.Support.V4.App;
using Android.Support.V4.Widget;
using AndroidX = Android.Support.V4.Content;
using Android.Views;
using Android.Widget;
using Android.Graphics;
using Android.Content.PM;
using Android.Content;

namespace CydaTec.Helpers
{
	public class ActionBarDrawerEventArgs : EventArgs
	{
		public View DrawerView { get; set; }
		public float SlideOffset { get; set; }
		public int NewState { get; set; }
	}
}
