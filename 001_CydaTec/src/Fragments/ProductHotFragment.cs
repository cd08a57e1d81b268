/*
 * Loads the product list for the device locale's country, binds it to a grid and opens a product's
 * detail screen on tap. OnCreateView fetches and deserializes the list only when the network is
 * up. It then attaches the adapter and click handler only if the list is non-empty. Taps pass the
 * tapped item's name, hashed id and web path to ProductContentActivity, reading by the same
 * position the adapter uses.
 */
using System;

using Android.OS;
using Android.App;
using Android.Views;
using Android.Widget;
using Android.Content;
using Android.Support.V4.App;
using Android.Database.Sqlite;
using Android.Database;

using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Java.Util;

namespace CydaTec.Fragments
{
    public class ProductHotFragment : Android.Support.V4.App.Fragment
    {
        List<ProductListItem> ProductListList;

        public ProductHotFragment()
        {
            // Keeps the instance across configuration changes. The list is fetched again whenever
            // the view is recreated.
            RetainInstance = true;
        }

        public override Android.Views.View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);
            Android.Views.View view = inflater.Inflate(Resource.Layout.GridViewList, null);
            GridView grid = view.FindViewById<GridView>(Resource.Id.gridview);

            if (Data.checkNetwork(Activity))
            {
                loadHotProductData();
            }
            else
            {
                Toast.MakeText(Activity, Resources.GetString(Resource.String.networkFailMain), ToastLength.Short).Show(); 
            }

            if (ProductListList != null && ProductListList.Count > 0)
            {
                grid.Adapter = new ProductListAdapter(Activity, ProductListList);
                grid.ItemClick += GridOnItemClick;
            }

            return view;
        }

        private void GridOnItemClick(object sender, AdapterView.ItemClickEventArgs itemClickEventArgs)
        {
            if (Data.checkNetwork(Activity))
            {
                Intent intent = new Intent(Activity, typeof(ProductContentActivity));
                intent.PutExtra("ProductName", ProductListList.ElementAt<ProductListItem>(itemClickEventArgs.Position).ProductName);
                intent.PutExtra("ProductHashedId", ProductListList.ElementAt<ProductListItem>(itemClickEventArgs.Position).ProductHashedId);
                intent.PutExtra("WebPath", ProductListList.ElementAt<ProductListItem>(itemClickEventArgs.Position).webpath);
                StartActivity(intent); 
            }
            else
            {
                Toast.MakeText(Activity, Resources.GetString(Resource.String.networkFailMain), ToastLength.Short).Show(); 
            }
        }



        public void loadHotProductData()
        {
            string CountryCode = Java.Util.Locale.Default.Country;
            // The empty second argument is passed as given, and the JSON reply is parsed into
            // ProductListList.
            string Result = Data.getProductList(CountryCode, "");

            try
            {
                ProductListList = JsonConvert.DeserializeObject<List<ProductListItem>>(Result);
            }
            catch (System.Exception ex)
            {
                string s = ex.Message;
            }
        }
    }
}
