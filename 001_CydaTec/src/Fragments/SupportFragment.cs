/*
 * Builds the support-request form: a spinner of request types fetched from the server, subject and
 * message fields, and a send button that confirms before submitting. OnCreateView only inflates
 * and stores the layout. OnActivityCreated then hands it to ProgressFragment as ContentView, reads
 * the session key, account country and user name from preferences, fetches the types, wires the
 * controls and schedules the content to be shown. Sending maps the chosen type name back to its
 * guid and calls Data.insertSupport. It opens SupportSendActivity on success and reports the
 * failure message to analytics otherwise. Accounts whose country code is not tw get the send
 * section hidden.
 */
using Android.OS;
using Android.App;
using Android.Views;
using Android.Content;
using Android.Widget;
using Android.Preferences;
using Android.Support.V4.App;

using CydaTec.Fragments;
using System;
using System.Web;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace CydaTec.Fragments
{
    class SupportFragment : ProgressFragment
    {
        /// <summary>
        /// Inflated in OnCreateView but only installed as ContentView in OnActivityCreated, after
        /// the base view exists.
        /// </summary>
        Android.Views.View m_ContentView;
        GoogleAnalyticsTracker ga = new GoogleAnalyticsTracker();
        /// <summary>
        /// Server-supplied request types. Spinner positions and the type-to-guid lookup both depend
        /// on this list, which stays null if the fetch fails or the device is offline.
        /// </summary>
        List<SupportTypeItem> datas;

        string accountCountryCode = string.Empty;
        string phoneCountryCode = string.Empty;
        string userName = string.Empty;

        DateTime startTime;

        private void ShowContentRunnable()
        {
            // Runs through m_Handler, so the switch to the content view happens on a later
            // message-loop turn.
            ContentShown = true;

        }
        Android.OS.Handler m_Handler = new Android.OS.Handler();

        public SupportFragment()
        {
            RetainInstance = true;
        }

        public override Android.Views.View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            HasOptionsMenu = true;
            base.OnCreateView(inflater, container, savedInstanceState);
            Android.Views.View view = inflater.Inflate(Resource.Layout.support_edit, null);

            m_ContentView = view;

            // The base view is the one returned. The inflated layout reaches the screen later
            // through ContentView.
            return base.OnCreateView(inflater, container, savedInstanceState);
        }

        public override void OnActivityCreated(Bundle savedInstanceState)
        {
            base.OnActivityCreated(savedInstanceState);


            ContentView = m_ContentView;
            SetEmptyText(Resource.String.supportLoadData);
            ISharedPreferences preferences = PreferenceManager.GetDefaultSharedPreferences(Activity);
            string UserSessionKey = preferences.GetString("UserSessionKey", null);
            accountCountryCode = preferences.GetString("CountryCode", null);
            phoneCountryCode = Java.Util.Locale.Default.Country;
            userName = preferences.GetString("UserName", null);

            if (Data.checkNetwork(Activity))
            {
                try
                {
                    string[] Result = Data.getSupportType(UserSessionKey);
                    // Element 2 of the reply holds the JSON array of types. Any failure here is
                    // swallowed and leaves datas null.
                    datas = JsonConvert.DeserializeObject<List<SupportTypeItem>>(Result[2]);
                }
                catch (System.Exception e)
                {

                }
            }
            else
            {
                Toast.MakeText(Activity, Resources.GetString(Resource.String.networkFailMain), ToastLength.Short).Show(); 
            }


            try
            {
                List<string> list = new List<string>();
                // With datas null this throws, and the outer catch skips wiring the spinner and
                // button, yet ObtainData still shows the form.
                foreach (SupportTypeItem item in datas)
                {
                    list.Add(item.type);
                }
                var adapter = new Android.Widget.ArrayAdapter<string>(Activity, Android.Resource.Layout.SimpleSpinnerItem, list);
                adapter.SetDropDownViewResource(Android.Resource.Layout.SimpleSpinnerDropDownItem);
                Spinner Type = ContentView.FindViewById<Spinner>(Resource.Id.spType);
                Type.Adapter = adapter;
                Type.ItemSelected += (s, e) =>
                {
                    var select = datas[e.Position];
                };

                Button sendSupport = ContentView.FindViewById<Button>(Resource.Id.btnSendSpt);
                sendSupport.Click += delegate
                {
                    if (Data.checkNetwork(Activity))
                    {

                        string SupportType = ContentView.FindViewById<Spinner>(Resource.Id.spType).SelectedItem.ToString();
                    // Finds the first type whose display name equals the selected text, so two
                    // types with the same name both map to the first one's guid.
                    string SupportTypeGuid = datas.Find(delegate(SupportTypeItem st) { return st.type == SupportType; }).guid.ToString();
                    

                        // Subject and message are captured when Send is tapped, so edits made
                        // while the dialog is open are not sent.
                        string SupportSubject = ContentView.FindViewById<TextView>(Resource.Id.txtSubject).Text;
                        string SupportContent = ContentView.FindViewById<TextView>(Resource.Id.txtMessage).Text;

                        string[] results = null;

                        AlertDialog.Builder spCaseAlert = new AlertDialog.Builder(Activity);
                        spCaseAlert.SetMessage(Resources.GetString(Resource.String.SupportConfirm));
                        // Not cancelable, so the dialog closes only through OK or Cancel.
                        spCaseAlert.SetCancelable(false);
                        spCaseAlert.SetPositiveButton(Resources.GetString(Resource.String.OK), delegate
                        {
                            ga.eventTracking(Activity, "Support", userName, "Click", "Send");

                            results = Data.insertSupport(UserSessionKey, SupportTypeGuid, SupportSubject, SupportContent);

                            // Element 0 equal to "0" means the request was created. For any other
                            // code, element 1 is sent to exception tracking as the description.
                            if (results[0].Equals("0"))
                            {
                                //發起線上客服成功
                                Intent i = new Intent(Activity, typeof(SupportSendActivity));
                                i.PutExtra("SupportSubject", SupportSubject);
                                i.PutExtra("SupportContent", SupportContent);
                                StartActivity(i);
                            }
                            else
                            {
                                //發起線上客服失敗
                                ga.exceptionTracking(Activity, "Support", userName, results[1], true);
                            }

                        });
                        // Cancel does nothing beyond closing the dialog.
                        spCaseAlert.SetNegativeButton(Resources.GetString(Resource.String.Cancel), delegate { return; });
                        spCaseAlert.Show();
                    }
                    else
                    {
                        Toast.MakeText(Activity, Resources.GetString(Resource.String.networkFailMain), ToastLength.Short).Show(); 
                    }
                };

                // A null account country code throws here and is swallowed, but only after the
                // spinner and button have been wired.
                if (!accountCountryCode.ToLower().Equals("tw"))
                {
                    View.FindViewById<TextView>(Resource.Id.txtCountry).TextSize = 16;
                    View.FindViewById<LinearLayout>(Resource.Id.layoutSPCaseSend).Visibility = ViewStates.Gone;
                }
            }
            catch (System.Exception ee)
            {

            }

            ObtainData();

        }


        public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
        {
            inflater.Inflate(Resource.Menu.CourseSearch, menu);
        }

        public override void OnDestroyView()
        {
            base.OnDestroyView();
            // Removes a still-pending show callback so it cannot fire after the view is gone.
            m_Handler.RemoveCallbacks(ShowContentRunnable);
        }

        private void ObtainData()
        {
            ContentShown = false;
            // A zero delay still defers the show until after OnActivityCreated returns.
            m_Handler.PostDelayed(ShowContentRunnable, 0);
        }

        public override void OnCreate(Bundle SavedInstanceState)
        {
            base.OnCreate(SavedInstanceState);
            // OnResume reports elapsed time from this stamp. With RetainInstance it is set once
            // per instance.
            startTime = System.DateTime.Now;
        }

        public override void OnResume()
        {
            base.OnResume();
            ga.screenTracking(this.Activity, "Support", userName);
            DateTime endTime = System.DateTime.Now;

            ga.timingTracking(Activity, "Support", userName, startTime, endTime, "Load", null);
        }
    }
}
