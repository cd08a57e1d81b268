/*
 * Calls Data.AGP once, in the constructor, and turns each returned AGPItem into a pager tab titled
 * by its product, with one AGPDetailFragment per item; titles in Content and items in datas share
 * indexes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Android.Content.Res;
using Android.Support.V4.App;
using Android.Support.V4.View;
using Android.OS;
using Newtonsoft.Json;
using CydaTec.Fragments;
using Java.Lang;

namespace CydaTec.Adapters
{

    class AGPAdapter : FragmentPagerAdapter
    {
        /// <summary>
        /// Static, so each new adapter replaces the titles seen by any other instance.
        /// </summary>
        private static string[] Content;
        private List<AGPItem> datas;

        public AGPAdapter(FragmentManager fm, string sessionKey)
            : base(fm)
        {
            // No tabs until the reply is read: a failed request or parse gives none.
            Content = new string[0];
            try
            {
                string[] data = Data.AGP(sessionKey);
                ArrayList temp = new ArrayList();

                // Only a first element of "0" is read as success, with the JSON list at index 2;
                // anything else leaves zero tabs.
                if (data[0].Equals("0"))
                {
                    datas = JsonConvert.DeserializeObject<List<AGPItem>>(data[2]);

                    foreach (AGPItem item in datas)
                    {
                        temp.Add(item.product);
                    }
                }

                Content = (string[])temp.ToArray(typeof(string));
            }
            catch (System.Exception e)
            {
                string msg = e.Message;
            }
        }

        public override int Count
        {
            get { return Content.Length; }
        }

        public override Fragment GetItem(int index)
        {
            return new AGPDetailFragment(datas[index]);
        }

        public override ICharSequence GetPageTitleFormatted(int position)
        {
            // Modulo keeps the position inside the title array; titles are upper-cased.
            return new Java.Lang.String(Content[position % Content.Length].ToUpper());
        }
    }
}
