/*
 * Pairs an integer ID with a display name; the constructor sets both, and the public properties
 * keep them writable.
 */
using Android.Graphics;
using Android.Media;
using Android.Net;
using Android.OS;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Widget;
using Android.Support.V4.App;
using Android.Support.V4.View;
using Xamarin.ActionbarSherlockBinding.App;

namespace CydaTec
{
	internal class SpinnerItem
	{
		public int intID{ get; set;}
		public string strName{ get; set;}

		public SpinnerItem (int ID, string Name)
		{
			this.intID = ID;
			this.strName = Name;
		}
	}
}
