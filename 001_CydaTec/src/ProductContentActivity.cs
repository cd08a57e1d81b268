/*
 * Shows the specification list of one product. After a network check, a worker task waits one
 * second and fetches the spec JSON for the device locale's country and the "ProductHashedId"
 * extra. The UI thread then parses that JSON into ProductContentSpecItem objects and binds them
 * through ProductContentSpecAdapter. Only the first row gets the product image. The menu depends
 * on the saved session, and a submitted search opens ProductSearchActivity.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Threading;

using Android.Webkit;
using Android.Widget;
using Android.Content;
using Android.Text;
using Android.Util;
using Android.App;
using Android.OS;
using Android.Views;
using Android.Content.PM;
using Android.Preferences;

using Newtonsoft.Json;

using UrlImageViewHelper;

namespace CydaTec
{
	[Activity (Icon="@drawable/icon", Theme="@style/Theme.Cydatec")]
	public class ProductContentActivity : Activity, SearchView.IOnQueryTextListener 
	{

		/// <summary>
		/// Null until the first load; stays empty when the JSON cannot be parsed.
		/// </summary>
		List<ProductContentSpecItem> ProductContentSpecList;
		ListView listView;
		SearchView searchView;
		GoogleAnalyticsTracker ga = new GoogleAnalyticsTracker();
		string userName = string.Empty;
		DateTime startTime;

		protected override void OnCreate (Bundle bundle){
			base.OnCreate (bundle);

			startTime = DateTime.Now;
			SetContentView (Resource.Layout.product_content);
			ActionBar.SetHomeButtonEnabled (true);
			ActionBar.SetDisplayHomeAsUpEnabled (true);
			ActionBar.Title = this.Resources.GetString (Resource.String.action_products);
			// The subtitle falls back to the text "Data not available" when the extra is missing.
			ActionBar.Subtitle = this.Intent.GetStringExtra ("ProductName") ?? "Data not available";

			ISharedPreferences pref = PreferenceManager.GetDefaultSharedPreferences (this);
			userName = pref.GetString ("UserName", null);

			if (Data.checkNetwork (this)) {
				ProgressBar productProgressBar = (ProgressBar)FindViewById (Resource.Id.progressBar);
				productProgressBar.Visibility = ViewStates.Visible;

				Task.Factory.StartNew (() => {
					Thread.Sleep (1000);
					// The spec is fetched on the worker thread and shown on the UI thread.
					string cc = Java.Util.Locale.Default.Country;
					string ProductHashedId = this.Intent.GetStringExtra ("ProductHashedId") ?? "Data not available";

					// The fetch runs on the worker thread; only parsing and binding are posted to
					// the UI thread.
					string jsonStr = Data.getProductContentSpec(cc, ProductHashedId);
					RunOnUiThread (() => {

						string image = this.Intent.GetStringExtra ("Image") ?? "Data not available";

						ProductContentSpecList = new List<ProductContentSpecItem> ();

						// A parse failure is caught and leaves the empty list, so no adapter is
						// set.
						try
						{
							ProductContentSpecList = JsonConvert.DeserializeObject<List<ProductContentSpecItem>>(jsonStr);
						}
						catch (Exception e) {
							string test = e.Message;
						}

						listView = (ListView)FindViewById(Resource.Id.specList);

						// DeserializeObject can return null, for example for JSON "null", so both
						// null and empty skip binding.
						if(ProductContentSpecList != null && ProductContentSpecList.Count() >0 ){

							// Only the first row gets an image, rewritten from its "48" to "300"
							// variant, e.g. "a_48.jpg" becomes "a_300.jpg".
							ProductContentSpecList[0].image = image.Replace("48.png", "300.png").Replace("48.jpg", "300.jpg");
							listView.Adapter = new ProductContentSpecAdapter(this, ProductContentSpecList);

						}

					});
					// Posted after the binding callback, so the progress bar hides once the list
					// is set.
					RunOnUiThread (() => {
						(FindViewById<ProgressBar>(Resource.Id.progressBar)).Visibility = ViewStates.Gone;
					});
				});

			} else {
				// Without a network the progress bar is never shown and the list stays empty.
				Toast.MakeText (this, this.Resources.GetString (Resource.String.no_internet_connection), ToastLength.Long).Show ();
			}
		}

		public override bool OnOptionsItemSelected (IMenuItem item){

			ISharedPreferences pref = PreferenceManager.GetDefaultSharedPreferences (this);
			ISharedPreferencesEditor editor = pref.Edit ();

			switch (item.ItemId) {
			case Android.Resource.Id.Home:
				Finish ();
				return true;
			case Resource.Id.action_about:
				ga.eventTracking (this, ActionBar.Title, userName, "Click", "About"); 
				Intent aboutIntent = new Intent (this, typeof(AboutActivity)); 
				aboutIntent.SetFlags (ActivityFlags.SingleTop); 
				this.StartActivity (aboutIntent); 
				return true; 
			// Commit is synchronous, so the keys are removed before the process is killed.
			case Resource.Id.action_exit:
				ga.eventTracking (this, ActionBar.Title, userName, "Click", "Exit"); 
				editor.Remove ("UserSessionKey"); 
				editor.Remove ("Country");
				editor.Remove ("PasswordEncryption");
				editor.Commit (); Android.OS.Process.KillProcess (Android.OS.Process.MyPid()); 
				return true; 
			case Resource.Id.action_logout:
				ga.eventTracking (this, ActionBar.Title, userName, "Click", "Logout"); 
				editor.Remove ("UserSessionKey"); 
				editor.Remove ("Country");
				editor.Remove ("PasswordEncryption");
				// Apply is enough because the process keeps running; MainActivity then becomes the
				// root of a new task.
				editor.Apply (); 
				Intent mainIntent = new Intent (this, typeof(MainActivity)); 
				mainIntent.SetFlags (ActivityFlags.ClearTask | ActivityFlags.NewTask); 
				this.StartActivity (mainIntent); 
				Finish (); 
				return true; 
			default:
				return base.OnOptionsItemSelected (item);
			}
		}

		public override bool OnCreateOptionsMenu (IMenu menu)
		{
			ISharedPreferences pref = PreferenceManager.GetDefaultSharedPreferences (this);
			string UserSessionKey = pref.GetString ("UserSessionKey", null);
			if (UserSessionKey != null && UserSessionKey != "") {
				MenuInflater.Inflate (Resource.Menu.product_activity, menu);
			} else {
				MenuInflater.Inflate (Resource.Menu.product_activity_login, menu);
			}
			// Both menu resources must contain action_search, because the action view is looked up
			// without a null check.
			searchView = (SearchView)menu.FindItem (Resource.Id.action_search).ActionView;
			searchView.SetOnQueryTextListener (this); 
			return true; }


		public bool OnQueryTextSubmit (string keyword){ 
			// The search view is collapsed and loses focus before the search screen opens.
			searchView.SetIconifiedByDefault (true); searchView.ClearFocus(); 
			ga.eventTracking (this, "BriveriaProducts/Spec/Search", userName, "Input", keyword); 
			Intent searchIntent = new Intent (this, typeof(ProductSearchActivity)); 
			searchIntent.PutExtra ("Keyword", keyword); 
			this.StartActivity (searchIntent); 
			return true; 
		}

		public bool OnQueryTextChange (string newText){
			// Returning false leaves text changes to the SearchView's default handling.
			return false; 
		}

		protected override void OnResume(){
			base.OnResume ();

			// Screen and timing events use different names here; elapsed time is measured from
			// OnCreate on every resume.
			ga.screenTracking (this, "BriveriaProductsSpec", userName);
			DateTime contentLoaded = DateTime.Now;
			ga.timingTracking (this, "BriveriaProducts/Category/Spec", userName, startTime, contentLoaded, "Load", null);
		}

	}

	class ProductContentSpecAdapter : BaseAdapter<ProductContentSpecItem> {

		List<ProductContentSpecItem> items;
		Activity context;

		public ProductContentSpecAdapter(Activity context, List<ProductContentSpecItem> items)
		{
			this.context = context;
			this.items = items;
		}

		public override long GetItemId(int position)
		{
			return position;
		}

		public override ProductContentSpecItem this[int position]
		{
			get { return items[position]; }
		}

		public override int Count
		{
			get { return items.Count; }
		}

		public override View GetView(int position, View convertView, ViewGroup parent)
		{
			ProductContentSpecItem item = items[position];

			View view = convertView; // re-use an existing view, if one is available
			if (view == null) // otherwise create a new one
				view = context.LayoutInflater.Inflate(Resource.Layout.productSpecItem, null);

			// name and spec may be absent in the JSON, so each text is set only when its object
			// exists.
			if ((item.name) != null) {
				view.FindViewById<TextView>(Resource.Id.specName).Text = (item.name).cdata;
			}

			if((item.spec) != null) {
				view.FindViewById<TextView>(Resource.Id.specContent).Text = (item.spec).cdata;
			}

			// Only the first item has an image set by the activity; other rows pass their image
			// value as it is.
			view.FindViewById<ImageView>(Resource.Id.specThumb).SetUrlDrawable(item.image);

			return view;
		}

	}

	/// <summary>
	/// The JSON gives name and spec as objects holding a cdata string; image is filled in by the
	/// activity, not by the JSON.
	/// </summary>
	class ProductContentSpecItem
	{
		public string ID { get; set; }
		public Name name { get; set; }
		public Spec spec { get; set; }
		public string image { get; set; }
	}

	public class Name
	{
		public string cdata { get; set; }
	}

	public class Spec
	{
		public string cdata { get; set; }
	}
}
