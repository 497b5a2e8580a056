using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Zalvetix.Sdk {

	// Metadata.xml XPath interface reference: path="/api/package[@name='com.zalvetix.sdk']/interface[@name='Platform']"
	[global::Android.Runtime.Register ("com/zalvetix/sdk/Platform", DoNotGenerateAcw=true)]
	internal class IPlatformInvoker : global::Java.Lang.Object, global::Com.Zalvetix.Sdk.IPlatform {

		/// <summary>
		/// Peer member table for the Java Platform interface. Its JNI name must match the Register
		/// attribute.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/zalvetix/sdk/Platform", typeof (IPlatformInvoker));

		/// <summary>
		/// The interface class, used only by Validate for the type check. Calls instead go through
		/// the object's concrete class in class_ref.
		/// </summary>
		static IntPtr java_class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Global reference to the wrapped object's concrete class. It is owned by this instance,
		/// released in Dispose, and every cached method ID below is looked up against it.
		/// </summary>
		IntPtr class_ref;

		public static global::Com.Zalvetix.Sdk.IPlatform GetObject (IntPtr handle, JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<global::Com.Zalvetix.Sdk.IPlatform> (handle, transfer);
		}

		/// <summary>
		/// Evaluated as the base constructor argument, so a handle of the wrong type throws
		/// InvalidCastException before the base constructor runs.
		/// </summary>
		static IntPtr Validate (IntPtr handle)
		{
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
							JNIEnv.GetClassNameFromInstance (handle), "com.zalvetix.sdk.Platform"));
			return handle;
		}

		/// <summary>
		/// The class reference is deleted while the instance is still whole, then zeroed so a
		/// repeated Dispose does not delete it a second time.
		/// </summary>
		protected override void Dispose (bool disposing)
		{
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		public IPlatformInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			// The class reference from GetObjectClass is local to the current native frame. It is
			// copied into a global reference and the local one freed immediately.
			IntPtr local_ref = JNIEnv.GetObjectClass (((global::Java.Lang.Object) this).Handle);
			this.class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}

		static Delegate cb_getActivityEventSource;
#pragma warning disable 0169
		/// <summary>
		/// Each handler builds its delegate once and stores it in a static field. That field keeps
		/// the delegate reachable for as long as native code may call it.
		/// </summary>
		static Delegate GetGetActivityEventSourceHandler ()
		{
			if (cb_getActivityEventSource == null)
				cb_getActivityEventSource = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetActivityEventSource);
			return cb_getActivityEventSource;
		}

		static IntPtr n_GetActivityEventSource (IntPtr jnienv, IntPtr native__this)
		{
			// Java calls into managed code here. The this reference belongs to the calling frame,
			// so it is wrapped with DoNotTransfer, and the result goes back as a fresh local
			// reference.
			global::Com.Zalvetix.Sdk.IPlatform __this = global::Java.Lang.Object.GetObject<global::Com.Zalvetix.Sdk.IPlatform> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.ActivityEventSource);
		}
#pragma warning restore 0169

		IntPtr id_getActivityEventSource;
		public unsafe global::Com.Zalvetix.Sdk.ActivityEventSource ActivityEventSource {
			get {
				// Method IDs are per instance because they come from this object's class_ref. Zero
				// means the lookup has not happened yet.
				if (id_getActivityEventSource == IntPtr.Zero)
					id_getActivityEventSource = JNIEnv.GetMethodID (class_ref, "getActivityEventSource", "()Lcom/zalvetix/sdk/ActivityEventSource;");
				// TransferLocalRef hands the local reference returned by CallObjectMethod to the
				// wrapper, which releases it, so no DeleteLocalRef follows.
				return global::Java.Lang.Object.GetObject<global::Com.Zalvetix.Sdk.ActivityEventSource> (JNIEnv.CallObjectMethod (((global::Java.Lang.Object) this).Handle, id_getActivityEventSource), JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate cb_getAdIdFetcher;
#pragma warning disable 0169
		static Delegate GetGetAdIdFetcherHandler ()
		{
			if (cb_getAdIdFetcher == null)
				cb_getAdIdFetcher = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetAdIdFetcher);
			return cb_getAdIdFetcher;
		}

		static IntPtr n_GetAdIdFetcher (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Zalvetix.Sdk.IPlatform __this = global::Java.Lang.Object.GetObject<global::Com.Zalvetix.Sdk.IPlatform> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.AdIdFetcher);
		}
#pragma warning restore 0169

		IntPtr id_getAdIdFetcher;
		/// <summary>
		/// This getter only fetches the Java Callable. Invoking it is left to the caller.
		/// </summary>
		public unsafe global::Java.Util.Concurrent.ICallable AdIdFetcher {
			get {
				if (id_getAdIdFetcher == IntPtr.Zero)
					id_getAdIdFetcher = JNIEnv.GetMethodID (class_ref, "getAdIdFetcher", "()Ljava/util/concurrent/Callable;");
				return global::Java.Lang.Object.GetObject<global::Java.Util.Concurrent.ICallable> (JNIEnv.CallObjectMethod (((global::Java.Lang.Object) this).Handle, id_getAdIdFetcher), JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate cb_getAppName;
#pragma warning disable 0169
		static Delegate GetGetAppNameHandler ()
		{
			if (cb_getAppName == null)
				cb_getAppName = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetAppName);
			return cb_getAppName;
		}

		static IntPtr n_GetAppName (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Zalvetix.Sdk.IPlatform __this = global::Java.Lang.Object.GetObject<global::Com.Zalvetix.Sdk.IPlatform> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// NewString creates a Java string as a local reference, and that reference becomes the
			// value the Java caller receives.
			return JNIEnv.NewString (__this.AppName);
		}
#pragma warning restore 0169

		IntPtr id_getAppName;
		public unsafe string AppName {
			get {
				if (id_getAppName == IntPtr.Zero)
					id_getAppName = JNIEnv.GetMethodID (class_ref, "getAppName", "()Ljava/lang/String;");
				// GetString converts the Java string to a managed string and, with
				// TransferLocalRef, releases the local reference in the same step.
				return JNIEnv.GetString (JNIEnv.CallObjectMethod (((global::Java.Lang.Object) this).Handle, id_getAppName), JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate cb_getAppVersion;
#pragma warning disable 0169
		static Delegate GetGetAppVersionHandler ()
		{
			if (cb_getAppVersion == null)
				cb_getAppVersion = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetAppVersion);
			return cb_getAppVersion;
		}

		static IntPtr n_GetAppVersion (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Zalvetix.Sdk.IPlatform __this = global::Java.Lang.Object.GetObject<global::Com.Zalvetix.Sdk.IPlatform> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.NewString (__this.AppVersion);
		}
#pragma warning restore 0169

		IntPtr id_getAppVersion;
		public unsafe string AppVersion {
			get {
				if (id_getAppVersion == IntPtr.Zero)
					id_getAppVersion = JNIEnv.GetMethodID (class_ref, "getAppVersion", "()Ljava/lang/String;");
				return JNIEnv.GetString (JNIEnv.CallObjectMethod (((global::Java.Lang.Object) this).Handle, id_getAppVersion), JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate cb_getLocale;
#pragma warning disable 0169
		static Delegate GetGetLocaleHandler ()
		{
			if (cb_getLocale == null)
				cb_getLocale = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetLocale);
			return cb_getLocale;
		}

		static IntPtr n_GetLocale (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Zalvetix.Sdk.IPlatform __this = global::Java.Lang.Object.GetObject<global::Com.Zalvetix.Sdk.IPlatform> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.NewString (__this.Locale);
		}
#pragma warning restore 0169

		IntPtr id_getLocale;
		public unsafe string Locale {
			get {
				if (id_getLocale == IntPtr.Zero)
					id_getLocale = JNIEnv.GetMethodID (class_ref, "getLocale", "()Ljava/lang/String;");
				return JNIEnv.GetString (JNIEnv.CallObjectMethod (((global::Java.Lang.Object) this).Handle, id_getLocale), JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate cb_getManufacturer;
#pragma warning disable 0169
		static Delegate GetGetManufacturerHandler ()
		{
			if (cb_getManufacturer == null)
				cb_getManufacturer = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetManufacturer);
			return cb_getManufacturer;
		}

		static IntPtr n_GetManufacturer (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Zalvetix.Sdk.IPlatform __this = global::Java.Lang.Object.GetObject<global::Com.Zalvetix.Sdk.IPlatform> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.NewString (__this.Manufacturer);
		}
#pragma warning restore 0169

		IntPtr id_getManufacturer;
		public unsafe string Manufacturer {
			get {
				if (id_getManufacturer == IntPtr.Zero)
					id_getManufacturer = JNIEnv.GetMethodID (class_ref, "getManufacturer", "()Ljava/lang/String;");
				return JNIEnv.GetString (JNIEnv.CallObjectMethod (((global::Java.Lang.Object) this).Handle, id_getManufacturer), JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate cb_getModel;
#pragma warning disable 0169
		static Delegate GetGetModelHandler ()
		{
			if (cb_getModel == null)
				cb_getModel = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetModel);
			return cb_getModel;
		}

		static IntPtr n_GetModel (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Zalvetix.Sdk.IPlatform __this = global::Java.Lang.Object.GetObject<global::Com.Zalvetix.Sdk.IPlatform> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.NewString (__this.Model);
		}
#pragma warning restore 0169

		IntPtr id_getModel;
		/// <summary>
		/// Each string property repeats the call into Java on every read, and nothing caches the
		/// value here.
		/// </summary>
		public unsafe string Model {
			get {
				if (id_getModel == IntPtr.Zero)
					id_getModel = JNIEnv.GetMethodID (class_ref, "getModel", "()Ljava/lang/String;");
				return JNIEnv.GetString (JNIEnv.CallObjectMethod (((global::Java.Lang.Object) this).Handle, id_getModel), JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate cb_getOs;
#pragma warning disable 0169
		static Delegate GetGetOsHandler ()
		{
			if (cb_getOs == null)
				cb_getOs = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetOs);
			return cb_getOs;
		}

		static IntPtr n_GetOs (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Zalvetix.Sdk.IPlatform __this = global::Java.Lang.Object.GetObject<global::Com.Zalvetix.Sdk.IPlatform> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.NewString (__this.Os);
		}
#pragma warning restore 0169

		IntPtr id_getOs;
		public unsafe string Os {
			get {
				if (id_getOs == IntPtr.Zero)
					id_getOs = JNIEnv.GetMethodID (class_ref, "getOs", "()Ljava/lang/String;");
				return JNIEnv.GetString (JNIEnv.CallObjectMethod (((global::Java.Lang.Object) this).Handle, id_getOs), JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate cb_getPackageName;
#pragma warning disable 0169
		static Delegate GetGetPackageNameHandler ()
		{
			if (cb_getPackageName == null)
				cb_getPackageName = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetPackageName);
			return cb_getPackageName;
		}

		static IntPtr n_GetPackageName (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Zalvetix.Sdk.IPlatform __this = global::Java.Lang.Object.GetObject<global::Com.Zalvetix.Sdk.IPlatform> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.NewString (__this.PackageName);
		}
#pragma warning restore 0169

		IntPtr id_getPackageName;
		public unsafe string PackageName {
			get {
				if (id_getPackageName == IntPtr.Zero)
					id_getPackageName = JNIEnv.GetMethodID (class_ref, "getPackageName", "()Ljava/lang/String;");
				return JNIEnv.GetString (JNIEnv.CallObjectMethod (((global::Java.Lang.Object) this).Handle, id_getPackageName), JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate cb_getReferrer;
#pragma warning disable 0169
		static Delegate GetGetReferrerHandler ()
		{
			if (cb_getReferrer == null)
				cb_getReferrer = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetReferrer);
			return cb_getReferrer;
		}

		static IntPtr n_GetReferrer (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Zalvetix.Sdk.IPlatform __this = global::Java.Lang.Object.GetObject<global::Com.Zalvetix.Sdk.IPlatform> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.NewString (__this.Referrer);
		}
#pragma warning restore 0169

		IntPtr id_getReferrer;
		public unsafe string Referrer {
			get {
				if (id_getReferrer == IntPtr.Zero)
					id_getReferrer = JNIEnv.GetMethodID (class_ref, "getReferrer", "()Ljava/lang/String;");
				return JNIEnv.GetString (JNIEnv.CallObjectMethod (((global::Java.Lang.Object) this).Handle, id_getReferrer), JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate cb_getResolution;
#pragma warning disable 0169
		static Delegate GetGetResolutionHandler ()
		{
			if (cb_getResolution == null)
				cb_getResolution = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetResolution);
			return cb_getResolution;
		}

		static IntPtr n_GetResolution (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Zalvetix.Sdk.IPlatform __this = global::Java.Lang.Object.GetObject<global::Com.Zalvetix.Sdk.IPlatform> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.NewString (__this.Resolution);
		}
#pragma warning restore 0169

		IntPtr id_getResolution;
		public unsafe string Resolution {
			get {
				if (id_getResolution == IntPtr.Zero)
					id_getResolution = JNIEnv.GetMethodID (class_ref, "getResolution", "()Ljava/lang/String;");
				return JNIEnv.GetString (JNIEnv.CallObjectMethod (((global::Java.Lang.Object) this).Handle, id_getResolution), JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate cb_consumeReward_Lcom_zalvetix_sdk_wordofmouth_Reward_;
#pragma warning disable 0169
		static Delegate GetConsumeReward_Lcom_zalvetix_sdk_wordofmouth_Reward_Handler ()
		{
			if (cb_consumeReward_Lcom_zalvetix_sdk_wordofmouth_Reward_ == null)
				cb_consumeReward_Lcom_zalvetix_sdk_wordofmouth_Reward_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_ConsumeReward_Lcom_zalvetix_sdk_wordofmouth_Reward_);
			return cb_consumeReward_Lcom_zalvetix_sdk_wordofmouth_Reward_;
		}

		static void n_ConsumeReward_Lcom_zalvetix_sdk_wordofmouth_Reward_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Zalvetix.Sdk.IPlatform __this = global::Java.Lang.Object.GetObject<global::Com.Zalvetix.Sdk.IPlatform> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The reward reference belongs to the calling frame, so it is wrapped with
			// DoNotTransfer.
			global::Com.Zalvetix.Sdk.Wordofmouth.Reward p0 = global::Java.Lang.Object.GetObject<global::Com.Zalvetix.Sdk.Wordofmouth.Reward> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.ConsumeReward (p0);
		}
#pragma warning restore 0169

		IntPtr id_consumeReward_Lcom_zalvetix_sdk_wordofmouth_Reward_;
		/// <summary>
		/// The reward is passed as a single object argument, and the Java method returns nothing.
		/// </summary>
		public unsafe void ConsumeReward (global::Com.Zalvetix.Sdk.Wordofmouth.Reward p0)
		{
			if (id_consumeReward_Lcom_zalvetix_sdk_wordofmouth_Reward_ == IntPtr.Zero)
				id_consumeReward_Lcom_zalvetix_sdk_wordofmouth_Reward_ = JNIEnv.GetMethodID (class_ref, "consumeReward", "(Lcom/zalvetix/sdk/wordofmouth/Reward;)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_consumeReward_Lcom_zalvetix_sdk_wordofmouth_Reward_, __args);
		}

		static Delegate cb_hasShown_Lcom_zalvetix_sdk_landers_Lander_;
#pragma warning disable 0169
		static Delegate GetHasShown_Lcom_zalvetix_sdk_landers_Lander_Handler ()
		{
			if (cb_hasShown_Lcom_zalvetix_sdk_landers_Lander_ == null)
				cb_hasShown_Lcom_zalvetix_sdk_landers_Lander_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_Z) n_HasShown_Lcom_zalvetix_sdk_landers_Lander_);
			return cb_hasShown_Lcom_zalvetix_sdk_landers_Lander_;
		}

		static bool n_HasShown_Lcom_zalvetix_sdk_landers_Lander_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Zalvetix.Sdk.IPlatform __this = global::Java.Lang.Object.GetObject<global::Com.Zalvetix.Sdk.IPlatform> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Zalvetix.Sdk.Landers.Lander p0 = global::Java.Lang.Object.GetObject<global::Com.Zalvetix.Sdk.Landers.Lander> (native_p0, JniHandleOwnership.DoNotTransfer);
			// The managed bool is returned to Java as the boolean result of the call.
			return __this.HasShown (p0);
		}
#pragma warning restore 0169

		IntPtr id_hasShown_Lcom_zalvetix_sdk_landers_Lander_;
		public unsafe bool HasShown (global::Com.Zalvetix.Sdk.Landers.Lander p0)
		{
			// The descriptor ends in Z, so the call must go through CallBooleanMethod to read the
			// result with the right type.
			if (id_hasShown_Lcom_zalvetix_sdk_landers_Lander_ == IntPtr.Zero)
				id_hasShown_Lcom_zalvetix_sdk_landers_Lander_ = JNIEnv.GetMethodID (class_ref, "hasShown", "(Lcom/zalvetix/sdk/landers/Lander;)Z");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			return JNIEnv.CallBooleanMethod (((global::Java.Lang.Object) this).Handle, id_hasShown_Lcom_zalvetix_sdk_landers_Lander_, __args);
		}

		static Delegate cb_isConsumed_Lcom_zalvetix_sdk_wordofmouth_Reward_;
#pragma warning disable 0169
		static Delegate GetIsConsumed_Lcom_zalvetix_sdk_wordofmouth_Reward_Handler ()
		{
			if (cb_isConsumed_Lcom_zalvetix_sdk_wordofmouth_Reward_ == null)
				cb_isConsumed_Lcom_zalvetix_sdk_wordofmouth_Reward_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_Z) n_IsConsumed_Lcom_zalvetix_sdk_wordofmouth_Reward_);
			return cb_isConsumed_Lcom_zalvetix_sdk_wordofmouth_Reward_;
		}

		static bool n_IsConsumed_Lcom_zalvetix_sdk_wordofmouth_Reward_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Zalvetix.Sdk.IPlatform __this = global::Java.Lang.Object.GetObject<global::Com.Zalvetix.Sdk.IPlatform> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Zalvetix.Sdk.Wordofmouth.Reward p0 = global::Java.Lang.Object.GetObject<global::Com.Zalvetix.Sdk.Wordofmouth.Reward> (native_p0, JniHandleOwnership.DoNotTransfer);
			return __this.IsConsumed (p0);
		}
#pragma warning restore 0169

		IntPtr id_isConsumed_Lcom_zalvetix_sdk_wordofmouth_Reward_;
		/// <summary>
		/// Same pattern as HasShown: one object argument and a boolean result from
		/// CallBooleanMethod.
		/// </summary>
		public unsafe bool IsConsumed (global::Com.Zalvetix.Sdk.Wordofmouth.Reward p0)
		{
			if (id_isConsumed_Lcom_zalvetix_sdk_wordofmouth_Reward_ == IntPtr.Zero)
				id_isConsumed_Lcom_zalvetix_sdk_wordofmouth_Reward_ = JNIEnv.GetMethodID (class_ref, "isConsumed", "(Lcom/zalvetix/sdk/wordofmouth/Reward;)Z");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			return JNIEnv.CallBooleanMethod (((global::Java.Lang.Object) this).Handle, id_isConsumed_Lcom_zalvetix_sdk_wordofmouth_Reward_, __args);
		}

		static Delegate cb_loadFiredEvents;
#pragma warning disable 0169
		static Delegate GetLoadFiredEventsHandler ()
		{
			if (cb_loadFiredEvents == null)
				cb_loadFiredEvents = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_LoadFiredEvents);
			return cb_loadFiredEvents;
		}

		static IntPtr n_LoadFiredEvents (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Zalvetix.Sdk.IPlatform __this = global::Java.Lang.Object.GetObject<global::Com.Zalvetix.Sdk.IPlatform> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The managed collection is turned into a Java Set and handed back as a local
			// reference.
			return global::Android.Runtime.JavaSet<string>.ToLocalJniHandle (__this.LoadFiredEvents ());
		}
#pragma warning restore 0169

		IntPtr id_loadFiredEvents;
		public unsafe global::System.Collections.Generic.ICollection<string> LoadFiredEvents ()
		{
			if (id_loadFiredEvents == IntPtr.Zero)
				id_loadFiredEvents = JNIEnv.GetMethodID (class_ref, "loadFiredEvents", "()Ljava/util/Set;");
			// The descriptor returns java.util.Set, which is exposed here as ICollection<string>
			// through JavaSet, taking over the local reference.
			return global::Android.Runtime.JavaSet<string>.FromJniHandle (JNIEnv.CallObjectMethod (((global::Java.Lang.Object) this).Handle, id_loadFiredEvents), JniHandleOwnership.TransferLocalRef);
		}

		static Delegate cb_loadSessionId;
#pragma warning disable 0169
		static Delegate GetLoadSessionIdHandler ()
		{
			if (cb_loadSessionId == null)
				cb_loadSessionId = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_LoadSessionId);
			return cb_loadSessionId;
		}

		static IntPtr n_LoadSessionId (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Zalvetix.Sdk.IPlatform __this = global::Java.Lang.Object.GetObject<global::Com.Zalvetix.Sdk.IPlatform> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.NewString (__this.LoadSessionId ());
		}
#pragma warning restore 0169

		IntPtr id_loadSessionId;
		public unsafe string LoadSessionId ()
		{
			if (id_loadSessionId == IntPtr.Zero)
				id_loadSessionId = JNIEnv.GetMethodID (class_ref, "loadSessionId", "()Ljava/lang/String;");
			// A method call on every use. The result is not cached.
			return JNIEnv.GetString (JNIEnv.CallObjectMethod (((global::Java.Lang.Object) this).Handle, id_loadSessionId), JniHandleOwnership.TransferLocalRef);
		}

		static Delegate cb_registerLanderShown_Lcom_zalvetix_sdk_landers_Lander_;
#pragma warning disable 0169
		static Delegate GetRegisterLanderShown_Lcom_zalvetix_sdk_landers_Lander_Handler ()
		{
			if (cb_registerLanderShown_Lcom_zalvetix_sdk_landers_Lander_ == null)
				cb_registerLanderShown_Lcom_zalvetix_sdk_landers_Lander_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_RegisterLanderShown_Lcom_zalvetix_sdk_landers_Lander_);
			return cb_registerLanderShown_Lcom_zalvetix_sdk_landers_Lander_;
		}

		static void n_RegisterLanderShown_Lcom_zalvetix_sdk_landers_Lander_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Zalvetix.Sdk.IPlatform __this = global::Java.Lang.Object.GetObject<global::Com.Zalvetix.Sdk.IPlatform> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Zalvetix.Sdk.Landers.Lander p0 = global::Java.Lang.Object.GetObject<global::Com.Zalvetix.Sdk.Landers.Lander> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.RegisterLanderShown (p0);
		}
#pragma warning restore 0169

		IntPtr id_registerLanderShown_Lcom_zalvetix_sdk_landers_Lander_;
		public unsafe void RegisterLanderShown (global::Com.Zalvetix.Sdk.Landers.Lander p0)
		{
			if (id_registerLanderShown_Lcom_zalvetix_sdk_landers_Lander_ == IntPtr.Zero)
				id_registerLanderShown_Lcom_zalvetix_sdk_landers_Lander_ = JNIEnv.GetMethodID (class_ref, "registerLanderShown", "(Lcom/zalvetix/sdk/landers/Lander;)V");
			// Single-argument buffer on the stack, valid only until CallVoidMethod returns.
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_registerLanderShown_Lcom_zalvetix_sdk_landers_Lander_, __args);
		}

		static Delegate cb_saveFiredEvents_Ljava_util_Set_;
#pragma warning disable 0169
		static Delegate GetSaveFiredEvents_Ljava_util_Set_Handler ()
		{
			if (cb_saveFiredEvents_Ljava_util_Set_ == null)
				cb_saveFiredEvents_Ljava_util_Set_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SaveFiredEvents_Ljava_util_Set_);
			return cb_saveFiredEvents_Ljava_util_Set_;
		}

		static void n_SaveFiredEvents_Ljava_util_Set_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Zalvetix.Sdk.IPlatform __this = global::Java.Lang.Object.GetObject<global::Com.Zalvetix.Sdk.IPlatform> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The incoming Set is wrapped without taking ownership, because its reference belongs
			// to the Java caller.
			var p0 = global::Android.Runtime.JavaSet<string>.FromJniHandle (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.SaveFiredEvents (p0);
		}
#pragma warning restore 0169

		IntPtr id_saveFiredEvents_Ljava_util_Set_;
		public unsafe void SaveFiredEvents (global::System.Collections.Generic.ICollection<string> p0)
		{
			if (id_saveFiredEvents_Ljava_util_Set_ == IntPtr.Zero)
				id_saveFiredEvents_Ljava_util_Set_ = JNIEnv.GetMethodID (class_ref, "saveFiredEvents", "(Ljava/util/Set;)V");
			// Creates a local reference owned by this method. It must stay valid until the Java
			// method returns.
			IntPtr native_p0 = global::Android.Runtime.JavaSet<string>.ToLocalJniHandle (p0);
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (native_p0);
			JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_saveFiredEvents_Ljava_util_Set_, __args);
			// Freed only after the call, since Java reads the set during it. Without this, each
			// call would leave a local reference behind until the native frame ends.
			JNIEnv.DeleteLocalRef (native_p0);
		}
	}
}
