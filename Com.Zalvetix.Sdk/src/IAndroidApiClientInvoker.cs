/*
 * Lets managed code call a Java object that implements the client interface through JNI, and lets
 * Java calls reach a managed implementation of that interface. Each interface member comes as a
 * pair. The instance member looks up its Java method ID once, packs its arguments into a
 * stack-allocated JValue array and invokes the method on the wrapped handle. The static n_
 * callback, exposed through a lazily created delegate, resolves the managed peer from the incoming
 * handle and forwards the call. The constructor checks the handle's type and keeps a global
 * reference to the object's runtime class, which every method-ID lookup uses and Dispose releases.
 * Java objects returned to managed code are wrapped and take over the local reference that the
 * call produced.
 */
using System;
using System.Text;
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.OS;
using Java.Lang;
using Java.IO;
using Com.Zalvetix.Sdk;

using Com.Zalvetix.Sdk.Landers;

namespace Com.Zalvetix.Sdk {
	/// <summary>
	/// Binds this class to the Java interface name. DoNotGenerateAcw=true means no Android callable
	/// wrapper is produced for it, because it only wraps existing Java objects and never stands in
	/// for one.
	/// </summary>
	[global::Android.Runtime.RegisterAttribute ("com/zalvetix/sdk/AndroidApiClient", DoNotGenerateAcw=true)]
	internal class IAndroidApiClientInvoker : global::Java.Lang.Object, global::Com.Zalvetix.Sdk.IAndroidApiClient {
		/// <summary>
		/// Global reference to the concrete runtime class of the wrapped instance, not to the
		/// interface class. Method IDs are resolved against it. It is set once in the constructor
		/// and reset to IntPtr.Zero by Dispose.
		/// </summary>
		IntPtr class_ref;

		/// <summary>
		/// Returns the existing managed peer for the handle, or creates one. The transfer value
		/// says whether the wrapper takes ownership of the JNI reference or leaves it to the
		/// caller.
		/// </summary>
		public static new IAndroidApiClient GetObject (IntPtr handle, global::Android.Runtime.JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<Com.Zalvetix.Sdk.IAndroidApiClient> (handle, transfer);
		}

		/// <summary>
		/// Called inside the base-constructor argument, so a handle whose object does not implement
		/// the Java interface is rejected before the base class takes ownership of it. The
		/// exception names the actual Java class to aid diagnosis.
		/// </summary>
		static IntPtr Validate (IntPtr handle)
		{
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException ($"Unable to convert instance of type '{JNIEnv.GetClassNameFromInstance (handle)}' to type 'com.zalvetix.sdk.AndroidApiClient'.");
			return handle;
		}

		/// <summary>
		/// The class reference is released before the base dispose runs. Zeroing the field makes a
		/// second Dispose skip DeleteGlobalRef instead of deleting an already freed reference.
		/// </summary>
		protected override void Dispose (bool disposing)
		{
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		/// <summary>
		/// By the time this body runs, Validate has passed and the base class holds the object
		/// handle.
		/// </summary>
		public IAndroidApiClientInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			// GetObjectClass returns a local reference, which is valid only within the current JNI
			// frame. It is promoted to a global reference so it can be cached for the object's
			// lifetime, then the local one is freed so the local reference table does not grow.
			IntPtr local_ref = JNIEnv.GetObjectClass (((global::Java.Lang.Object) this).Handle);
			this.class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}

		/// <summary>
		/// Cached marshaling delegate for the Java-to-managed getWordOfMouth call. It is kept in a
		/// static field so the delegate stays reachable while native code may hold a pointer to it.
		/// </summary>
		static Delegate cb_getWordOfMouth;
#pragma warning disable 0169
		/// <summary>
		/// Creates the delegate on first request and returns the same instance afterwards.
		/// JNINativeWrapper.CreateDelegate wraps the static callback so it can be invoked from
		/// native code.
		/// </summary>
		static Delegate GetGetWordOfMouthHandler ()
		{
			if (cb_getWordOfMouth == null)
				cb_getWordOfMouth = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetWordOfMouth);
			return cb_getWordOfMouth;
		}

		/// <summary>
		/// Entry point when Java calls getWordOfMouth on an object backed by a managed
		/// implementation. native__this is borrowed from the JNI frame, hence DoNotTransfer. The
		/// returned value is converted into a new local reference that Java receives as the method
		/// result.
		/// </summary>
		static IntPtr n_GetWordOfMouth (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Zalvetix.Sdk.IAndroidApiClient __this = global::Java.Lang.Object.GetObject<global::Com.Zalvetix.Sdk.IAndroidApiClient> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.WordOfMouth);
		}
#pragma warning restore 0169

		/// <summary>
		/// Per-instance cache of the Java method ID. IntPtr.Zero means it has not been looked up
		/// yet.
		/// </summary>
		IntPtr id_getWordOfMouth;
		public unsafe global::Com.Zalvetix.Sdk.Wordofmouth.IWordOfMouth WordOfMouth {
			get {
				if (id_getWordOfMouth == IntPtr.Zero)
					id_getWordOfMouth = JNIEnv.GetMethodID (class_ref, "getWordOfMouth", "()Lcom/zalvetix/sdk/wordofmouth/WordOfMouth;");
				// TransferLocalRef hands the local reference returned by CallObjectMethod to the
				// wrapper, so it is not leaked. A null Java result yields a null managed value.
				return global::Java.Lang.Object.GetObject<global::Com.Zalvetix.Sdk.Wordofmouth.IWordOfMouth> (JNIEnv.CallObjectMethod (Handle, id_getWordOfMouth), JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Delegate cache for the three-argument showLanderIfUnseen callback, following the same
		/// lazy pattern as the getWordOfMouth handler.
		/// </summary>
		static Delegate cb_showLanderIfUnseen_Landroid_app_Activity_Landroid_view_View_Lcom_zalvetix_sdk_landers_Lander_;
#pragma warning disable 0169
		static Delegate GetShowLanderIfUnseen_Landroid_app_Activity_Landroid_view_View_Lcom_zalvetix_sdk_landers_Lander_Handler ()
		{
			if (cb_showLanderIfUnseen_Landroid_app_Activity_Landroid_view_View_Lcom_zalvetix_sdk_landers_Lander_ == null)
				cb_showLanderIfUnseen_Landroid_app_Activity_Landroid_view_View_Lcom_zalvetix_sdk_landers_Lander_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLLL_V) n_ShowLanderIfUnseen_Landroid_app_Activity_Landroid_view_View_Lcom_zalvetix_sdk_landers_Lander_);
			return cb_showLanderIfUnseen_Landroid_app_Activity_Landroid_view_View_Lcom_zalvetix_sdk_landers_Lander_;
		}

		/// <summary>
		/// Each argument handle is borrowed from the JNI frame, so every wrapper is created with
		/// DoNotTransfer. The Activity, View and Lander are then passed unchanged to the managed
		/// implementation.
		/// </summary>
		static void n_ShowLanderIfUnseen_Landroid_app_Activity_Landroid_view_View_Lcom_zalvetix_sdk_landers_Lander_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1, IntPtr native_p2)
		{
			global::Com.Zalvetix.Sdk.IAndroidApiClient __this = global::Java.Lang.Object.GetObject<global::Com.Zalvetix.Sdk.IAndroidApiClient> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Android.App.Activity p0 = global::Java.Lang.Object.GetObject<global::Android.App.Activity> (native_p0, JniHandleOwnership.DoNotTransfer);
			global::Android.Views.View p1 = global::Java.Lang.Object.GetObject<global::Android.Views.View> (native_p1, JniHandleOwnership.DoNotTransfer);
			global::Com.Zalvetix.Sdk.Landers.Lander p2 = global::Java.Lang.Object.GetObject<global::Com.Zalvetix.Sdk.Landers.Lander> (native_p2, JniHandleOwnership.DoNotTransfer);
			__this.ShowLanderIfUnseen (p0, p1, p2);
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID for the three-argument overload only. JNI IDs are tied to one exact signature,
		/// so the four-argument overload keeps its own ID.
		/// </summary>
		IntPtr id_showLanderIfUnseen_Landroid_app_Activity_Landroid_view_View_Lcom_zalvetix_sdk_landers_Lander_;
		public unsafe void ShowLanderIfUnseen (global::Android.App.Activity p0, global::Android.Views.View p1, global::Com.Zalvetix.Sdk.Landers.Lander p2)
		{
			if (id_showLanderIfUnseen_Landroid_app_Activity_Landroid_view_View_Lcom_zalvetix_sdk_landers_Lander_ == IntPtr.Zero)
				id_showLanderIfUnseen_Landroid_app_Activity_Landroid_view_View_Lcom_zalvetix_sdk_landers_Lander_ = JNIEnv.GetMethodID (class_ref, "showLanderIfUnseen", "(Landroid/app/Activity;Landroid/view/View;Lcom/zalvetix/sdk/landers/Lander;)V");
			// Three JValue slots on the stack, one per parameter in declaration order. Any null
			// managed argument is passed to Java as a null reference (IntPtr.Zero).
			JValue* __args = stackalloc JValue [3];
			__args [0] = new JValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			__args [1] = new JValue (p1 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p1).Handle);
			__args [2] = new JValue (p2 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p2).Handle);
			JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_showLanderIfUnseen_Landroid_app_Activity_Landroid_view_View_Lcom_zalvetix_sdk_landers_Lander_, __args);
		}

		/// <summary>
		/// Delegate cache for the four-argument overload, which adds a lander delegate argument
		/// after the Lander.
		/// </summary>
		static Delegate cb_showLanderIfUnseen_Landroid_app_Activity_Landroid_view_View_Lcom_zalvetix_sdk_landers_Lander_Lcom_zalvetix_sdk_landers_ILanderDelegate_;
#pragma warning disable 0169
		static Delegate GetShowLanderIfUnseen_Landroid_app_Activity_Landroid_view_View_Lcom_zalvetix_sdk_landers_Lander_Lcom_zalvetix_sdk_landers_ILanderDelegate_Handler ()
		{
			if (cb_showLanderIfUnseen_Landroid_app_Activity_Landroid_view_View_Lcom_zalvetix_sdk_landers_Lander_Lcom_zalvetix_sdk_landers_ILanderDelegate_ == null)
				cb_showLanderIfUnseen_Landroid_app_Activity_Landroid_view_View_Lcom_zalvetix_sdk_landers_Lander_Lcom_zalvetix_sdk_landers_ILanderDelegate_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLLLL_V) n_ShowLanderIfUnseen_Landroid_app_Activity_Landroid_view_View_Lcom_zalvetix_sdk_landers_Lander_Lcom_zalvetix_sdk_landers_ILanderDelegate_);
			return cb_showLanderIfUnseen_Landroid_app_Activity_Landroid_view_View_Lcom_zalvetix_sdk_landers_Lander_Lcom_zalvetix_sdk_landers_ILanderDelegate_;
		}

		/// <summary>
		/// Same forwarding as the three-argument callback, with a fourth borrowed handle wrapped as
		/// the lander delegate interface.
		/// </summary>
		static void n_ShowLanderIfUnseen_Landroid_app_Activity_Landroid_view_View_Lcom_zalvetix_sdk_landers_Lander_Lcom_zalvetix_sdk_landers_ILanderDelegate_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1, IntPtr native_p2, IntPtr native_p3)
		{
			global::Com.Zalvetix.Sdk.IAndroidApiClient __this = global::Java.Lang.Object.GetObject<global::Com.Zalvetix.Sdk.IAndroidApiClient> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Android.App.Activity p0 = global::Java.Lang.Object.GetObject<global::Android.App.Activity> (native_p0, JniHandleOwnership.DoNotTransfer);
			global::Android.Views.View p1 = global::Java.Lang.Object.GetObject<global::Android.Views.View> (native_p1, JniHandleOwnership.DoNotTransfer);
			global::Com.Zalvetix.Sdk.Landers.Lander p2 = global::Java.Lang.Object.GetObject<global::Com.Zalvetix.Sdk.Landers.Lander> (native_p2, JniHandleOwnership.DoNotTransfer);
			global::Com.Zalvetix.Sdk.Landers.ILanderDelegate p3 = global::Java.Lang.Object.GetObject<global::Com.Zalvetix.Sdk.Landers.ILanderDelegate> (native_p3, JniHandleOwnership.DoNotTransfer);
			__this.ShowLanderIfUnseen (p0, p1, p2, p3);
		}
#pragma warning restore 0169

		IntPtr id_showLanderIfUnseen_Landroid_app_Activity_Landroid_view_View_Lcom_zalvetix_sdk_landers_Lander_Lcom_zalvetix_sdk_landers_ILanderDelegate_;
		/// <summary>
		/// Differs from the three-argument overload only in the extra delegate argument and its
		/// separate method ID and signature.
		/// </summary>
		public unsafe void ShowLanderIfUnseen (global::Android.App.Activity p0, global::Android.Views.View p1, global::Com.Zalvetix.Sdk.Landers.Lander p2, global::Com.Zalvetix.Sdk.Landers.ILanderDelegate p3)
		{
			if (id_showLanderIfUnseen_Landroid_app_Activity_Landroid_view_View_Lcom_zalvetix_sdk_landers_Lander_Lcom_zalvetix_sdk_landers_ILanderDelegate_ == IntPtr.Zero)
				id_showLanderIfUnseen_Landroid_app_Activity_Landroid_view_View_Lcom_zalvetix_sdk_landers_Lander_Lcom_zalvetix_sdk_landers_ILanderDelegate_ = JNIEnv.GetMethodID (class_ref, "showLanderIfUnseen", "(Landroid/app/Activity;Landroid/view/View;Lcom/zalvetix/sdk/landers/Lander;Lcom/zalvetix/sdk/landers/ILanderDelegate;)V");
			// Four slots here, with the same null-to-IntPtr.Zero mapping as the three-argument
			// overload.
			JValue* __args = stackalloc JValue [4];
			__args [0] = new JValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			__args [1] = new JValue (p1 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p1).Handle);
			__args [2] = new JValue (p2 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p2).Handle);
			__args [3] = new JValue (p3 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p3).Handle);
			JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_showLanderIfUnseen_Landroid_app_Activity_Landroid_view_View_Lcom_zalvetix_sdk_landers_Lander_Lcom_zalvetix_sdk_landers_ILanderDelegate_, __args);
		}

		/// <summary>
		/// Delegate cache for getInAppLander. It and the getTimelineSummary and
		/// getWordOfMouthRewardList entries below all use the no-argument, object-returning
		/// marshaling shape.
		/// </summary>
		static Delegate cb_getInAppLander;
#pragma warning disable 0169
		static Delegate GetGetInAppLanderHandler ()
		{
			if (cb_getInAppLander == null)
				cb_getInAppLander = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetInAppLander);
			return cb_getInAppLander;
		}

		/// <summary>
		/// Returns the managed implementation's future as a fresh local reference for Java.
		/// </summary>
		static IntPtr n_GetInAppLander (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Zalvetix.Sdk.IAndroidApiClient __this = global::Java.Lang.Object.GetObject<global::Com.Zalvetix.Sdk.IAndroidApiClient> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.InAppLander);
		}
#pragma warning restore 0169

		IntPtr id_getInAppLander;
		/// <summary>
		/// Each read makes a new Java call and a new wrapper. The method ID lookup is the only
		/// thing cached.
		/// </summary>
		public unsafe global::Com.Zalvetix.Sdk.IApiFuture InAppLander {
			get {
				if (id_getInAppLander == IntPtr.Zero)
					id_getInAppLander = JNIEnv.GetMethodID (class_ref, "getInAppLander", "()Lcom/zalvetix/sdk/ApiFuture;");
				return global::Java.Lang.Object.GetObject<global::Com.Zalvetix.Sdk.IApiFuture> (JNIEnv.CallObjectMethod (Handle, id_getInAppLander), JniHandleOwnership.TransferLocalRef);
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

		/// <summary>
		/// Java-to-managed forwarding for getTimelineSummary, mirroring n_GetInAppLander.
		/// </summary>
		static IntPtr n_GetTimelineSummary (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Zalvetix.Sdk.IAndroidApiClient __this = global::Java.Lang.Object.GetObject<global::Com.Zalvetix.Sdk.IAndroidApiClient> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.TimelineSummary);
		}
#pragma warning restore 0169

		IntPtr id_getTimelineSummary;
		/// <summary>
		/// Like InAppLander, each read calls into Java and wraps the returned future object.
		/// </summary>
		public unsafe global::Com.Zalvetix.Sdk.IApiFuture TimelineSummary {
			get {
				if (id_getTimelineSummary == IntPtr.Zero)
					id_getTimelineSummary = JNIEnv.GetMethodID (class_ref, "getTimelineSummary", "()Lcom/zalvetix/sdk/ApiFuture;");
				return global::Java.Lang.Object.GetObject<global::Com.Zalvetix.Sdk.IApiFuture> (JNIEnv.CallObjectMethod (Handle, id_getTimelineSummary), JniHandleOwnership.TransferLocalRef);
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

		/// <summary>
		/// Java-to-managed forwarding for getWordOfMouthRewardList.
		/// </summary>
		static IntPtr n_GetWordOfMouthRewardList (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Zalvetix.Sdk.IAndroidApiClient __this = global::Java.Lang.Object.GetObject<global::Com.Zalvetix.Sdk.IAndroidApiClient> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.WordOfMouthRewardList);
		}
#pragma warning restore 0169

		IntPtr id_getWordOfMouthRewardList;
		/// <summary>
		/// Same pattern again: the method ID is cached lazily, then the call result is wrapped with
		/// TransferLocalRef.
		/// </summary>
		public unsafe global::Com.Zalvetix.Sdk.IApiFuture WordOfMouthRewardList {
			get {
				if (id_getWordOfMouthRewardList == IntPtr.Zero)
					id_getWordOfMouthRewardList = JNIEnv.GetMethodID (class_ref, "getWordOfMouthRewardList", "()Lcom/zalvetix/sdk/ApiFuture;");
				return global::Java.Lang.Object.GetObject<global::Com.Zalvetix.Sdk.IApiFuture> (JNIEnv.CallObjectMethod (Handle, id_getWordOfMouthRewardList), JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Delegate cache for fireEvent, which takes one object argument and returns an object,
		/// hence the PPL_L marshaling shape.
		/// </summary>
		static Delegate cb_fireEvent_Lcom_zalvetix_sdk_Event_;
#pragma warning disable 0169
		static Delegate GetFireEvent_Lcom_zalvetix_sdk_Event_Handler ()
		{
			if (cb_fireEvent_Lcom_zalvetix_sdk_Event_ == null)
				cb_fireEvent_Lcom_zalvetix_sdk_Event_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_L) n_FireEvent_Lcom_zalvetix_sdk_Event_);
			return cb_fireEvent_Lcom_zalvetix_sdk_Event_;
		}

		/// <summary>
		/// Wraps the borrowed Event handle, calls the managed FireEvent, and converts the resulting
		/// future into a local reference for Java.
		/// </summary>
		static IntPtr n_FireEvent_Lcom_zalvetix_sdk_Event_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Zalvetix.Sdk.IAndroidApiClient __this = global::Java.Lang.Object.GetObject<global::Com.Zalvetix.Sdk.IAndroidApiClient> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Zalvetix.Sdk.Event p0 = global::Java.Lang.Object.GetObject<global::Com.Zalvetix.Sdk.Event> (native_p0, JniHandleOwnership.DoNotTransfer);
			IntPtr __ret = JNIEnv.ToLocalJniHandle (__this.FireEvent (p0));
			return __ret;
		}
#pragma warning restore 0169

		IntPtr id_fireEvent_Lcom_zalvetix_sdk_Event_;
		/// <summary>
		/// Passes the event's handle, or a null reference when p0 is null, and wraps the returned
		/// future.
		/// </summary>
		public unsafe global::Com.Zalvetix.Sdk.IApiFuture FireEvent (global::Com.Zalvetix.Sdk.Event p0)
		{
			if (id_fireEvent_Lcom_zalvetix_sdk_Event_ == IntPtr.Zero)
				id_fireEvent_Lcom_zalvetix_sdk_Event_ = JNIEnv.GetMethodID (class_ref, "fireEvent", "(Lcom/zalvetix/sdk/Event;)Lcom/zalvetix/sdk/ApiFuture;");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			global::Com.Zalvetix.Sdk.IApiFuture __ret = global::Java.Lang.Object.GetObject<global::Com.Zalvetix.Sdk.IApiFuture> (JNIEnv.CallObjectMethod (((global::Java.Lang.Object) this).Handle, id_fireEvent_Lcom_zalvetix_sdk_Event_, __args), JniHandleOwnership.TransferLocalRef);
			return __ret;
		}

		static Delegate cb_getWordOfMouthOffer_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetGetWordOfMouthOffer_Ljava_lang_String_Handler ()
		{
			if (cb_getWordOfMouthOffer_Ljava_lang_String_ == null)
				cb_getWordOfMouthOffer_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_L) n_GetWordOfMouthOffer_Ljava_lang_String_);
			return cb_getWordOfMouthOffer_Ljava_lang_String_;
		}

		/// <summary>
		/// JNIEnv.GetString copies the Java string into a managed string and leaves the borrowed
		/// argument reference to the JNI frame.
		/// </summary>
		static IntPtr n_GetWordOfMouthOffer_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Zalvetix.Sdk.IAndroidApiClient __this = global::Java.Lang.Object.GetObject<global::Com.Zalvetix.Sdk.IAndroidApiClient> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			IntPtr __ret = JNIEnv.ToLocalJniHandle (__this.GetWordOfMouthOffer (p0));
			return __ret;
		}
#pragma warning restore 0169

		IntPtr id_getWordOfMouthOffer_Ljava_lang_String_;
		/// <summary>
		/// Unlike the object arguments elsewhere, the string must first be turned into a Java
		/// string, which creates a local reference this method owns.
		/// </summary>
		public unsafe global::Com.Zalvetix.Sdk.IApiFuture GetWordOfMouthOffer (string p0)
		{
			if (id_getWordOfMouthOffer_Ljava_lang_String_ == IntPtr.Zero)
				id_getWordOfMouthOffer_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "getWordOfMouthOffer", "(Ljava/lang/String;)Lcom/zalvetix/sdk/ApiFuture;");
			// Creates the Java string that backs the argument. Its local reference is freed after
			// the call returns.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (native_p0);
			global::Com.Zalvetix.Sdk.IApiFuture __ret = global::Java.Lang.Object.GetObject<global::Com.Zalvetix.Sdk.IApiFuture> (JNIEnv.CallObjectMethod (((global::Java.Lang.Object) this).Handle, id_getWordOfMouthOffer_Ljava_lang_String_, __args), JniHandleOwnership.TransferLocalRef);
			// Deleted only after CallObjectMethod returns, because Java no longer needs the
			// argument. Without this, every call would leave one extra local reference alive until
			// the surrounding JNI frame ends.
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

		/// <summary>
		/// Java-to-managed forwarding for lookupTimeline. Unlike the getters above, it maps to a
		/// method on the managed side, not a property.
		/// </summary>
		static IntPtr n_LookupTimeline (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Zalvetix.Sdk.IAndroidApiClient __this = global::Java.Lang.Object.GetObject<global::Com.Zalvetix.Sdk.IAndroidApiClient> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.LookupTimeline ());
		}
#pragma warning restore 0169

		IntPtr id_lookupTimeline;
		/// <summary>
		/// Same lazy-ID-then-call shape as the future-returning properties, exposed as a method.
		/// </summary>
		public unsafe global::Com.Zalvetix.Sdk.IApiFuture LookupTimeline ()
		{
			if (id_lookupTimeline == IntPtr.Zero)
				id_lookupTimeline = JNIEnv.GetMethodID (class_ref, "lookupTimeline", "()Lcom/zalvetix/sdk/ApiFuture;");
			return global::Java.Lang.Object.GetObject<global::Com.Zalvetix.Sdk.IApiFuture> (JNIEnv.CallObjectMethod (Handle, id_lookupTimeline), JniHandleOwnership.TransferLocalRef);
		}

		static Delegate cb_close;
#pragma warning disable 0169
		/// <summary>
		/// Delegate cache for close, which takes no arguments and returns nothing (the PP_V shape).
		/// </summary>
		static Delegate GetCloseHandler ()
		{
			if (cb_close == null)
				cb_close = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_Close);
			return cb_close;
		}

		/// <summary>
		/// Forwards a Java close call to the managed implementation.
		/// </summary>
		static void n_Close (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Zalvetix.Sdk.IAndroidApiClient __this = global::Java.Lang.Object.GetObject<global::Com.Zalvetix.Sdk.IAndroidApiClient> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.Close ();
		}
#pragma warning restore 0169

		IntPtr id_close;
		/// <summary>
		/// Invokes close on the wrapped Java object. This is a separate step from Dispose, which
		/// only releases this wrapper's JNI references.
		/// </summary>
		public unsafe void Close ()
		{
			if (id_close == IntPtr.Zero)
				id_close = JNIEnv.GetMethodID (class_ref, "close", "()V");
			JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_close);
		}

		/// <summary>
		/// Shared member table keyed by the Java interface name and this managed type. Its peer
		/// type is the interface class, which Validate checks against, whereas class_ref points at
		/// the concrete runtime class.
		/// </summary>
		static readonly global::Java.Interop.JniPeerMembers _members = new XAPeerMembers ("com/zalvetix/sdk/AndroidApiClient", typeof (IAndroidApiClientInvoker));

		/// <summary>
		/// Handle of the interface class taken from _members. It is used only for the instanceof
		/// check in Validate.
		/// </summary>
		static IntPtr java_class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Gives the base class the shared member table for this peer type.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsableAttribute (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsableAttribute (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Tells the base class which Java class its JNI member lookups are relative to, here the
		/// concrete runtime class held in class_ref.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsableAttribute (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsableAttribute (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		/// <summary>
		/// The managed type paired with ThresholdClass, taken from the shared member table.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsableAttribute (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsableAttribute (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}
	}
}
