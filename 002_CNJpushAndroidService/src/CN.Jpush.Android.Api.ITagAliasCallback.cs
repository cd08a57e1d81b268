using System;
using Android.Runtime;

namespace CN.Jpush.Android.Api {
	// Binding of the interface cn.jpush.android.api.TagAliasCallback, in the style of the generated
	// code beside it. The app passes only null, so none of its methods is bound here.
	[global::Android.Runtime.Register ("cn/jpush/android/api/TagAliasCallback", DoNotGenerateAcw=true)]
	public partial interface ITagAliasCallback : IJavaObject {
	}
}
