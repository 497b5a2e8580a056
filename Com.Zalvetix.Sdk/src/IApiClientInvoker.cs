using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Zalvetix.Sdk {

	// Metadata.xml XPath interface reference: path="/api/package[@name='com.zalvetix.sdk']/interface[@name='ApiClient']"
	[global::Android.Runtime.Register ("com/zalvetix/sdk/ApiClient", DoNotGenerateAcw=true)]
	internal class IApiClientInvoker : global::Java.Lang.Object, global::Com.Zalvetix.Sdk.IApiClient {

		/// <summary>
		/// Keyed to the interface, so java_class_ref is the interface class. Only Validate uses it.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/zalvetix/sdk/ApiClient", typeof (IApiClientInvoker));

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
			// Gives the base class the runtime class of this object, not the interface class.
			get { return class_ref; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		IntPtr class_ref;

		public static global::Com.Zalvetix.Sdk.IApiClient GetObject (IntPtr handle, JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<global::Com.Zalvetix.Sdk.IApiClient> (handle, transfer);
		}

		static IntPtr Validate (IntPtr handle)
		{
			// Runs before the base constructor takes the handle, so an object that is not an
			// ApiClient never gets a wrapper. The message names its real class.
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
							JNIEnv.GetClassNameFromInstance (handle), "com.zalvetix.sdk.ApiClient"));
			return handle;
		}

		protected override void Dispose (bool disposing)
		{
			// Releases the global class ref from the constructor. Zeroing it keeps a second
			// Dispose from freeing it again.
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		public IApiClientInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			// Method IDs below are resolved against this runtime class. It is held as a global ref
			// because the local ref dies with the current native frame, and the local ref is freed
			// right after.
			IntPtr local_ref = JNIEnv.GetObjectClass (((global::Java.Lang.Object) this).Handle);
			this.class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}

		static Delegate cb_getInAppLander;
#pragma warning disable 0169
		static Delegate GetGetInAppLanderHandler ()
		{
			if (cb_getInAppLander == null)
				cb_getInAppLander = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetInAppLander);
			return cb_getInAppLander;
		}

		static IntPtr n_GetInAppLander (IntPtr jnienv, IntPtr native__this)
		{
			// Java calling into a managed implementation. The caller keeps its reference
			// (DoNotTransfer), and the returned future goes back as a new local ref.
			global::Com.Zalvetix.Sdk.IApiClient __this = global::Java.Lang.Object.GetObject<global::Com.Zalvetix.Sdk.IApiClient> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.InAppLander);
		}
#pragma warning restore 0169

		IntPtr id_getInAppLander;
		public unsafe global::Com.Zalvetix.Sdk.IApiFuture InAppLander {
			get {
				// Each read calls the Java getter again and wraps whatever it returns. Only the
				// method ID is cached, and zero means it has not been looked up yet.
				if (id_getInAppLander == IntPtr.Zero)
					id_getInAppLander = JNIEnv.GetMethodID (class_ref, "getInAppLander", "()Lcom/zalvetix/sdk/ApiFuture;");
				// The getter's local ref is transferred to the wrapper, so it is released.
				return global::Java.Lang.Object.GetObject<global::Com.Zalvetix.Sdk.IApiFuture> (JNIEnv.CallObjectMethod (((global::Java.Lang.Object) this).Handle, id_getInAppLander), JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate cb_getTimelineSummary;
#pragma warning disable 0169
		static Delegate GetGetTimelineSummaryHandler ()
		{
			if (cb_getTimelineSummary == null)
				cb_getTimelineSummary = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetTimelineSummary);
			return cb_getTimelineSummary;
		}

		static IntPtr n_GetTimelineSummary (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Zalvetix.Sdk.IApiClient __this = global::Java.Lang.Object.GetObject<global::Com.Zalvetix.Sdk.IApiClient> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.TimelineSummary);
		}
#pragma warning restore 0169

		IntPtr id_getTimelineSummary;
		public unsafe global::Com.Zalvetix.Sdk.IApiFuture TimelineSummary {
			get {
				// The JNI signature must match the Java getter exactly, or GetMethodID finds
				// nothing.
				if (id_getTimelineSummary == IntPtr.Zero)
					id_getTimelineSummary = JNIEnv.GetMethodID (class_ref, "getTimelineSummary", "()Lcom/zalvetix/sdk/ApiFuture;");
				return global::Java.Lang.Object.GetObject<global::Com.Zalvetix.Sdk.IApiFuture> (JNIEnv.CallObjectMethod (((global::Java.Lang.Object) this).Handle, id_getTimelineSummary), JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate cb_getWordOfMouthRewardList;
#pragma warning disable 0169
		static Delegate GetGetWordOfMouthRewardListHandler ()
		{
			if (cb_getWordOfMouthRewardList == null)
				cb_getWordOfMouthRewardList = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetWordOfMouthRewardList);
			return cb_getWordOfMouthRewardList;
		}

		static IntPtr n_GetWordOfMouthRewardList (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Zalvetix.Sdk.IApiClient __this = global::Java.Lang.Object.GetObject<global::Com.Zalvetix.Sdk.IApiClient> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.WordOfMouthRewardList);
		}
#pragma warning restore 0169

		IntPtr id_getWordOfMouthRewardList;
		public unsafe global::Com.Zalvetix.Sdk.IApiFuture WordOfMouthRewardList {
			get {
				// Cached per wrapper instance, so each new wrapper looks the ID up once.
				if (id_getWordOfMouthRewardList == IntPtr.Zero)
					id_getWordOfMouthRewardList = JNIEnv.GetMethodID (class_ref, "getWordOfMouthRewardList", "()Lcom/zalvetix/sdk/ApiFuture;");
				return global::Java.Lang.Object.GetObject<global::Com.Zalvetix.Sdk.IApiFuture> (JNIEnv.CallObjectMethod (((global::Java.Lang.Object) this).Handle, id_getWordOfMouthRewardList), JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate cb_fireEvent_Lcom_zalvetix_sdk_Event_;
#pragma warning disable 0169
		static Delegate GetFireEvent_Lcom_zalvetix_sdk_Event_Handler ()
		{
			if (cb_fireEvent_Lcom_zalvetix_sdk_Event_ == null)
				cb_fireEvent_Lcom_zalvetix_sdk_Event_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_L) n_FireEvent_Lcom_zalvetix_sdk_Event_);
			return cb_fireEvent_Lcom_zalvetix_sdk_Event_;
		}

		static IntPtr n_FireEvent_Lcom_zalvetix_sdk_Event_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Zalvetix.Sdk.IApiClient __this = global::Java.Lang.Object.GetObject<global::Com.Zalvetix.Sdk.IApiClient> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The event argument is borrowed from the Java caller, so its reference is not taken
			// over.
			global::Com.Zalvetix.Sdk.Event p0 = global::Java.Lang.Object.GetObject<global::Com.Zalvetix.Sdk.Event> (native_p0, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.FireEvent (p0));
		}
#pragma warning restore 0169

		IntPtr id_fireEvent_Lcom_zalvetix_sdk_Event_;
		public unsafe global::Com.Zalvetix.Sdk.IApiFuture FireEvent (global::Com.Zalvetix.Sdk.Event p0)
		{
			// The ID is looked up on the first call by name and the full signature, including the
			// ApiFuture return type.
			if (id_fireEvent_Lcom_zalvetix_sdk_Event_ == IntPtr.Zero)
				id_fireEvent_Lcom_zalvetix_sdk_Event_ = JNIEnv.GetMethodID (class_ref, "fireEvent", "(Lcom/zalvetix/sdk/Event;)Lcom/zalvetix/sdk/ApiFuture;");
			JValue* __args = stackalloc JValue [1];
			// The argument array lives on the stack only for the duration of this call.
			__args [0] = new JValue (p0);
			return global::Java.Lang.Object.GetObject<global::Com.Zalvetix.Sdk.IApiFuture> (JNIEnv.CallObjectMethod (((global::Java.Lang.Object) this).Handle, id_fireEvent_Lcom_zalvetix_sdk_Event_, __args), JniHandleOwnership.TransferLocalRef);
		}

		static Delegate cb_getWordOfMouthOffer_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetGetWordOfMouthOffer_Ljava_lang_String_Handler ()
		{
			if (cb_getWordOfMouthOffer_Ljava_lang_String_ == null)
				cb_getWordOfMouthOffer_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_L) n_GetWordOfMouthOffer_Ljava_lang_String_);
			return cb_getWordOfMouthOffer_Ljava_lang_String_;
		}

		static IntPtr n_GetWordOfMouthOffer_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Zalvetix.Sdk.IApiClient __this = global::Java.Lang.Object.GetObject<global::Com.Zalvetix.Sdk.IApiClient> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The Java string is read without taking ownership, since the reference belongs to the
			// caller.
			string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.GetWordOfMouthOffer (p0));
		}
#pragma warning restore 0169

		IntPtr id_getWordOfMouthOffer_Ljava_lang_String_;
		public unsafe global::Com.Zalvetix.Sdk.IApiFuture GetWordOfMouthOffer (string p0)
		{
			if (id_getWordOfMouthOffer_Ljava_lang_String_ == IntPtr.Zero)
				id_getWordOfMouthOffer_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "getWordOfMouthOffer", "(Ljava/lang/String;)Lcom/zalvetix/sdk/ApiFuture;");
			// The string argument becomes a local Java string that the call needs, and it is
			// released only after the call returns.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (native_p0);
			// The result is held in __ret so the argument's local ref can be deleted before
			// returning.
			global::Com.Zalvetix.Sdk.IApiFuture __ret = global::Java.Lang.Object.GetObject<global::Com.Zalvetix.Sdk.IApiFuture> (JNIEnv.CallObjectMethod (((global::Java.Lang.Object) this).Handle, id_getWordOfMouthOffer_Ljava_lang_String_, __args), JniHandleOwnership.TransferLocalRef);
			JNIEnv.DeleteLocalRef (native_p0);
			return __ret;
		}

		static Delegate cb_lookupTimeline;
#pragma warning disable 0169
		static Delegate GetLookupTimelineHandler ()
		{
			if (cb_lookupTimeline == null)
				cb_lookupTimeline = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_LookupTimeline);
			return cb_lookupTimeline;
		}

		static IntPtr n_LookupTimeline (IntPtr jnienv, IntPtr native__this)
		{
			// The future returned by the managed implementation goes back to Java as a new local
			// ref.
			global::Com.Zalvetix.Sdk.IApiClient __this = global::Java.Lang.Object.GetObject<global::Com.Zalvetix.Sdk.IApiClient> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.LookupTimeline ());
		}
#pragma warning restore 0169

		IntPtr id_lookupTimeline;
		public unsafe global::Com.Zalvetix.Sdk.IApiFuture LookupTimeline ()
		{
			if (id_lookupTimeline == IntPtr.Zero)
				id_lookupTimeline = JNIEnv.GetMethodID (class_ref, "lookupTimeline", "()Lcom/zalvetix/sdk/ApiFuture;");
			return global::Java.Lang.Object.GetObject<global::Com.Zalvetix.Sdk.IApiFuture> (JNIEnv.CallObjectMethod (((global::Java.Lang.Object) this).Handle, id_lookupTimeline), JniHandleOwnership.TransferLocalRef);
		}

		static Delegate cb_close;
#pragma warning disable 0169
		static Delegate GetCloseHandler ()
		{
			if (cb_close == null)
				cb_close = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_Close);
			return cb_close;
		}

		static void n_Close (IntPtr jnienv, IntPtr native__this)
		{
			// Forwards a Java close call to the managed implementation. The Java reference stays
			// with the caller.
			global::Com.Zalvetix.Sdk.IApiClient __this = global::Java.Lang.Object.GetObject<global::Com.Zalvetix.Sdk.IApiClient> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.Close ();
		}
#pragma warning restore 0169

		IntPtr id_close;
		public unsafe void Close ()
		{
			// Looked up against the runtime class once per wrapper, then reused.
			if (id_close == IntPtr.Zero)
				id_close = JNIEnv.GetMethodID (class_ref, "close", "()V");
			JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_close);
		}
	}
}
