using System;
using System.Collections.Generic;
using Android.Runtime;

namespace CN.Jpush.Android.Service {
	// Metadata.xml XPath class reference: path="/api/package[@name='cn.jpush.android.service']/class[@name='SisInfo']"
	[global::Android.Runtime.Register ("cn/jpush/android/service/SisInfo", DoNotGenerateAcw=true)]
	public partial class SisInfo : global::Java.Lang.Object {
		/// <summary>
		/// Cached global class reference, filled by the first FindClass call and reused after that,
		/// so the class lookup by name happens only once per process.
		/// </summary>
		internal static IntPtr java_class_handle;

		/// <summary>
		/// The new modifier hides the base class's class_ref. Every method ID in this type is
		/// resolved against this class, not against java.lang.Object.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("cn/jpush/android/service/SisInfo", ref java_class_handle);
			}
		}

		/// <summary>
		/// The runtime compares ThresholdClass and ThresholdType with the runtime type to choose
		/// between virtual and nonvirtual Java dispatch.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (SisInfo); }
		}

		/// <summary>
		/// Used by the runtime to wrap an existing Java instance. The transfer flag says whether
		/// this wrapper takes over the JNI reference it is given.
		/// </summary>
		protected SisInfo (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		static IntPtr id_ctor;
		// Metadata.xml XPath constructor reference: path="/api/package[@name='cn.jpush.android.service']/class[@name='SisInfo']/constructor[@name='SisInfo' and count(parameter)=0]"
		[global::Android.Runtime.Register (".ctor", "()V", "")]
		public unsafe SisInfo () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A nonzero handle means the Java peer already exists, for example when the object is
			// activated from the Java side. Creating a second Java instance here would orphan that
			// peer.
			if (Handle != IntPtr.Zero)
				return;

			try {
				// A managed subclass must be created through its own generated Java class, not
				// SisInfo's. Only then do Java calls reach the managed overrides.
				if (GetType () != typeof (SisInfo)) {
					SetHandle (
							JNIEnv.StartCreateInstance (GetType (), "()V"),
							JniHandleOwnership.TransferLocalRef);
					// StartCreateInstance only allocates the object, and FinishCreateInstance runs
					// the Java constructor. The handle is set in between so that callbacks made
					// during construction can find this wrapper.
					JNIEnv.FinishCreateInstance (Handle, "()V");
					return;
				}

				// The constructor ID is looked up once and cached. Method IDs stay valid as long
				// as the class is loaded.
				if (id_ctor == IntPtr.Zero)
					id_ctor = JNIEnv.GetMethodID (class_ref, "<init>", "()V");
				SetHandle (
						JNIEnv.StartCreateInstance (class_ref, id_ctor),
						JniHandleOwnership.TransferLocalRef);
				JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor);
			} finally {
			}
		}

		/// <summary>
		/// Holds the delegate so it is created once and stays rooted. If it were collected, Java
		/// would call into a freed thunk.
		/// </summary>
		static Delegate cb_isInvalidSis;
#pragma warning disable 0169
		static Delegate GetIsInvalidSisHandler ()
		{
			if (cb_isInvalidSis == null)
				cb_isInvalidSis = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_IsInvalidSis);
			return cb_isInvalidSis;
		}

		/// <summary>
		/// Entry point used when Java calls isInvalidSis on an instance whose managed type
		/// overrides it. DoNotTransfer is used because the JNI frame still owns native__this.
		/// </summary>
		static bool n_IsInvalidSis (IntPtr jnienv, IntPtr native__this)
		{
			global::CN.Jpush.Android.Service.SisInfo __this = global::Java.Lang.Object.GetObject<global::CN.Jpush.Android.Service.SisInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.IsInvalidSis;
		}
#pragma warning restore 0169

		static IntPtr id_isInvalidSis;
		public virtual unsafe bool IsInvalidSis {
			// Metadata.xml XPath method reference: path="/api/package[@name='cn.jpush.android.service']/class[@name='SisInfo']/method[@name='isInvalidSis' and count(parameter)=0]"
			[Register ("isInvalidSis", "()Z", "GetIsInvalidSisHandler")]
			get {
				if (id_isInvalidSis == IntPtr.Zero)
					id_isInvalidSis = JNIEnv.GetMethodID (class_ref, "isInvalidSis", "()Z");
				// The exact type uses normal virtual dispatch. A subclass calls SisInfo's Java
				// body nonvirtually, so that a base call from a managed override does not loop
				// back into that override. The nonvirtual method ID is looked up on every call and
				// is not cached.
				if (GetType () == ThresholdType)
					return JNIEnv.CallBooleanMethod  (Handle, id_isInvalidSis);
				else
					return JNIEnv.CallNonvirtualBooleanMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "isInvalidSis", "()Z"));
			}
		}

		static Delegate cb_getMainConnIp;
#pragma warning disable 0169
		static Delegate GetGetMainConnIpHandler ()
		{
			if (cb_getMainConnIp == null)
				cb_getMainConnIp = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetMainConnIp);
			return cb_getMainConnIp;
		}

		/// <summary>
		/// The returned string is a new local reference handed to the Java caller, and it is
		/// released when the JNI frame returns.
		/// </summary>
		static IntPtr n_GetMainConnIp (IntPtr jnienv, IntPtr native__this)
		{
			global::CN.Jpush.Android.Service.SisInfo __this = global::Java.Lang.Object.GetObject<global::CN.Jpush.Android.Service.SisInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.NewString (__this.MainConnIp);
		}
#pragma warning restore 0169

		static IntPtr id_getMainConnIp;
		public virtual unsafe string MainConnIp {
			// Metadata.xml XPath method reference: path="/api/package[@name='cn.jpush.android.service']/class[@name='SisInfo']/method[@name='getMainConnIp' and count(parameter)=0]"
			[Register ("getMainConnIp", "()Ljava/lang/String;", "GetGetMainConnIpHandler")]
			get {
				if (id_getMainConnIp == IntPtr.Zero)
					id_getMainConnIp = JNIEnv.GetMethodID (class_ref, "getMainConnIp", "()Ljava/lang/String;");
				// TransferLocalRef makes GetString free the local reference once it has copied the
				// characters. A null Java string yields null.
				if (GetType () == ThresholdType)
					return JNIEnv.GetString (JNIEnv.CallObjectMethod  (Handle, id_getMainConnIp), JniHandleOwnership.TransferLocalRef);
				else
					return JNIEnv.GetString (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getMainConnIp", "()Ljava/lang/String;")), JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate cb_getMainConnPort;
#pragma warning disable 0169
		static Delegate GetGetMainConnPortHandler ()
		{
			if (cb_getMainConnPort == null)
				cb_getMainConnPort = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetMainConnPort);
			return cb_getMainConnPort;
		}

		static int n_GetMainConnPort (IntPtr jnienv, IntPtr native__this)
		{
			global::CN.Jpush.Android.Service.SisInfo __this = global::Java.Lang.Object.GetObject<global::CN.Jpush.Android.Service.SisInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.MainConnPort;
		}
#pragma warning restore 0169

		static IntPtr id_getMainConnPort;
		public virtual unsafe int MainConnPort {
			// Metadata.xml XPath method reference: path="/api/package[@name='cn.jpush.android.service']/class[@name='SisInfo']/method[@name='getMainConnPort' and count(parameter)=0]"
			[Register ("getMainConnPort", "()I", "GetGetMainConnPortHandler")]
			get {
				if (id_getMainConnPort == IntPtr.Zero)
					id_getMainConnPort = JNIEnv.GetMethodID (class_ref, "getMainConnPort", "()I");
				if (GetType () == ThresholdType)
					return JNIEnv.CallIntMethod  (Handle, id_getMainConnPort);
				else
					return JNIEnv.CallNonvirtualIntMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getMainConnPort", "()I"));
			}
		}

		static Delegate cb_getOptionConnIp;
#pragma warning disable 0169
		static Delegate GetGetOptionConnIpHandler ()
		{
			if (cb_getOptionConnIp == null)
				cb_getOptionConnIp = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetOptionConnIp);
			return cb_getOptionConnIp;
		}

		/// <summary>
		/// Copies the managed list into a new Java list. Java sees a snapshot, so later changes to
		/// the managed list do not show up there.
		/// </summary>
		static IntPtr n_GetOptionConnIp (IntPtr jnienv, IntPtr native__this)
		{
			global::CN.Jpush.Android.Service.SisInfo __this = global::Java.Lang.Object.GetObject<global::CN.Jpush.Android.Service.SisInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return global::Android.Runtime.JavaList<string>.ToLocalJniHandle (__this.OptionConnIp);
		}
#pragma warning restore 0169

		static IntPtr id_getOptionConnIp;
		/// <summary>
		/// The wrapper returned here is backed by the Java list. Its contents come from whatever
		/// the Java method returned.
		/// </summary>
		public virtual unsafe global::System.Collections.Generic.IList<string> OptionConnIp {
			// Metadata.xml XPath method reference: path="/api/package[@name='cn.jpush.android.service']/class[@name='SisInfo']/method[@name='getOptionConnIp' and count(parameter)=0]"
			[Register ("getOptionConnIp", "()Ljava/util/List;", "GetGetOptionConnIpHandler")]
			get {
				if (id_getOptionConnIp == IntPtr.Zero)
					id_getOptionConnIp = JNIEnv.GetMethodID (class_ref, "getOptionConnIp", "()Ljava/util/List;");
				if (GetType () == ThresholdType)
					return global::Android.Runtime.JavaList<string>.FromJniHandle (JNIEnv.CallObjectMethod  (Handle, id_getOptionConnIp), JniHandleOwnership.TransferLocalRef);
				else
					return global::Android.Runtime.JavaList<string>.FromJniHandle (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getOptionConnIp", "()Ljava/util/List;")), JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate cb_getOptionConnPort;
#pragma warning disable 0169
		static Delegate GetGetOptionConnPortHandler ()
		{
			if (cb_getOptionConnPort == null)
				cb_getOptionConnPort = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetOptionConnPort);
			return cb_getOptionConnPort;
		}

		static IntPtr n_GetOptionConnPort (IntPtr jnienv, IntPtr native__this)
		{
			global::CN.Jpush.Android.Service.SisInfo __this = global::Java.Lang.Object.GetObject<global::CN.Jpush.Android.Service.SisInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return global::Android.Runtime.JavaList<global::Java.Lang.Integer>.ToLocalJniHandle (__this.OptionConnPort);
		}
#pragma warning restore 0169

		static IntPtr id_getOptionConnPort;
		/// <summary>
		/// Elements are Java.Lang.Integer and not int, because a java.util.List can hold only boxed
		/// objects. Unbox each element with IntValue().
		/// </summary>
		public virtual unsafe global::System.Collections.Generic.IList<global::Java.Lang.Integer> OptionConnPort {
			// Metadata.xml XPath method reference: path="/api/package[@name='cn.jpush.android.service']/class[@name='SisInfo']/method[@name='getOptionConnPort' and count(parameter)=0]"
			[Register ("getOptionConnPort", "()Ljava/util/List;", "GetGetOptionConnPortHandler")]
			get {
				if (id_getOptionConnPort == IntPtr.Zero)
					id_getOptionConnPort = JNIEnv.GetMethodID (class_ref, "getOptionConnPort", "()Ljava/util/List;");
				if (GetType () == ThresholdType)
					return global::Android.Runtime.JavaList<global::Java.Lang.Integer>.FromJniHandle (JNIEnv.CallObjectMethod  (Handle, id_getOptionConnPort), JniHandleOwnership.TransferLocalRef);
				else
					return global::Android.Runtime.JavaList<global::Java.Lang.Integer>.FromJniHandle (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getOptionConnPort", "()Ljava/util/List;")), JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// OriginSis is exposed the same way as MainConnIp, through a local string reference
		/// returned to Java.
		/// </summary>
		static Delegate cb_getOriginSis;
#pragma warning disable 0169
		static Delegate GetGetOriginSisHandler ()
		{
			if (cb_getOriginSis == null)
				cb_getOriginSis = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetOriginSis);
			return cb_getOriginSis;
		}

		static IntPtr n_GetOriginSis (IntPtr jnienv, IntPtr native__this)
		{
			global::CN.Jpush.Android.Service.SisInfo __this = global::Java.Lang.Object.GetObject<global::CN.Jpush.Android.Service.SisInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.NewString (__this.OriginSis);
		}
#pragma warning restore 0169

		static IntPtr id_getOriginSis;
		public virtual unsafe string OriginSis {
			// Metadata.xml XPath method reference: path="/api/package[@name='cn.jpush.android.service']/class[@name='SisInfo']/method[@name='getOriginSis' and count(parameter)=0]"
			[Register ("getOriginSis", "()Ljava/lang/String;", "GetGetOriginSisHandler")]
			get {
				if (id_getOriginSis == IntPtr.Zero)
					id_getOriginSis = JNIEnv.GetMethodID (class_ref, "getOriginSis", "()Ljava/lang/String;");
				if (GetType () == ThresholdType)
					return JNIEnv.GetString (JNIEnv.CallObjectMethod  (Handle, id_getOriginSis), JniHandleOwnership.TransferLocalRef);
				else
					return JNIEnv.GetString (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getOriginSis", "()Ljava/lang/String;")), JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate cb_configure;
#pragma warning disable 0169
		static Delegate GetConfigureHandler ()
		{
			if (cb_configure == null)
				cb_configure = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_Configure);
			return cb_configure;
		}

		/// <summary>
		/// Java calls this for a managed override of configure(). It has no return value and no
		/// reference to hand back.
		/// </summary>
		static void n_Configure (IntPtr jnienv, IntPtr native__this)
		{
			global::CN.Jpush.Android.Service.SisInfo __this = global::Java.Lang.Object.GetObject<global::CN.Jpush.Android.Service.SisInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.Configure ();
		}
#pragma warning restore 0169

		static IntPtr id_configure;
		// Metadata.xml XPath method reference: path="/api/package[@name='cn.jpush.android.service']/class[@name='SisInfo']/method[@name='configure' and count(parameter)=0]"
		[Register ("configure", "()V", "GetConfigureHandler")]
		public virtual unsafe void Configure ()
		{
			if (id_configure == IntPtr.Zero)
				id_configure = JNIEnv.GetMethodID (class_ref, "configure", "()V");
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_configure);
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "configure", "()V"));
		}

		/// <summary>
		/// Static methods cannot be overridden, so FromJson has no handler and always uses a direct
		/// static call.
		/// </summary>
		static IntPtr id_fromJson_Ljava_lang_String_;
		// Metadata.xml XPath method reference: path="/api/package[@name='cn.jpush.android.service']/class[@name='SisInfo']/method[@name='fromJson' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("fromJson", "(Ljava/lang/String;)Lcn/jpush/android/service/SisInfo;", "")]
		public static unsafe global::CN.Jpush.Android.Service.SisInfo FromJson (string p0)
		{
			if (id_fromJson_Ljava_lang_String_ == IntPtr.Zero)
				id_fromJson_Ljava_lang_String_ = JNIEnv.GetStaticMethodID (class_ref, "fromJson", "(Ljava/lang/String;)Lcn/jpush/android/service/SisInfo;");
			// The parameter string becomes a JNI local reference that this method owns. It must be
			// deleted in finally, even if the Java call throws.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			try {
				// The argument array lives on the stack. Its length and slot order must match the
				// JNI signature exactly.
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (native_p0);
				// The result wraps the returned local reference and takes ownership of it. A null
				// Java result gives null here.
				global::CN.Jpush.Android.Service.SisInfo __ret = global::Java.Lang.Object.GetObject<global::CN.Jpush.Android.Service.SisInfo> (JNIEnv.CallStaticObjectMethod  (class_ref, id_fromJson_Ljava_lang_String_, __args), JniHandleOwnership.TransferLocalRef);
				return __ret;
			} finally {
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		/// <summary>
		/// The string argument follows the same rule as FromJson: the local reference is created
		/// here and always deleted here.
		/// </summary>
		static IntPtr id_isValidIPV4_Ljava_lang_String_;
		// Metadata.xml XPath method reference: path="/api/package[@name='cn.jpush.android.service']/class[@name='SisInfo']/method[@name='isValidIPV4' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("isValidIPV4", "(Ljava/lang/String;)Z", "")]
		public static unsafe bool IsValidIPV4 (string p0)
		{
			if (id_isValidIPV4_Ljava_lang_String_ == IntPtr.Zero)
				id_isValidIPV4_Ljava_lang_String_ = JNIEnv.GetStaticMethodID (class_ref, "isValidIPV4", "(Ljava/lang/String;)Z");
			IntPtr native_p0 = JNIEnv.NewString (p0);
			try {
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (native_p0);
				bool __ret = JNIEnv.CallStaticBooleanMethod  (class_ref, id_isValidIPV4_Ljava_lang_String_, __args);
				return __ret;
			} finally {
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		static Delegate cb_parseAndSet_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetParseAndSet_Ljava_lang_String_Handler ()
		{
			if (cb_parseAndSet_Ljava_lang_String_ == null)
				cb_parseAndSet_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_ParseAndSet_Ljava_lang_String_);
			return cb_parseAndSet_Ljava_lang_String_;
		}

		/// <summary>
		/// DoNotTransfer is used because the string reference belongs to the calling Java frame,
		/// and freeing it here would free it twice.
		/// </summary>
		static void n_ParseAndSet_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::CN.Jpush.Android.Service.SisInfo __this = global::Java.Lang.Object.GetObject<global::CN.Jpush.Android.Service.SisInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.ParseAndSet (p0);
		}
#pragma warning restore 0169

		static IntPtr id_parseAndSet_Ljava_lang_String_;
		// Metadata.xml XPath method reference: path="/api/package[@name='cn.jpush.android.service']/class[@name='SisInfo']/method[@name='parseAndSet' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("parseAndSet", "(Ljava/lang/String;)V", "GetParseAndSet_Ljava_lang_String_Handler")]
		public virtual unsafe void ParseAndSet (string p0)
		{
			if (id_parseAndSet_Ljava_lang_String_ == IntPtr.Zero)
				id_parseAndSet_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "parseAndSet", "(Ljava/lang/String;)V");
			// The argument is converted before the dispatch choice, so both branches share one
			// local reference and one finally block.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			try {
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (native_p0);
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (Handle, id_parseAndSet_Ljava_lang_String_, __args);
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "parseAndSet", "(Ljava/lang/String;)V"), __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

	}
}
namespace CN.Jpush.Android.Helpers {
	// Metadata.xml XPath class reference: path="/api/package[@name='cn.jpush.android.helpers']/class[@name='ConnectingHelper']"
	[global::Android.Runtime.Register ("cn/jpush/android/helpers/ConnectingHelper", DoNotGenerateAcw=true)]
	public partial class ConnectingHelper : global::Java.Lang.Object {
		/// <summary>
		/// The cached class reference for ConnectingHelper, kept separate from SisInfo's.
		/// </summary>
		internal static IntPtr java_class_handle;

		internal static new IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("cn/jpush/android/helpers/ConnectingHelper", ref java_class_handle);
			}
		}

		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (ConnectingHelper); }
		}

		protected ConnectingHelper (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		static IntPtr id_ctor;
		// Metadata.xml XPath constructor reference: path="/api/package[@name='cn.jpush.android.helpers']/class[@name='ConnectingHelper']/constructor[@name='ConnectingHelper' and count(parameter)=0]"
		[global::Android.Runtime.Register (".ctor", "()V", "")]
		public unsafe ConnectingHelper () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			if (Handle != IntPtr.Zero)
				return;

			try {
				// Same subclass rule as in SisInfo: derived types are created through their own
				// Java class.
				if (GetType () != typeof (ConnectingHelper)) {
					SetHandle (
							JNIEnv.StartCreateInstance (GetType (), "()V"),
							JniHandleOwnership.TransferLocalRef);
					JNIEnv.FinishCreateInstance (Handle, "()V");
					return;
				}

				if (id_ctor == IntPtr.Zero)
					id_ctor = JNIEnv.GetMethodID (class_ref, "<init>", "()V");
				SetHandle (
						JNIEnv.StartCreateInstance (class_ref, id_ctor),
						JniHandleOwnership.TransferLocalRef);
				JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor);
			} finally {
			}
		}

		static IntPtr id_getIMLoginFlag;
		/// <summary>
		/// This is a static property, so calls always bind directly to the class and never check
		/// ThresholdType.
		/// </summary>
		public static unsafe short IMLoginFlag {
			// Metadata.xml XPath method reference: path="/api/package[@name='cn.jpush.android.helpers']/class[@name='ConnectingHelper']/method[@name='getIMLoginFlag' and count(parameter)=0]"
			[global::Android.Runtime.Register ("getIMLoginFlag", "()S", "GetGetIMLoginFlagHandler")]
			get {
				if (id_getIMLoginFlag == IntPtr.Zero)
					id_getIMLoginFlag = JNIEnv.GetStaticMethodID (class_ref, "getIMLoginFlag", "()S");
				return JNIEnv.CallStaticShortMethod  (class_ref, id_getIMLoginFlag);
			}
		}

		/// <summary>
		/// The attribute is written with its full global name because this class declares a method
		/// called Register, and the short name would resolve to that method.
		/// </summary>
		static IntPtr id_login_Landroid_content_Context_J;
		// Metadata.xml XPath method reference: path="/api/package[@name='cn.jpush.android.helpers']/class[@name='ConnectingHelper']/method[@name='login' and count(parameter)=2 and parameter[1][@type='android.content.Context'] and parameter[2][@type='long']]"
		[global::Android.Runtime.Register ("login", "(Landroid/content/Context;J)I", "")]
		public static unsafe int Login (global::Android.Content.Context p0, long p1)
		{
			if (id_login_Landroid_content_Context_J == IntPtr.Zero)
				id_login_Landroid_content_Context_J = JNIEnv.GetStaticMethodID (class_ref, "login", "(Landroid/content/Context;J)I");
			// The C# long becomes Java's J (64-bit) slot, and the slots follow the signature
			// order: Context first, then long.
			JValue* __args = stackalloc JValue [2];
			__args [0] = new JValue (p0);
			__args [1] = new JValue (p1);
			int __ret = JNIEnv.CallStaticIntMethod  (class_ref, id_login_Landroid_content_Context_J, __args);
			return __ret;
		}

		/// <summary>
		/// The parameter types are taken as declared. The method's Java signature requires exactly
		/// the type K, the Context, a long and a SisInfo, in that order.
		/// </summary>
		static IntPtr id_openConnection_Lcn_jpush_android_service_k_Landroid_content_Context_JLcn_jpush_android_service_SisInfo_;
		// Metadata.xml XPath method reference: path="/api/package[@name='cn.jpush.android.helpers']/class[@name='ConnectingHelper']/method[@name='openConnection' and count(parameter)=4 and parameter[1][@type='cn.jpush.android.service.k'] and parameter[2][@type='android.content.Context'] and parameter[3][@type='long'] and parameter[4][@type='cn.jpush.android.service.SisInfo']]"
		[global::Android.Runtime.Register ("openConnection", "(Lcn/jpush/android/service/k;Landroid/content/Context;JLcn/jpush/android/service/SisInfo;)Z", "")]
		public static unsafe bool OpenConnection (global::CN.Jpush.Android.Service.K p0, global::Android.Content.Context p1, long p2, global::CN.Jpush.Android.Service.SisInfo p3)
		{
			if (id_openConnection_Lcn_jpush_android_service_k_Landroid_content_Context_JLcn_jpush_android_service_SisInfo_ == IntPtr.Zero)
				id_openConnection_Lcn_jpush_android_service_k_Landroid_content_Context_JLcn_jpush_android_service_SisInfo_ = JNIEnv.GetStaticMethodID (class_ref, "openConnection", "(Lcn/jpush/android/service/k;Landroid/content/Context;JLcn/jpush/android/service/SisInfo;)Z");
			JValue* __args = stackalloc JValue [4];
			__args [0] = new JValue (p0);
			__args [1] = new JValue (p1);
			__args [2] = new JValue (p2);
			__args [3] = new JValue (p3);
			// A null argument, whether wrapper or Context, is passed to Java as a null reference.
			// Any check for it happens only on the Java side.
			bool __ret = JNIEnv.CallStaticBooleanMethod  (class_ref, id_openConnection_Lcn_jpush_android_service_k_Landroid_content_Context_JLcn_jpush_android_service_SisInfo_, __args);
			return __ret;
		}

		static IntPtr id_parseSisInfo_Ljava_lang_String_;
		// Metadata.xml XPath method reference: path="/api/package[@name='cn.jpush.android.helpers']/class[@name='ConnectingHelper']/method[@name='parseSisInfo' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[global::Android.Runtime.Register ("parseSisInfo", "(Ljava/lang/String;)Lcn/jpush/android/service/SisInfo;", "")]
		public static unsafe global::CN.Jpush.Android.Service.SisInfo ParseSisInfo (string p0)
		{
			// The same local-reference ownership applies as in SisInfo.FromJson: the string is
			// created here and freed in finally.
			if (id_parseSisInfo_Ljava_lang_String_ == IntPtr.Zero)
				id_parseSisInfo_Ljava_lang_String_ = JNIEnv.GetStaticMethodID (class_ref, "parseSisInfo", "(Ljava/lang/String;)Lcn/jpush/android/service/SisInfo;");
			IntPtr native_p0 = JNIEnv.NewString (p0);
			try {
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (native_p0);
				global::CN.Jpush.Android.Service.SisInfo __ret = global::Java.Lang.Object.GetObject<global::CN.Jpush.Android.Service.SisInfo> (JNIEnv.CallStaticObjectMethod  (class_ref, id_parseSisInfo_Ljava_lang_String_, __args), JniHandleOwnership.TransferLocalRef);
				return __ret;
			} finally {
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		static IntPtr id_register_Landroid_content_Context_JZ;
		// Metadata.xml XPath method reference: path="/api/package[@name='cn.jpush.android.helpers']/class[@name='ConnectingHelper']/method[@name='register' and count(parameter)=3 and parameter[1][@type='android.content.Context'] and parameter[2][@type='long'] and parameter[3][@type='boolean']]"
		[global::Android.Runtime.Register ("register", "(Landroid/content/Context;JZ)Z", "")]
		public static unsafe bool Register (global::Android.Content.Context p0, long p1, bool p2)
		{
			if (id_register_Landroid_content_Context_JZ == IntPtr.Zero)
				id_register_Landroid_content_Context_JZ = JNIEnv.GetStaticMethodID (class_ref, "register", "(Landroid/content/Context;JZ)Z");
			// The bool is carried as a JNI Z value in the third slot, after the Context and the
			// long.
			JValue* __args = stackalloc JValue [3];
			__args [0] = new JValue (p0);
			__args [1] = new JValue (p1);
			__args [2] = new JValue (p2);
			bool __ret = JNIEnv.CallStaticBooleanMethod  (class_ref, id_register_Landroid_content_Context_JZ, __args);
			return __ret;
		}

		/// <summary>
		/// The second parameter's managed name has a trailing underscore and matches the Java type
		/// a from the signature.
		/// </summary>
		static IntPtr id_sendConnectionChanged_Landroid_content_Context_Lcn_jpush_android_service_a_;
		// Metadata.xml XPath method reference: path="/api/package[@name='cn.jpush.android.helpers']/class[@name='ConnectingHelper']/method[@name='sendConnectionChanged' and count(parameter)=2 and parameter[1][@type='android.content.Context'] and parameter[2][@type='cn.jpush.android.service.a']]"
		[global::Android.Runtime.Register ("sendConnectionChanged", "(Landroid/content/Context;Lcn/jpush/android/service/a;)V", "")]
		public static unsafe void SendConnectionChanged (global::Android.Content.Context p0, global::CN.Jpush.Android.Service.a_ p1)
		{
			if (id_sendConnectionChanged_Landroid_content_Context_Lcn_jpush_android_service_a_ == IntPtr.Zero)
				id_sendConnectionChanged_Landroid_content_Context_Lcn_jpush_android_service_a_ = JNIEnv.GetStaticMethodID (class_ref, "sendConnectionChanged", "(Landroid/content/Context;Lcn/jpush/android/service/a;)V");
			JValue* __args = stackalloc JValue [2];
			__args [0] = new JValue (p0);
			__args [1] = new JValue (p1);
			JNIEnv.CallStaticVoidMethod  (class_ref, id_sendConnectionChanged_Landroid_content_Context_Lcn_jpush_android_service_a_, __args);
		}

		static IntPtr id_sendConnectionToHandler_Landroid_os_Message_J;
		// Metadata.xml XPath method reference: path="/api/package[@name='cn.jpush.android.helpers']/class[@name='ConnectingHelper']/method[@name='sendConnectionToHandler' and count(parameter)=2 and parameter[1][@type='android.os.Message'] and parameter[2][@type='long']]"
		[global::Android.Runtime.Register ("sendConnectionToHandler", "(Landroid/os/Message;J)V", "")]
		public static unsafe void SendConnectionToHandler (global::Android.OS.Message p0, long p1)
		{
			// The Message is passed as a reference, and this wrapper neither copies nor recycles
			// it.
			if (id_sendConnectionToHandler_Landroid_os_Message_J == IntPtr.Zero)
				id_sendConnectionToHandler_Landroid_os_Message_J = JNIEnv.GetStaticMethodID (class_ref, "sendConnectionToHandler", "(Landroid/os/Message;J)V");
			JValue* __args = stackalloc JValue [2];
			__args [0] = new JValue (p0);
			__args [1] = new JValue (p1);
			JNIEnv.CallStaticVoidMethod  (class_ref, id_sendConnectionToHandler_Landroid_os_Message_J, __args);
		}

		static IntPtr id_sendServerTimer_Landroid_content_Context_J;
		// Metadata.xml XPath method reference: path="/api/package[@name='cn.jpush.android.helpers']/class[@name='ConnectingHelper']/method[@name='sendServerTimer' and count(parameter)=2 and parameter[1][@type='android.content.Context'] and parameter[2][@type='long']]"
		[global::Android.Runtime.Register ("sendServerTimer", "(Landroid/content/Context;J)V", "")]
		public static unsafe void SendServerTimer (global::Android.Content.Context p0, long p1)
		{
			if (id_sendServerTimer_Landroid_content_Context_J == IntPtr.Zero)
				id_sendServerTimer_Landroid_content_Context_J = JNIEnv.GetStaticMethodID (class_ref, "sendServerTimer", "(Landroid/content/Context;J)V");
			JValue* __args = stackalloc JValue [2];
			__args [0] = new JValue (p0);
			__args [1] = new JValue (p1);
			JNIEnv.CallStaticVoidMethod  (class_ref, id_sendServerTimer_Landroid_content_Context_J, __args);
		}

		static IntPtr id_sendSis_Landroid_content_Context_;
		// Metadata.xml XPath method reference: path="/api/package[@name='cn.jpush.android.helpers']/class[@name='ConnectingHelper']/method[@name='sendSis' and count(parameter)=1 and parameter[1][@type='android.content.Context']]"
		[global::Android.Runtime.Register ("sendSis", "(Landroid/content/Context;)Lcn/jpush/android/service/SisInfo;", "")]
		public static unsafe global::CN.Jpush.Android.Service.SisInfo SendSis (global::Android.Content.Context p0)
		{
			if (id_sendSis_Landroid_content_Context_ == IntPtr.Zero)
				id_sendSis_Landroid_content_Context_ = JNIEnv.GetStaticMethodID (class_ref, "sendSis", "(Landroid/content/Context;)Lcn/jpush/android/service/SisInfo;");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			// The returned SisInfo takes ownership of Java's local reference. A null return from
			// Java gives null here, so callers must check before reading fields.
			global::CN.Jpush.Android.Service.SisInfo __ret = global::Java.Lang.Object.GetObject<global::CN.Jpush.Android.Service.SisInfo> (JNIEnv.CallStaticObjectMethod  (class_ref, id_sendSis_Landroid_content_Context_, __args), JniHandleOwnership.TransferLocalRef);
			return __ret;
		}

	}
}
