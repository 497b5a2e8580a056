/*
 * Exposes a Java SDK entry class to .NET on Android through JNI. Each managed member looks up the
 * Java method named in its Register attribute through the shared static _members table, calls it,
 * and wraps the returned JNI reference in a managed object. For members that can be overridden, a
 * cached delegate and an n_ callback route calls made from Java back into the managed virtual
 * member, so an override in a managed subclass is reached from both sides. The static Create,
 * SetClientBuilder and Instance members call static Java methods, and the rest call instance
 * methods on this object. The nested types let a builder cross the boundary either as a Java
 * object wrapped by the invoker or as the default Java builder.
 */
using System;
using System.Text;
using Java.Interop;
using Android.Runtime;

namespace Com.Zalvetix.Sdk {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.zalvetix.sdk']/class[@name='Zalvetix']"
	[global::Android.Runtime.Register ("com/zalvetix/sdk/Zalvetix", DoNotGenerateAcw=true)]
	public class Zalvetix : global::Java.Lang.Object, global::Com.Zalvetix.Sdk.IAndroidApiClient, global::Com.Zalvetix.Sdk.IApiClient, global::Java.IO.ICloseable {

		/// <summary>
		/// JNI class handle of the bound Java class, read from the peer-type record held by
		/// _members. It is not a new reference, so callers should not delete it.
		/// </summary>
		internal static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Gives the binding runtime the member table it uses to turn each "name.signature" id
		/// string in this class into a JNI method ID.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// ThresholdClass and ThresholdType name the Java class and managed type this wrapper
		/// declares. The InvokeVirtual calls below compare the object's managed type with the
		/// declared one. For a managed subclass they call this class's Java method non-virtually,
		/// so an override that calls base does not loop back into itself through Java.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// The runtime uses this constructor to wrap an existing Java instance. transfer says
		/// whether the wrapper takes over the incoming reference or works from a copy.
		/// </summary>
		protected Zalvetix (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.zalvetix.sdk']/class[@name='Zalvetix']/method[@name='getInAppLander' and count(parameter)=0]"
		[Register ("getInAppLander", "()Lcom/zalvetix/sdk/ApiFuture;", "GetGetInAppLanderHandler")]
		public virtual unsafe global::Com.Zalvetix.Sdk.IApiFuture InAppLander {
			get {
				const string __id = "getInAppLander.()Lcom/zalvetix/sdk/ApiFuture;";
				// The id must name the same method and signature as the Register attribute above.
				// null stands for an empty argument list.
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				// TransferLocalRef makes the returned wrapper take over the call's local
				// reference, so repeated reads do not pile up references. A Java null becomes
				// null.
				return global::Java.Lang.Object.GetObject<global::Com.Zalvetix.Sdk.IApiFuture> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// The callback delegate is built on first request and kept in a static field. This keeps
		/// the marshalled delegate reachable for as long as Java may call through it.
		/// </summary>
		static Delegate? cb_getInAppLander;
#pragma warning disable 0169
		/// <summary>
		/// This handler is named in the Register attribute above. The runtime calls it while
		/// registering native methods for a managed subclass, and binds the returned delegate to
		/// the Java method.
		/// </summary>
		static Delegate GetGetInAppLanderHandler ()
		{
			// The cast type must match n_GetInAppLander's shape: two IntPtr parameters plus an
			// IntPtr result. The void n_Close uses _JniMarshal_PP_V instead.
			if (cb_getInAppLander == null)
				cb_getInAppLander = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetInAppLander);
			return cb_getInAppLander;
		}

		/// <summary>
		/// Runs when Java calls the getter on an object backed by a managed subclass. It finds the
		/// managed peer without taking over the caller's reference, reads the virtual property so
		/// any override runs, and returns a new local reference for Java to own.
		/// </summary>
		static IntPtr n_GetInAppLander (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Zalvetix.Sdk.Zalvetix __this = global::Java.Lang.Object.GetObject<global::Com.Zalvetix.Sdk.Zalvetix> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.ToLocalJniHandle (__this.InAppLander);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.zalvetix.sdk']/class[@name='Zalvetix']/method[@name='getInstance' and count(parameter)=0]"
		[Register ("getInstance", "()Lcom/zalvetix/sdk/Zalvetix;", "")]
		public static unsafe global::Com.Zalvetix.Sdk.Zalvetix Instance {
			// The empty third value in Register means no handler exists. This static getter
			// therefore cannot be overridden from a managed subclass.
			get {
				const string __id = "getInstance.()Lcom/zalvetix/sdk/Zalvetix;";
				// This is a static Java call, so no instance is passed, only the id and no
				// arguments.
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, null);
				return global::Java.Lang.Object.GetObject<global::Com.Zalvetix.Sdk.Zalvetix> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.zalvetix.sdk']/class[@name='Zalvetix']/method[@name='getTimelineSummary' and count(parameter)=0]"
		[Register ("getTimelineSummary", "()Lcom/zalvetix/sdk/ApiFuture;", "GetGetTimelineSummaryHandler")]
		public virtual  unsafe global::Com.Zalvetix.Sdk.IApiFuture TimelineSummary {
			get {
				const string __id = "getTimelineSummary.()Lcom/zalvetix/sdk/ApiFuture;";
				// This follows the same pattern as InAppLander: a virtual call on this object,
				// with the returned local reference taken over by the wrapper.
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				return global::Java.Lang.Object.GetObject<global::Com.Zalvetix.Sdk.IApiFuture> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate? cb_getTimelineSummary;
#pragma warning disable 0169
		/// <summary>
		/// This handler is resolved by name from the Register string, so renaming it breaks
		/// registration for managed subclasses.
		/// </summary>
		static Delegate GetGetTimelineSummaryHandler ()
		{
			if (cb_getTimelineSummary == null)
				cb_getTimelineSummary = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetTimelineSummary);
			return cb_getTimelineSummary;
		}

		static IntPtr n_GetTimelineSummary (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Zalvetix.Sdk.Zalvetix __this = global::Java.Lang.Object.GetObject<global::Com.Zalvetix.Sdk.Zalvetix> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// ToLocalJniHandle hands Java a fresh local reference. A null result from the override
			// becomes a zero handle, which Java reads as null.
			return JNIEnv.ToLocalJniHandle (__this.TimelineSummary);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.zalvetix.sdk']/class[@name='Zalvetix']/method[@name='getWordOfMouth' and count(parameter)=0]"
		[Register ("getWordOfMouth", "()Lcom/zalvetix/sdk/wordofmouth/WordOfMouth;", "GetGetWordOfMouthHandler")]
		public virtual unsafe global::Com.Zalvetix.Sdk.Wordofmouth.IWordOfMouth WordOfMouth {
			get {
				const string __id = "getWordOfMouth.()Lcom/zalvetix/sdk/wordofmouth/WordOfMouth;";
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				// The result is wrapped as the word-of-mouth interface type from its own
				// namespace. An object that does not implement it fails here, not at the Java
				// call.
				return global::Java.Lang.Object.GetObject<global::Com.Zalvetix.Sdk.Wordofmouth.IWordOfMouth> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate? cb_getWordOfMouth;
#pragma warning disable 0169
		static Delegate GetGetWordOfMouthHandler ()
		{
			if (cb_getWordOfMouth == null)
				cb_getWordOfMouth = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetWordOfMouth);
			return cb_getWordOfMouth;
		}

		static IntPtr n_GetWordOfMouth (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Zalvetix.Sdk.Zalvetix __this = global::Java.Lang.Object.GetObject<global::Com.Zalvetix.Sdk.Zalvetix> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.ToLocalJniHandle (__this.WordOfMouth);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.zalvetix.sdk']/class[@name='Zalvetix']/method[@name='getWordOfMouthRewardList' and count(parameter)=0]"
		[Register ("getWordOfMouthRewardList", "()Lcom/zalvetix/sdk/ApiFuture;", "GetGetWordOfMouthRewardListHandler")]
		public virtual  unsafe global::Com.Zalvetix.Sdk.IApiFuture WordOfMouthRewardList {
			get {
				// This is the same pattern as the other future-returning getters. Each read makes
				// a new JNI call; nothing is cached on the managed side.
				const string __id = "getWordOfMouthRewardList.()Lcom/zalvetix/sdk/ApiFuture;";
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				return global::Java.Lang.Object.GetObject<global::Com.Zalvetix.Sdk.IApiFuture> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate? cb_getWordOfMouthRewardList;
#pragma warning disable 0169
		static Delegate GetGetWordOfMouthRewardListHandler ()
		{
			// The cached delegate is built once per process, no matter how many instances or
			// subclasses exist.
			if (cb_getWordOfMouthRewardList == null)
				cb_getWordOfMouthRewardList = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetWordOfMouthRewardList);
			return cb_getWordOfMouthRewardList;
		}

		static IntPtr n_GetWordOfMouthRewardList (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Zalvetix.Sdk.Zalvetix __this = global::Java.Lang.Object.GetObject<global::Com.Zalvetix.Sdk.Zalvetix> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// The override's future is converted back to a JNI handle for the Java caller.
			return JNIEnv.ToLocalJniHandle (__this.WordOfMouthRewardList);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.zalvetix.sdk']/class[@name='Zalvetix']/method[@name='close' and count(parameter)=0]"
		[Register ("close", "()V", "GetCloseHandler")]
		public virtual unsafe void Close ()
		{
			// This forwards to Java close(), which also fulfils the ICloseable contract. It does
			// not dispose this managed wrapper, so its JNI reference is held until Dispose or
			// finalization.
			const string __id = "close.()V";
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, null);
		}

		static Delegate? cb_close;
#pragma warning disable 0169
		static Delegate GetCloseHandler ()
		{
			// Close returns nothing, so its delegate type ends in V and n_Close returns void.
			if (cb_close == null)
				cb_close = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_Close);
			return cb_close;
		}

		static void n_Close (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Zalvetix.Sdk.Zalvetix __this = global::Java.Lang.Object.GetObject<global::Com.Zalvetix.Sdk.Zalvetix> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Calling the virtual Close lets a managed override run when Java code closes the
			// object.
			__this.Close ();
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.zalvetix.sdk']/class[@name='Zalvetix']/method[@name='create' and count(parameter)=2 and parameter[1][@type='android.app.Application'] and parameter[2][@type='com.zalvetix.sdk.Config']]"
		[Register ("create", "(Landroid/app/Application;Lcom/zalvetix/sdk/Config;)V", "")]
		public static unsafe void Create (global::Android.App.Application? app, global::Com.Zalvetix.Sdk.Config? config)
		{
			// Static with an empty handler string, so Java calls to create never route back into
			// managed code.
			const string __id = "create.(Landroid/app/Application;Lcom/zalvetix/sdk/Config;)V";
			try {
				// The argument slots live on the stack for this call only. They hold raw handles
				// that the collector does not track.
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				// A null argument is passed as a zero handle, which Java reads as null. The cast
				// to Java.Lang.Object reads the wrapper's handle.
				__args [0] = new JniArgumentValue ((app == null) ? IntPtr.Zero : ((global::Java.Lang.Object) app).Handle);
				__args [1] = new JniArgumentValue ((config == null) ? IntPtr.Zero : ((global::Java.Lang.Object) config).Handle);
				_members.StaticMethods.InvokeVoidMethod (__id, __args);
			} finally {
				// KeepAlive keeps each wrapper reachable until the Java call returns. Otherwise a
				// collection during the call could finalize one and release the handle that __args
				// still points at.
				GC.KeepAlive (app);
				GC.KeepAlive (config);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.zalvetix.sdk']/class[@name='Zalvetix']/method[@name='fireEvent' and count(parameter)=1 and parameter[1][@type='com.zalvetix.sdk.Event']]"
		[Register ("fireEvent", "(Lcom/zalvetix/sdk/Event;)Lcom/zalvetix/sdk/ApiFuture;", "GetFireEvent_Lcom_zalvetix_sdk_Event_Handler")]
		public virtual unsafe global::Com.Zalvetix.Sdk.IApiFuture? FireEvent (global::Com.Zalvetix.Sdk.Event? e)
		{
			const string __id = "fireEvent.(Lcom/zalvetix/sdk/Event;)Lcom/zalvetix/sdk/ApiFuture;";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A null event is passed to Java as null; FireEvent itself does no check.
				__args [0] = new JniArgumentValue ((e == null) ? IntPtr.Zero : ((global::Java.Lang.Object) e).Handle);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
				// The future is wrapped from the call's local reference, and a Java null gives a
				// null result, as the nullable return type allows.
				return global::Java.Lang.Object.GetObject<global::Com.Zalvetix.Sdk.IApiFuture> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// Only the event needs KeepAlive, because this is the only managed wrapper whose
				// handle sits in __args.
				GC.KeepAlive (e);
			}
		}

		static Delegate? cb_fireEvent_Lcom_zalvetix_sdk_Event_;
#pragma warning disable 0169
		static Delegate GetFireEvent_Lcom_zalvetix_sdk_Event_Handler ()
		{
			// FireEvent takes one object argument, so its delegate type has one more L than the
			// getters' and returns IntPtr.
			if (cb_fireEvent_Lcom_zalvetix_sdk_Event_ == null)
				cb_fireEvent_Lcom_zalvetix_sdk_Event_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_L) n_FireEvent_Lcom_zalvetix_sdk_Event_);
			return cb_fireEvent_Lcom_zalvetix_sdk_Event_;
		}

		static IntPtr n_FireEvent_Lcom_zalvetix_sdk_Event_ (IntPtr jnienv, IntPtr native__this, IntPtr native_e)
		{
			global::Com.Zalvetix.Sdk.Zalvetix __this = global::Java.Lang.Object.GetObject<global::Com.Zalvetix.Sdk.Zalvetix> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// The event may be null: GetObject on a zero handle yields null. __this, by contrast,
			// is asserted non-null with the ! operator.
			global::Com.Zalvetix.Sdk.Event? e = global::Java.Lang.Object.GetObject<global::Com.Zalvetix.Sdk.Event> (native_e, JniHandleOwnership.DoNotTransfer);
			IntPtr __ret = JNIEnv.ToLocalJniHandle (__this.FireEvent (e));
			return __ret;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.zalvetix.sdk']/class[@name='Zalvetix']/method[@name='getWordOfMouthOffer' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("getWordOfMouthOffer", "(Ljava/lang/String;)Lcom/zalvetix/sdk/ApiFuture;", "GetGetWordOfMouthOffer_Ljava_lang_String_Handler")]
		public virtual unsafe global::Com.Zalvetix.Sdk.IApiFuture GetWordOfMouthOffer (string insertionPoint)
		{
			const string __id = "getWordOfMouthOffer.(Ljava/lang/String;)Lcom/zalvetix/sdk/ApiFuture;";
			// The managed string is copied into a new Java string held as a local reference.
			// Unlike wrapped objects, it is released by explicit deletion rather than kept alive
			// with KeepAlive.
			IntPtr native_insertionPoint = JNIEnv.NewString (insertionPoint);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_insertionPoint);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
				return global::Java.Lang.Object.GetObject<global::Com.Zalvetix.Sdk.IApiFuture> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// Deleting in finally frees the local reference even when the Java call throws.
				JNIEnv.DeleteLocalRef (native_insertionPoint);
			}
		}

		static Delegate? cb_getWordOfMouthOffer_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetGetWordOfMouthOffer_Ljava_lang_String_Handler ()
		{
			if (cb_getWordOfMouthOffer_Ljava_lang_String_ == null)
				cb_getWordOfMouthOffer_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_L) n_GetWordOfMouthOffer_Ljava_lang_String_);
			return cb_getWordOfMouthOffer_Ljava_lang_String_;
		}

		static IntPtr n_GetWordOfMouthOffer_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_insertionPoint)
		{
			global::Com.Zalvetix.Sdk.Zalvetix __this = global::Java.Lang.Object.GetObject<global::Com.Zalvetix.Sdk.Zalvetix> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// GetString copies Java's string into a managed string. DoNotTransfer leaves the
			// caller's reference for JNI to free when the native method returns.
			string? insertionPoint = JNIEnv.GetString (native_insertionPoint, JniHandleOwnership.DoNotTransfer);
			// The override receives the copied string, and its future is returned to Java as a new
			// local reference.
			IntPtr __ret = JNIEnv.ToLocalJniHandle (__this.GetWordOfMouthOffer (insertionPoint));
			return __ret;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.zalvetix.sdk']/class[@name='Zalvetix']/method[@name='lookupTimeline' and count(parameter)=0]"
		[Register ("lookupTimeline", "()Lcom/zalvetix/sdk/ApiFuture;", "GetLookupTimelineHandler")]
		public virtual unsafe global::Com.Zalvetix.Sdk.IApiFuture LookupTimeline ()
		{
			const string __id = "lookupTimeline.()Lcom/zalvetix/sdk/ApiFuture;";
			// This is a method rather than a property, but it uses the same no-argument virtual
			// call as the getters above.
			var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
			return global::Java.Lang.Object.GetObject<global::Com.Zalvetix.Sdk.IApiFuture> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}

		static Delegate? cb_lookupTimeline;
#pragma warning disable 0169
		static Delegate GetLookupTimelineHandler ()
		{
			if (cb_lookupTimeline == null)
				cb_lookupTimeline = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_LookupTimeline);
			return cb_lookupTimeline;
		}

		static IntPtr n_LookupTimeline (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Zalvetix.Sdk.Zalvetix __this = global::Java.Lang.Object.GetObject<global::Com.Zalvetix.Sdk.Zalvetix> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// As in the other callbacks, calling through the virtual member lets a managed
			// override of LookupTimeline run for Java callers.
			return JNIEnv.ToLocalJniHandle (__this.LookupTimeline ());
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.zalvetix.sdk']/class[@name='Zalvetix']/method[@name='setClientBuilder' and count(parameter)=1 and parameter[1][@type='com.zalvetix.sdk.Zalvetix.ClientBuilder']]"
		[Register ("setClientBuilder", "(Lcom/zalvetix/sdk/Zalvetix$ClientBuilder;)V", "")]
		public static unsafe void SetClientBuilder (global::Com.Zalvetix.Sdk.Zalvetix.IClientBuilder? clientBuilder)
		{
			// This static setter has no handler, so it cannot be overridden.
			const string __id = "setClientBuilder.(Lcom/zalvetix/sdk/Zalvetix$ClientBuilder;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// The interface is cast to Java.Lang.Object to read its handle. A managed
				// IClientBuilder must therefore derive from Java.Lang.Object, or the cast throws
				// InvalidCastException.
				__args [0] = new JniArgumentValue ((clientBuilder == null) ? IntPtr.Zero : ((global::Java.Lang.Object) clientBuilder).Handle);
				_members.StaticMethods.InvokeVoidMethod (__id, __args);
			} finally {
				// KeepAlive holds the builder wrapper until the Java call has taken the handle.
				GC.KeepAlive (clientBuilder);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.zalvetix.sdk']/class[@name='Zalvetix']/method[@name='showLanderIfUnseen' and count(parameter)=3 and parameter[1][@type='android.app.Activity'] and parameter[2][@type='android.view.View'] and parameter[3][@type='com.zalvetix.sdk.landers.Lander']]"
		[Register ("showLanderIfUnseen", "(Landroid/app/Activity;Landroid/view/View;Lcom/zalvetix/sdk/landers/Lander;)V", "GetShowLanderIfUnseen_Landroid_app_Activity_Landroid_view_View_Lcom_zalvetix_sdk_landers_Lander_Handler")]
		public virtual unsafe void ShowLanderIfUnseen (global::Android.App.Activity mainActivity, global::Android.Views.View view, global::Com.Zalvetix.Sdk.Landers.Lander lander)
		{
			const string __id = "showLanderIfUnseen.(Landroid/app/Activity;Landroid/view/View;Lcom/zalvetix/sdk/landers/Lander;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				// The parameters are declared non-nullable, but each is still tested and a null is
				// sent to Java as a zero handle.
				__args [0] = new JniArgumentValue ((mainActivity == null) ? IntPtr.Zero : ((global::Java.Lang.Object) mainActivity).Handle);
				__args [1] = new JniArgumentValue ((view == null) ? IntPtr.Zero : ((global::Java.Lang.Object) view).Handle);
				__args [2] = new JniArgumentValue ((lander == null) ? IntPtr.Zero : ((global::Java.Lang.Object) lander).Handle);
				// The three-argument and four-argument overloads share the Java name
				// showLanderIfUnseen. Only the signature in each id string tells them apart.
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				// All three wrappers stay reachable until the Java call returns, in the same order
				// as __args.
				GC.KeepAlive (mainActivity);
				GC.KeepAlive (view);
				GC.KeepAlive (lander);
			}
		}

		static Delegate? cb_showLanderIfUnseen_Landroid_app_Activity_Landroid_view_View_Lcom_zalvetix_sdk_landers_Lander_;
#pragma warning disable 0169
		static Delegate GetShowLanderIfUnseen_Landroid_app_Activity_Landroid_view_View_Lcom_zalvetix_sdk_landers_Lander_Handler ()
		{
			// This overload has three object arguments and no result, hence the PPLLL_V delegate
			// shape.
			if (cb_showLanderIfUnseen_Landroid_app_Activity_Landroid_view_View_Lcom_zalvetix_sdk_landers_Lander_ == null)
				cb_showLanderIfUnseen_Landroid_app_Activity_Landroid_view_View_Lcom_zalvetix_sdk_landers_Lander_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLLL_V) n_ShowLanderIfUnseen_Landroid_app_Activity_Landroid_view_View_Lcom_zalvetix_sdk_landers_Lander_);
			return cb_showLanderIfUnseen_Landroid_app_Activity_Landroid_view_View_Lcom_zalvetix_sdk_landers_Lander_;
		}

		static void n_ShowLanderIfUnseen_Landroid_app_Activity_Landroid_view_View_Lcom_zalvetix_sdk_landers_Lander_ (IntPtr jnienv, IntPtr native__this, IntPtr native_mainActivity, IntPtr native_view, IntPtr native_lander)
		{
			global::Com.Zalvetix.Sdk.Zalvetix __this = global::Java.Lang.Object.GetObject<global::Com.Zalvetix.Sdk.Zalvetix> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// The activity and view are asserted non-null with !, matching the managed parameters,
			// while the lander may arrive as null.
			global::Android.App.Activity mainActivity = global::Java.Lang.Object.GetObject<global::Android.App.Activity> (native_mainActivity, JniHandleOwnership.DoNotTransfer)!;
			global::Android.Views.View view = global::Java.Lang.Object.GetObject<global::Android.Views.View> (native_view, JniHandleOwnership.DoNotTransfer)!;
			global::Com.Zalvetix.Sdk.Landers.Lander? lander = global::Java.Lang.Object.GetObject<global::Com.Zalvetix.Sdk.Landers.Lander> (native_lander, JniHandleOwnership.DoNotTransfer);
			__this.ShowLanderIfUnseen (mainActivity, view, lander);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.zalvetix.sdk']/class[@name='Zalvetix']/method[@name='showLanderIfUnseen' and count(parameter)=4 and parameter[1][@type='android.app.Activity'] and parameter[2][@type='android.view.View'] and parameter[3][@type='com.zalvetix.sdk.landers.Lander'] and parameter[4][@type='com.zalvetix.sdk.landers.ILanderDelegate']]"
		[Register ("showLanderIfUnseen", "(Landroid/app/Activity;Landroid/view/View;Lcom/zalvetix/sdk/landers/Lander;Lcom/zalvetix/sdk/landers/ILanderDelegate;)V", "GetShowLanderIfUnseen_Landroid_app_Activity_Landroid_view_View_Lcom_zalvetix_sdk_landers_Lander_Lcom_zalvetix_sdk_landers_ILanderDelegate_Handler")]
		public virtual unsafe void ShowLanderIfUnseen (global::Android.App.Activity mainActivity, global::Android.Views.View? parent, global::Com.Zalvetix.Sdk.Landers.Lander? lander, global::Com.Zalvetix.Sdk.Landers.ILanderDelegate? @delegate)
		{
			// This id adds the delegate parameter, so it resolves to a different Java method than
			// the three-argument overload.
			const string __id = "showLanderIfUnseen.(Landroid/app/Activity;Landroid/view/View;Lcom/zalvetix/sdk/landers/Lander;Lcom/zalvetix/sdk/landers/ILanderDelegate;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [4];
				__args [0] = new JniArgumentValue ((mainActivity == null) ? IntPtr.Zero : ((global::Java.Lang.Object) mainActivity).Handle);
				__args [1] = new JniArgumentValue ((parent == null) ? IntPtr.Zero : ((global::Java.Lang.Object) parent).Handle);
				__args [2] = new JniArgumentValue ((lander == null) ? IntPtr.Zero : ((global::Java.Lang.Object) lander).Handle);
				// @delegate escapes the C# keyword. A null delegate is passed to Java as null.
				__args [3] = new JniArgumentValue ((@delegate == null) ? IntPtr.Zero : ((global::Java.Lang.Object) @delegate).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				GC.KeepAlive (mainActivity);
				GC.KeepAlive (parent);
				GC.KeepAlive (lander);
				// Four wrappers occupy __args here, so all four are kept alive.
				GC.KeepAlive (@delegate);
			}
		}

		static Delegate? cb_showLanderIfUnseen_Landroid_app_Activity_Landroid_view_View_Lcom_zalvetix_sdk_landers_Lander_Lcom_zalvetix_sdk_landers_ILanderDelegate_;
#pragma warning disable 0169
		static Delegate GetShowLanderIfUnseen_Landroid_app_Activity_Landroid_view_View_Lcom_zalvetix_sdk_landers_Lander_Lcom_zalvetix_sdk_landers_ILanderDelegate_Handler ()
		{
			if (cb_showLanderIfUnseen_Landroid_app_Activity_Landroid_view_View_Lcom_zalvetix_sdk_landers_Lander_Lcom_zalvetix_sdk_landers_ILanderDelegate_ == null)
				cb_showLanderIfUnseen_Landroid_app_Activity_Landroid_view_View_Lcom_zalvetix_sdk_landers_Lander_Lcom_zalvetix_sdk_landers_ILanderDelegate_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLLLL_V) n_ShowLanderIfUnseen_Landroid_app_Activity_Landroid_view_View_Lcom_zalvetix_sdk_landers_Lander_Lcom_zalvetix_sdk_landers_ILanderDelegate_);
			return cb_showLanderIfUnseen_Landroid_app_Activity_Landroid_view_View_Lcom_zalvetix_sdk_landers_Lander_Lcom_zalvetix_sdk_landers_ILanderDelegate_;
		}

		static void n_ShowLanderIfUnseen_Landroid_app_Activity_Landroid_view_View_Lcom_zalvetix_sdk_landers_Lander_Lcom_zalvetix_sdk_landers_ILanderDelegate_ (IntPtr jnienv, IntPtr native__this, IntPtr native_mainActivity, IntPtr native_parent, IntPtr native_lander, IntPtr native__delegate)
		{
			global::Com.Zalvetix.Sdk.Zalvetix __this = global::Java.Lang.Object.GetObject<global::Com.Zalvetix.Sdk.Zalvetix> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Android.App.Activity mainActivity = global::Java.Lang.Object.GetObject<global::Android.App.Activity> (native_mainActivity, JniHandleOwnership.DoNotTransfer)!;
			// Only the activity is asserted non-null in this overload. The parent, lander and
			// delegate can each reach the managed method as null.
			global::Android.Views.View? parent = global::Java.Lang.Object.GetObject<global::Android.Views.View> (native_parent, JniHandleOwnership.DoNotTransfer);
			global::Com.Zalvetix.Sdk.Landers.Lander? lander = global::Java.Lang.Object.GetObject<global::Com.Zalvetix.Sdk.Landers.Lander> (native_lander, JniHandleOwnership.DoNotTransfer);
			global::Com.Zalvetix.Sdk.Landers.ILanderDelegate? @delegate = global::Java.Lang.Object.GetObject<global::Com.Zalvetix.Sdk.Landers.ILanderDelegate> (native__delegate, JniHandleOwnership.DoNotTransfer);
			__this.ShowLanderIfUnseen (mainActivity, parent, lander, @delegate);
		}
#pragma warning restore 0169

		/// <summary>
		/// Declared last, but as a static initializer it runs before any member above first reads
		/// it. It pairs the Java class name with this managed type, and each nested type keeps its
		/// own table.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/zalvetix/sdk/Zalvetix", typeof (global::Com.Zalvetix.Sdk.Zalvetix));


		// Metadata.xml XPath interface reference: path="/api/package[@name='com.zalvetix.sdk']/class[@name='Zalvetix']/interface[@name='Zalvetix.ClientBuilder']"
		[global::Android.Runtime.Register ("com/zalvetix/sdk/Zalvetix$ClientBuilder", DoNotGenerateAcw=true)]
		internal class IClientBuilderInvoker : global::Java.Lang.Object, global::Com.Zalvetix.Sdk.Zalvetix.IClientBuilder {

			/// <summary>
			/// This table is keyed to the interface's Java name and is used for ThresholdType and
			/// for the class handle Validate checks against.
			/// </summary>
			static readonly JniPeerMembers _members = new XAPeerMembers ("com/zalvetix/sdk/Zalvetix$ClientBuilder", typeof (global::Com.Zalvetix.Sdk.Zalvetix.IClientBuilderInvoker));

			/// <summary>
			/// This is the class handle of the interface itself, used by Validate. It is separate
			/// from the per-instance class_ref field below.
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
				// Inside this nested class, class_ref is the instance field holding the runtime
				// class of the wrapped object, not the outer static Zalvetix.class_ref.
				get { return class_ref; }
			}

			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
			protected override global::System.Type ThresholdType {
				get { return _members.ManagedPeerType; }
			}

			/// <summary>
			/// Global reference to the wrapped object's runtime class. It is created in the
			/// constructor and released in Dispose, and Build looks up its method ID on this class.
			/// </summary>
			IntPtr class_ref;

			/// <summary>
			/// Returns the managed peer registered for the handle, or a new wrapper for it, typed
			/// as the interface.
			/// </summary>
			public static global::Com.Zalvetix.Sdk.Zalvetix.IClientBuilder? GetObject (IntPtr handle, JniHandleOwnership transfer)
			{
				return global::Java.Lang.Object.GetObject<global::Com.Zalvetix.Sdk.Zalvetix.IClientBuilder> (handle, transfer);
			}

			/// <summary>
			/// Validate runs inside the base-constructor call, before the base takes the handle. A
			/// Java object that does not implement the interface is rejected with
			/// InvalidCastException naming its real class.
			/// </summary>
			static IntPtr Validate (IntPtr handle)
			{
				if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
					throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
							JNIEnv.GetClassNameFromInstance (handle), "com.zalvetix.sdk.Zalvetix.ClientBuilder"));
				return handle;
			}

			protected override void Dispose (bool disposing)
			{
				// The class reference is deleted once and zeroed, so a second Dispose call does
				// not delete it again. The base then releases the object handle.
				if (this.class_ref != IntPtr.Zero)
					JNIEnv.DeleteGlobalRef (this.class_ref);
				this.class_ref = IntPtr.Zero;
				base.Dispose (disposing);
			}

			public IClientBuilderInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
			{
				// GetObjectClass returns a local reference that stops being valid once the current
				// native frame ends. It is promoted to a global reference and the local one
				// deleted at once.
				IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
				class_ref = JNIEnv.NewGlobalRef (local_ref);
				JNIEnv.DeleteLocalRef (local_ref);
			}

			static Delegate? cb_build_Lcom_zalvetix_sdk_Platform_Lcom_zalvetix_sdk_Config_;
#pragma warning disable 0169
			static Delegate GetBuild_Lcom_zalvetix_sdk_Platform_Lcom_zalvetix_sdk_Config_Handler ()
			{
				// The invoker keeps its own cached callback delegate, separate from
				// DefaultClientBuilder's field of the same name.
				if (cb_build_Lcom_zalvetix_sdk_Platform_Lcom_zalvetix_sdk_Config_ == null)
					cb_build_Lcom_zalvetix_sdk_Platform_Lcom_zalvetix_sdk_Config_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLL_L) n_Build_Lcom_zalvetix_sdk_Platform_Lcom_zalvetix_sdk_Config_);
				return cb_build_Lcom_zalvetix_sdk_Platform_Lcom_zalvetix_sdk_Config_;
			}

			static IntPtr n_Build_Lcom_zalvetix_sdk_Platform_Lcom_zalvetix_sdk_Config_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
			{
				global::Com.Zalvetix.Sdk.Zalvetix.IClientBuilder __this = global::Java.Lang.Object.GetObject<global::Com.Zalvetix.Sdk.Zalvetix.IClientBuilder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
				// Both arguments are asserted non-null with !, even though Build's config
				// parameter is nullable.
				global::Com.Zalvetix.Sdk.IPlatform p0 = global::Java.Lang.Object.GetObject<global::Com.Zalvetix.Sdk.IPlatform> (native_p0, JniHandleOwnership.DoNotTransfer)!;
				global::Com.Zalvetix.Sdk.Config p1 = global::Java.Lang.Object.GetObject<global::Com.Zalvetix.Sdk.Config> (native_p1, JniHandleOwnership.DoNotTransfer)!;
				IntPtr __ret = JNIEnv.ToLocalJniHandle (__this.Build (p0, p1));
				return __ret;
			}
#pragma warning restore 0169

			/// <summary>
			/// The method ID is looked up on first Build and cached on this instance. It stays
			/// usable while class_ref keeps the class referenced.
			/// </summary>
			IntPtr id_build_Lcom_zalvetix_sdk_Platform_Lcom_zalvetix_sdk_Config_;
			public unsafe global::Com.Zalvetix.Sdk.IApiClient? Build (global::Com.Zalvetix.Sdk.IPlatform p0, global::Com.Zalvetix.Sdk.Config? p1)
			{
				if (id_build_Lcom_zalvetix_sdk_Platform_Lcom_zalvetix_sdk_Config_ == IntPtr.Zero)
					id_build_Lcom_zalvetix_sdk_Platform_Lcom_zalvetix_sdk_Config_ = JNIEnv.GetMethodID (class_ref, "build", "(Lcom/zalvetix/sdk/Platform;Lcom/zalvetix/sdk/Config;)Lcom/zalvetix/sdk/ApiClient;");
				JValue* __args = stackalloc JValue [2];
				// JValue wraps each argument from its handle for a plain JNI call on Handle.
				__args [0] = new JValue (p0);
				__args [1] = new JValue (p1);
				// CallObjectMethod makes an ordinary virtual call, so whichever Java class
				// implements build runs. The result's local reference is taken over by the
				// wrapper.
				global::Com.Zalvetix.Sdk.IApiClient __retval = global::Java.Lang.Object.GetObject<global::Com.Zalvetix.Sdk.IApiClient> (JNIEnv.CallObjectMethod (Handle, id_build_Lcom_zalvetix_sdk_Platform_Lcom_zalvetix_sdk_Config_, __args), JniHandleOwnership.TransferLocalRef);
				return __retval;
			}

		}

		// Metadata.xml XPath class reference: path="/api/package[@name='com.zalvetix.sdk']/class[@name='Zalvetix.DefaultClientBuilder']"
		[global::Android.Runtime.Register ("com/zalvetix/sdk/Zalvetix$DefaultClientBuilder", DoNotGenerateAcw=true)]
		public class DefaultClientBuilder : global::Java.Lang.Object, global::Com.Zalvetix.Sdk.Zalvetix.IClientBuilder {

			/// <summary>
			/// This table binds the default builder's Java class to this managed type for all
			/// member lookups in this class.
			/// </summary>
			static readonly JniPeerMembers _members = new XAPeerMembers ("com/zalvetix/sdk/Zalvetix$DefaultClientBuilder", typeof (global::Com.Zalvetix.Sdk.Zalvetix.DefaultClientBuilder));

			/// <summary>
			/// new hides the outer class's class_ref. Inside this nested class the name refers to
			/// the builder's own Java class.
			/// </summary>
			internal static new IntPtr class_ref {
				get {
					return _members.JniPeerType.PeerReference.Handle;
				}
			}

			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
			public override global::Java.Interop.JniPeerMembers JniPeerMembers {
				get { return _members; }
			}

			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
			protected override IntPtr ThresholdClass {
				get { return _members.JniPeerType.PeerReference.Handle; }
			}

			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
			protected override global::System.Type ThresholdType {
				get { return _members.ManagedPeerType; }
			}

			/// <summary>
			/// The runtime uses this constructor to wrap a Java builder that already exists.
			/// </summary>
			protected DefaultClientBuilder (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

			// Metadata.xml XPath constructor reference: path="/api/package[@name='com.zalvetix.sdk']/class[@name='Zalvetix.DefaultClientBuilder']/constructor[@name='Zalvetix.DefaultClientBuilder' and count(parameter)=0]"
			[Register (".ctor", "()V", "")]
			public unsafe DefaultClientBuilder () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
			{
				// If Java created this object first, the handle is already set when this
				// constructor runs. Returning early avoids making a second Java object.
				if (Handle != IntPtr.Zero)
					return;

				const string __id = "()V";
				// Passing GetType() lets a managed subclass get its own Java class. SetHandle sits
				// between the start and finish calls, so the managed peer is registered before the
				// Java constructor can call back into it.
				var __rm = _members.InstanceMethods.StartCreateInstance (__id, GetType (), null);
				SetHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance (__id, this, null);
			}


			static Delegate? cb_build_Lcom_zalvetix_sdk_Platform_Lcom_zalvetix_sdk_Config_;
#pragma warning disable 0169
			static Delegate GetBuild_Lcom_zalvetix_sdk_Platform_Lcom_zalvetix_sdk_Config_Handler ()
			{
				// This cached delegate lets Java calls to build reach a managed subclass's Build
				// override.
				if (cb_build_Lcom_zalvetix_sdk_Platform_Lcom_zalvetix_sdk_Config_ == null)
					cb_build_Lcom_zalvetix_sdk_Platform_Lcom_zalvetix_sdk_Config_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLL_L) n_Build_Lcom_zalvetix_sdk_Platform_Lcom_zalvetix_sdk_Config_);
				return cb_build_Lcom_zalvetix_sdk_Platform_Lcom_zalvetix_sdk_Config_;
			}

			static IntPtr n_Build_Lcom_zalvetix_sdk_Platform_Lcom_zalvetix_sdk_Config_ (IntPtr jnienv, IntPtr native__this, IntPtr native_platform, IntPtr native_config)
			{
				global::Com.Zalvetix.Sdk.Zalvetix.DefaultClientBuilder __this = global::Java.Lang.Object.GetObject<global::Com.Zalvetix.Sdk.Zalvetix.DefaultClientBuilder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
				// The platform and config are asserted non-null here, though the managed Build
				// accepts null for both.
				global::Com.Zalvetix.Sdk.IPlatform platform = global::Java.Lang.Object.GetObject<global::Com.Zalvetix.Sdk.IPlatform> (native_platform, JniHandleOwnership.DoNotTransfer)!;
				global::Com.Zalvetix.Sdk.Config config = global::Java.Lang.Object.GetObject<global::Com.Zalvetix.Sdk.Config> (native_config, JniHandleOwnership.DoNotTransfer)!;
				// The override's client is returned to Java as a new local reference, or a zero
				// handle when it returns null.
				IntPtr __ret = JNIEnv.ToLocalJniHandle (__this.Build (platform, config));
				return __ret;
			}
#pragma warning restore 0169

			// Metadata.xml XPath method reference: path="/api/package[@name='com.zalvetix.sdk']/class[@name='Zalvetix.DefaultClientBuilder']/method[@name='build' and count(parameter)=2 and parameter[1][@type='com.zalvetix.sdk.Platform'] and parameter[2][@type='com.zalvetix.sdk.Config']]"
			[Register ("build", "(Lcom/zalvetix/sdk/Platform;Lcom/zalvetix/sdk/Config;)Lcom/zalvetix/sdk/ApiClient;", "GetBuild_Lcom_zalvetix_sdk_Platform_Lcom_zalvetix_sdk_Config_Handler")]
			public virtual unsafe global::Com.Zalvetix.Sdk.IApiClient? Build (global::Com.Zalvetix.Sdk.IPlatform? platform, global::Com.Zalvetix.Sdk.Config? config)
			{
				const string __id = "build.(Lcom/zalvetix/sdk/Platform;Lcom/zalvetix/sdk/Config;)Lcom/zalvetix/sdk/ApiClient;";
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [2];
					// Null platform or config is passed to Java as null, and the wrappers' handles
					// fill the two argument slots.
					__args [0] = new JniArgumentValue ((platform == null) ? IntPtr.Zero : ((global::Java.Lang.Object) platform).Handle);
					__args [1] = new JniArgumentValue ((config == null) ? IntPtr.Zero : ((global::Java.Lang.Object) config).Handle);
					var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
					// The client is wrapped from the call's local reference. A Java null gives
					// null.
					return global::Java.Lang.Object.GetObject<global::Com.Zalvetix.Sdk.IApiClient> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
					// Both wrappers stay reachable until the Java call has returned, so their
					// handles in __args stay valid.
					GC.KeepAlive (platform);
					GC.KeepAlive (config);
				}
			}

		}

		// Metadata.xml XPath interface reference: path="/api/package[@name='com.zalvetix.sdk']/class[@name='Zalvetix']/interface[@name='Zalvetix.ClientBuilder']"
		[Register ("com/zalvetix/sdk/Zalvetix$ClientBuilder", "", "Com.Zalvetix.Sdk.Zalvetix/IClientBuilderInvoker")]
		public interface IClientBuilder : IJavaObject, IDisposable {

			// Metadata.xml XPath method reference: path="/api/package[@name='com.zalvetix.sdk']/class[@name='Zalvetix']/interface[@name='Zalvetix.ClientBuilder']/method[@name='build' and count(parameter)=2 and parameter[1][@type='com.zalvetix.sdk.Platform'] and parameter[2][@type='com.zalvetix.sdk.Config']]"
			[Register ("build", "(Lcom/zalvetix/sdk/Platform;Lcom/zalvetix/sdk/Config;)Lcom/zalvetix/sdk/ApiClient;", "GetBuild_Lcom_zalvetix_sdk_Platform_Lcom_zalvetix_sdk_Config_Handler:Com.Zalvetix.Sdk.Zalvetix/IClientBuilderInvoker, GalroVia")]
			IApiClient? Build (IPlatform p0, Config? p1);

		}
	}
}
