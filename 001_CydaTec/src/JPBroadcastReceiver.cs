/*
 * Handles JPush broadcasts according to the intent action. A custom message is only logged. A
 * delivered notification is logged and reported as a "Receive" analytics event. An opened
 * notification is reported as "Click" and then routed. Routing checks the session key saved in the
 * default shared preferences. When a key is present and the notification's extra marks it as news,
 * the article screen opens with that notification's title and Guid. When there is no key, the main
 * activity opens instead.
 */
using System;
using System.Text;

using Android.App;
using Android.Content;
using Android.Media;
using Android.OS;
using Android.Util;

using Newtonsoft.Json;

namespace CydaTec
{
	[BroadcastReceiver]
	public class JPBroadcastReceiver : BroadcastReceiver
	{	
		/// <summary>
		/// Only eventTracking is called on this object, and it takes its context from the call.
		/// </summary>
		GoogleAnalyticsTracker ga = new GoogleAnalyticsTracker();

		string extra = string.Empty;
		string title = string.Empty;

		public override void OnReceive(Context context, Android.Content.Intent intent)
		{
			string action = intent.Action;

			string reg = string.Empty;

			var prefs = Android.Preferences.PreferenceManager.GetDefaultSharedPreferences(context);
			// Both values are null when nothing has been saved, and account is then sent to
			// analytics as a null user id.
			var account = prefs.GetString("UserName", null);
			var authKey = prefs.GetString("UserSessionKey", null);

			int notificationId = 0;

			if (action.Equals(CN.Jpush.Android.Api.JPushInterface.ActionRegistrationId))
			{
				reg = intent.GetStringExtra(CN.Jpush.Android.Api.JPushInterface.ExtraRegistrationId);
			}

			Bundle bundle = intent.Extras;

			if (action.Equals(CN.Jpush.Android.Api.JPushInterface.ActionMessageReceived))
			{
				//自定義推送訊息
				Android.Util.Log.Debug("JPBroadcastReceiver", "接收到推送下來的自定義消息: " + bundle.GetString(CN.Jpush.Android.Api.JPushInterface.ExtraMessage));
			}
			else if (action.Equals(CN.Jpush.Android.Api.JPushInterface.ActionNotificationReceived))
			{
				//通知推送訊息
				extra = bundle.GetString(CN.Jpush.Android.Api.JPushInterface.ExtraExtra);
				title = bundle.GetString(CN.Jpush.Android.Api.JPushInterface.ExtraAlert);

				Android.Util.Log.Debug("JPBroadcastReceiver", "接收到推送下來的通知");
				// GetInt returns 0 when the bundle has no notification id.
				notificationId = bundle.GetInt(CN.Jpush.Android.Api.JPushInterface.ExtraNotificationId);

				Log.Debug("JPBroadcastReceiver", "接收到推送下來的通知的ID: " + notificationId);
				Log.Debug("JPBroadcastReceiver", "接收到推送下來的通知的Extra: " + extra);
				Log.Info("JPBroadcastReceiver", bundle.GetString(CN.Jpush.Android.Api.JPushInterface.ExtraAlert));

				ga.eventTracking(context, "Push", account, "Receive", title);
			}
			else if (CN.Jpush.Android.Api.JPushInterface.ActionNotificationOpened.Equals(intent.Action))
			{
				//通知推送訊息
				Android.Util.Log.Debug("JPBroadcastReceiver", "用戶點擊打開了通知");

				extra = bundle.GetString(CN.Jpush.Android.Api.JPushInterface.ExtraExtra);
				title = bundle.GetString(CN.Jpush.Android.Api.JPushInterface.ExtraAlert);

				ga.eventTracking(context, "Push", account, "Click", title);

				// The extra is a JSON object whose keys map to JPushExtraItem, e.g.
				// {"MsgType":"News","Guid":"…","OrgTitle":"…"}. A notification without one, or
				// without a type, opens no article.
				JPushExtraItem extraObject = JsonConvert.DeserializeObject<JPushExtraItem>(extra ?? "") ?? new JPushExtraItem();

                // A null key and an empty key are both treated as having no session.
                if (authKey != null && authKey != "")
                {
                    // Upper-casing makes the match case-insensitive, so "news" and "News" both
                    // qualify. A null type becomes "" and opens nothing.
                    if ((extraObject.MsgType ?? "").ToUpper().Equals("NEWS"))
                    {
                        Intent newsContent = new Intent(context, typeof(NewsContentActivity));
                        newsContent.PutExtra("Title", extraObject.OrgTitle);
                        newsContent.PutExtra("Guid", extraObject.Guid);
                        // NewTask is needed because the receiver's context is not an activity.
                        newsContent.SetFlags(ActivityFlags.NewTask);
                        context.StartActivity(newsContent);
                    }
                }
                else
                {
                    // Without a session the main activity opens, whatever the message type.
                    Intent loginActivity = new Intent(context, typeof(MainActivity));
					loginActivity.SetFlags(ActivityFlags.NewTask);
                    context.StartActivity(loginActivity);
                }
			}
		}
	}

	/// <summary>
	/// Json.NET fills these from JSON keys of the same name, matching case-insensitively by
	/// default. Keys missing from the extra leave their property null.
	/// </summary>
	class JPushExtraItem
	{
		public string Guid { get; set; }

		public string MsgType { get; set; }

		public string OrgTitle { get; set; }
	}
}
