/*
 * Sends Google Analytics screen views, events, exceptions and timings, all under the single
 * property id read from Data.GAID. getTracker keeps one cached Tracker per TrackerName in an
 * instance dictionary. The other tracking methods do not use that cache. Each one gets the
 * GoogleAnalytics instance for the given context and creates a fresh tracker. It then stamps the
 * user id into "&uid" and turns on advertising-id collection, automatic activity tracking and
 * exception reporting. Most of them then send a single hit. Every such call overwrites the static
 * googleAnalyticsInstance and tracker fields, which all instances share.
 */
using System;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Gms.Analytics;
using Android.Gms.Common;
using System.Collections.Generic;

namespace CydaTec
{
	public class GoogleAnalyticsTracker : Android.App.Application
	{
		/// <summary>
		/// These values only select a slot in getTracker's cache; all of them produce a tracker on
		/// the same GAID.
		/// </summary>
		public enum TrackerName         
		{
			APP_TRACKER = 0, 
			GLOBAL_TRACKER, 
			ECOMMERCE_TRACKER, 
		}

		static GoogleAnalytics googleAnalyticsInstance;
		static Tracker tracker;
		/// <summary>
		/// Read once, when the type is first initialised, so a later change to Data.GAID is not
		/// seen here.
		/// </summary>
		static string GAID = Data.GAID;

		Dictionary<TrackerName, Tracker> mTrackers = new Dictionary<TrackerName, Tracker>();

		public GoogleAnalyticsTracker()
		{

		}

		public Tracker getTracker(TrackerName trackerId)
        {

            // The first request for a name creates the tracker; later requests for that name
            // return the same object.
            if (!mTrackers.ContainsKey(trackerId))
            {

                GoogleAnalytics analytics = GoogleAnalytics.GetInstance(this);
                // Every branch of this conditional calls NewTracker(GAID), so trackerId only
                // decides which cache entry is filled.
                Tracker t = (trackerId == TrackerName.GLOBAL_TRACKER) ? analytics.NewTracker(GAID) :
                            (trackerId == TrackerName.GLOBAL_TRACKER) ? analytics.NewTracker(GAID) :
                            analytics.NewTracker(GAID);

                mTrackers.Add(trackerId, t);
            }

            return mTrackers[trackerId];
        }

		/// <summary>
		/// Screens the tracking.
		/// </summary>
		/// <param name="activity">Activity.</param>
		/// <param name="uid">認証キー</param>
		public static void screenTracking(Activity activity, string uid)
		{
			// This static overload names the screen after the activity's Java class simple name in
			// brackets, for example "[MainActivity]". The instance overload below uses
			// fragmentName as given.
			googleAnalyticsInstance = GoogleAnalytics.GetInstance(activity);
			tracker = googleAnalyticsInstance.NewTracker (GAID);
 
            // "&uid" is the Measurement Protocol user-id parameter. It is set before Send so that
            // the hit carries it.
            tracker.Set("&uid", uid);
			tracker.SetScreenName ("[" + activity.Class.SimpleName + "]");
       
			tracker.EnableAdvertisingIdCollection (true);
			tracker.EnableAutoActivityTracking (true);
			tracker.EnableExceptionReporting (true);

			// The builder adds no fields of its own; the screen name set on the tracker above goes
			// out with the hit.
			var screenViewBuilder = new Android.Gms.Analytics.HitBuilders.ScreenViewBuilder ();

			tracker.Send (screenViewBuilder.Build ());
		}

		public void screenTracking(Activity activity, string fragmentName, string uid)
		{
			googleAnalyticsInstance = GoogleAnalytics.GetInstance(activity);
			tracker = googleAnalyticsInstance.NewTracker (GAID);

            tracker.Set("&uid", uid);
			tracker.SetScreenName (fragmentName);

			tracker.EnableAdvertisingIdCollection (true);
			tracker.EnableAutoActivityTracking (true);
			tracker.EnableExceptionReporting (true);

            var screenViewBuilder = new Android.Gms.Analytics.HitBuilders.ScreenViewBuilder();

			tracker.Send (screenViewBuilder.Build());
		}

		public void eventTracking(Context activity, string fragmentName, string uid, string action, string label)
		{
			googleAnalyticsInstance = GoogleAnalytics.GetInstance(activity);
			tracker = googleAnalyticsInstance.NewTracker (GAID);

            tracker.Set("&uid", uid);

			tracker.EnableAdvertisingIdCollection (true);
			tracker.EnableAutoActivityTracking (true);
            tracker.EnableExceptionReporting(true);

			var eventBuilder = new Android.Gms.Analytics.HitBuilders.EventBuilder ();

			// The category is the screen or fragment name. The push receiver, for example, sends
			// category "Push", action "Receive" or "Click", and the notification title as the
			// label.
			tracker.Send (eventBuilder
			              .SetCategory (fragmentName)
			              .SetAction (action)
			              .SetLabel(label)
			              .Build()
			              );
		}

		public void exceptionTracking(Activity activity, string fragmentName, string uid, string description, bool fatal)
		{
			// Any exception thrown while reporting is caught and dropped, so this call never
			// throws into the caller.
			try {
				googleAnalyticsInstance = GoogleAnalytics.GetInstance(activity);
				tracker = googleAnalyticsInstance.NewTracker (GAID);

                tracker.Set("&uid", uid);

                tracker.EnableAdvertisingIdCollection(true);
                tracker.EnableAutoActivityTracking(true);
                tracker.EnableExceptionReporting(true);

                var exceptionBuilder = new Android.Gms.Analytics.HitBuilders.ExceptionBuilder();

                // Joined with a slash, so "News" and "Timeout" are reported as "News/Timeout".
                tracker.Send(exceptionBuilder
                             .SetDescription(fragmentName + "/" + description)
                             .SetFatal(fatal)
							 .Build()
						 );
			}
			catch {
				
			}

		}

		public void sessionTracking(Activity activity, string fragmentName, string uid, string action, string label)
		{
			googleAnalyticsInstance = GoogleAnalytics.GetInstance(activity);
			tracker = googleAnalyticsInstance.NewTracker (GAID);

            tracker.Set("&uid", uid);
			tracker.EnableAdvertisingIdCollection (true);
			tracker.EnableAutoActivityTracking (true);
			tracker.EnableExceptionReporting (true);

            var appViewBuilder = new Android.Gms.Analytics.HitBuilders.AppViewBuilder();
		}

		public void timingTracking(Activity activity, string fragmentName, string uid, DateTime startTime, DateTime endTime, string name, string label)
		{
			googleAnalyticsInstance = GoogleAnalytics.GetInstance(activity);
			tracker = googleAnalyticsInstance.NewTracker (GAID);

            tracker.Set("&uid", uid);
			tracker.EnableAdvertisingIdCollection (true);
			tracker.EnableAutoActivityTracking (true);
			tracker.EnableExceptionReporting (true);

			// The value is the elapsed time in milliseconds, truncated by the long cast. A start
			// of 10:00:00.000 and an end of 10:00:01.250 give 1250; an end before the start gives
			// a negative value.
			var endTimeResult = endTime - startTime;
			var timingBuilder = new Android.Gms.Analytics.HitBuilders.TimingBuilder ();

			tracker.Send (timingBuilder
			              .SetCategory (fragmentName)
			              .SetValue ((long)endTimeResult.TotalMilliseconds)
			              .SetVariable(name)
			              .SetLabel(label)
			              .Build()
			              );
		}
	}
}
