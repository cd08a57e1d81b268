/*
 * Exposes a Java class to managed code through JNI. Each Java member gets a managed property or
 * method that looks up and caches a JNI method ID on first use, then calls into the Java object
 * held by Handle. For instance members, an object whose runtime type is exactly SisInfo dispatches
 * virtually, while a managed subclass calls the Java implementation non-virtually. The cb_
 * delegates and n_ methods run the other way: Java calls them for registered members, and they
 * find the managed wrapper and forward to its property or method. FromJson and IsValidIPV4 are
 * static and only call into Java.
 */
using System;
using System.Collections.Generic;
using Android.Runtime;

namespace CN.Jpush.Android.Service {
	// Metadata.xml XPath class reference: path="/api/package[@name='cn.jpush.android.service']/class[@name='SisInfo']"
	[global::Android.Runtime.Register ("cn/jpush/android/service/SisInfo", DoNotGenerateAcw=true)]
	public partial class SisInfo : global::Java.Lang.Object {
		/// <summary>
		/// Global reference to the Java class, filled in by JNIEnv.FindClass on first access to
		/// class_ref and reused afterward; every method ID lookup in this class starts from it.
		/// </summary>
		internal static IntPtr java_class_handle;

		internal static new IntPtr class_ref {
			get {
				// Passing the field by ref lets FindClass store the class reference once, so later
				// accesses return the cached handle without another lookup.
				return JNIEnv.FindClass ("cn/jpush/android/service/SisInfo", ref java_class_handle);
			}
		}

		/// <summary>
		/// Used with ThresholdType to decide dispatch: when a call comes from a subclass, members
		/// invoke this class's Java method non-virtually through this handle.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		/// <summary>
		/// Compared against GetType() in every instance member; equality means the object is a
		/// plain SisInfo and a normal virtual Java call is correct.
		/// </summary>
		protected override global::System.Type ThresholdType {
			get { return typeof (SisInfo); }
		}

		/// <summary>
		/// Wraps an existing Java object; transfer says whether this wrapper takes over the given
		/// JNI reference or only copies it.
		/// </summary>
		protected SisInfo (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// Cached method ID of the Java no-argument constructor, set on the first construction of
		/// an exact SisInfo.
		/// </summary>
		static IntPtr id_ctor;
		// Metadata.xml XPath constructor reference: path="/api/package[@name='cn.jpush.android.service']/class[@name='SisInfo']/constructor[@name='SisInfo' and count(parameter)=0]"
		[global::Android.Runtime.Register (".ctor", "()V", "")]
		public unsafe SisInfo () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A non-zero Handle means the Java object already exists, for example when Java
			// created it and the runtime built this wrapper, so a second Java instance must not be
			// made.
			if (Handle != IntPtr.Zero)
				return;

			try {
				// For a managed subclass, the instance is created from the subclass's own Java
				// type so that Java overrides route back to the managed code; the base constructor
				// ID would build a plain SisInfo instead.
				if (GetType () != typeof (SisInfo)) {
					SetHandle (
							JNIEnv.StartCreateInstance (GetType (), "()V"),
							JniHandleOwnership.TransferLocalRef);
					JNIEnv.FinishCreateInstance (Handle, "()V");
					return;
				}

				// Only an exact SisInfo reaches here, so the cached constructor ID on class_ref is
				// the right one to call.
				if (id_ctor == IntPtr.Zero)
					id_ctor = JNIEnv.GetMethodID (class_ref, "<init>", "()V");
				SetHandle (
						JNIEnv.StartCreateInstance (class_ref, id_ctor),
						JniHandleOwnership.TransferLocalRef);
				// StartCreateInstance allocates the object and SetHandle takes ownership of its
				// local reference; FinishCreateInstance then runs the constructor on that handle,
				// so the two calls must stay in this order.
				JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor);
			} finally {
			}
		}

		/// <summary>
		/// Delegate handed to Java for the isInvalidSis callback; it is built once by
		/// GetIsInvalidSisHandler and kept so that it stays alive while Java can call it.
		/// </summary>
		static Delegate cb_isInvalidSis;
#pragma warning disable 0169
		/// <summary>
		/// Named as the third argument of the Register attribute on IsInvalidSis; the runtime calls
		/// it to get the native entry point when a managed subclass overrides that property.
		/// </summary>
		static Delegate GetIsInvalidSisHandler ()
		{
			if (cb_isInvalidSis == null)
				cb_isInvalidSis = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_IsInvalidSis);
			return cb_isInvalidSis;
		}

		static bool n_IsInvalidSis (IntPtr jnienv, IntPtr native__this)
		{
			// DoNotTransfer because the Java caller still owns native__this; the lookup returns
			// the managed wrapper already tied to that Java object.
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
				// Calling the virtual method from a subclass would run the managed override again
				// and recurse, so subclasses reach the Java implementation with a non-virtual call
				// on ThresholdClass.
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

		static IntPtr n_GetMainConnIp (IntPtr jnienv, IntPtr native__this)
		{
			global::CN.Jpush.Android.Service.SisInfo __this = global::Java.Lang.Object.GetObject<global::CN.Jpush.Android.Service.SisInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The managed string is turned into a new Java string whose local reference is
			// returned to the Java caller.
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
				// TransferLocalRef lets GetString release the local reference Java returned once
				// it has copied the characters into a managed string.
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
			// The int goes back to Java as is; no reference handling is needed for a primitive.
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

		static IntPtr n_GetOptionConnIp (IntPtr jnienv, IntPtr native__this)
		{
			global::CN.Jpush.Android.Service.SisInfo __this = global::Java.Lang.Object.GetObject<global::CN.Jpush.Android.Service.SisInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// ToLocalJniHandle produces a Java list local reference from the managed list so the
			// Java caller receives a java.util.List.
			return global::Android.Runtime.JavaList<string>.ToLocalJniHandle (__this.OptionConnIp);
		}
#pragma warning restore 0169

		static IntPtr id_getOptionConnIp;
		public virtual unsafe global::System.Collections.Generic.IList<string> OptionConnIp {
			// Metadata.xml XPath method reference: path="/api/package[@name='cn.jpush.android.service']/class[@name='SisInfo']/method[@name='getOptionConnIp' and count(parameter)=0]"
			[Register ("getOptionConnIp", "()Ljava/util/List;", "GetGetOptionConnIpHandler")]
			get {
				if (id_getOptionConnIp == IntPtr.Zero)
					id_getOptionConnIp = JNIEnv.GetMethodID (class_ref, "getOptionConnIp", "()Ljava/util/List;");
				// FromJniHandle wraps the returned Java list and takes over its local reference,
				// so the IList reads through to the Java list.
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
			// Elements are Java.Lang.Integer, boxed Java objects, because a java.util.List cannot
			// hold primitive ints.
			return global::Android.Runtime.JavaList<global::Java.Lang.Integer>.ToLocalJniHandle (__this.OptionConnPort);
		}
#pragma warning restore 0169

		static IntPtr id_getOptionConnPort;
		/// <summary>
		/// Each port arrives as a Java Integer object rather than a managed int, so callers read
		/// values through the Integer wrapper.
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
			// Same conversion as n_GetMainConnIp: the managed string becomes a new Java string
			// reference handed back to Java.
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

		static void n_Configure (IntPtr jnienv, IntPtr native__this)
		{
			global::CN.Jpush.Android.Service.SisInfo __this = global::Java.Lang.Object.GetObject<global::CN.Jpush.Android.Service.SisInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Java invokes configure on a managed subclass through this method, which forwards to
			// the managed Configure override.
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
			// Same dispatch rule as the properties: virtual for an exact SisInfo, non-virtual on
			// ThresholdClass for subclasses so a managed override that calls base does not loop.
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_configure);
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "configure", "()V"));
		}

		/// <summary>
		/// Static method ID; static calls need no virtual or non-virtual choice, so FromJson has no
		/// handler and cannot be overridden from managed code.
		/// </summary>
		static IntPtr id_fromJson_Ljava_lang_String_;
		// Metadata.xml XPath method reference: path="/api/package[@name='cn.jpush.android.service']/class[@name='SisInfo']/method[@name='fromJson' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("fromJson", "(Ljava/lang/String;)Lcn/jpush/android/service/SisInfo;", "")]
		public static unsafe global::CN.Jpush.Android.Service.SisInfo FromJson (string p0)
		{
			if (id_fromJson_Ljava_lang_String_ == IntPtr.Zero)
				id_fromJson_Ljava_lang_String_ = JNIEnv.GetStaticMethodID (class_ref, "fromJson", "(Ljava/lang/String;)Lcn/jpush/android/service/SisInfo;");
			// Creates a Java string local reference for the argument; it must stay valid until the
			// Java call returns.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			try {
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (native_p0);
				// TransferLocalRef gives the returned object reference to GetObject, which returns
				// a SisInfo wrapper for it.
				global::CN.Jpush.Android.Service.SisInfo __ret = global::Java.Lang.Object.GetObject<global::CN.Jpush.Android.Service.SisInfo> (JNIEnv.CallStaticObjectMethod  (class_ref, id_fromJson_Ljava_lang_String_, __args), JniHandleOwnership.TransferLocalRef);
				return __ret;
			} finally {
				// Runs even when the Java call throws, so the argument's local reference is always
				// released and JNI local references do not accumulate.
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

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
				// Only the boolean result comes back; the Java method receives the string and
				// decides validity on the Java side.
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

		static void n_ParseAndSet_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::CN.Jpush.Android.Service.SisInfo __this = global::Java.Lang.Object.GetObject<global::CN.Jpush.Android.Service.SisInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// DoNotTransfer because the string reference belongs to the Java caller; GetString
			// only copies its characters.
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
			// The argument reference is created before the dispatch choice so both branches pass
			// the same args array.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			try {
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (native_p0);
				// Subclasses call the Java parseAndSet non-virtually to avoid re-entering a
				// managed override.
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (Handle, id_parseAndSet_Ljava_lang_String_, __args);
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "parseAndSet", "(Ljava/lang/String;)V"), __args);
			} finally {
				// Releases the Java string after either call path, including when the Java method
				// throws.
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

	}
}
