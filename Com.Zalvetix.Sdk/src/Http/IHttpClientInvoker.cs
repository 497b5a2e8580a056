using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Zalvetix.Sdk.Http {

	// Metadata.xml XPath interface reference: path="/api/package[@name='com.zalvetix.sdk.http']/interface[@name='HttpClient']"
	[global::Android.Runtime.Register ("com/zalvetix/sdk/http/HttpClient", DoNotGenerateAcw=true)]
	internal class IHttpClientInvoker : global::Java.Lang.Object, global::Com.Zalvetix.Sdk.Http.IHttpClient {

		/// <summary>
		/// Keyed to the interface, so java_class_ref is the interface class. Only Validate uses it.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/zalvetix/sdk/http/HttpClient", typeof (IHttpClientInvoker));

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
			// Returns the object's runtime class held in class_ref, not the interface class from
			// _members.
			get { return class_ref; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		IntPtr class_ref;

		public static global::Com.Zalvetix.Sdk.Http.IHttpClient GetObject (IntPtr handle, JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<global::Com.Zalvetix.Sdk.Http.IHttpClient> (handle, transfer);
		}

		static IntPtr Validate (IntPtr handle)
		{
			// Runs before the base constructor takes the handle. An object that does not implement
			// the interface is rejected, with both class names, before any wrapper owns it.
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
							JNIEnv.GetClassNameFromInstance (handle), "com.zalvetix.sdk.http.HttpClient"));
			return handle;
		}

		protected override void Dispose (bool disposing)
		{
			// Releases the global ref made in the constructor. Zeroing it afterwards stops a
			// second Dispose from deleting it twice.
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		public IHttpClientInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			// The runtime class is kept as a global ref because the local ref is only valid in the
			// current native frame. The method IDs below are looked up against this class.
			IntPtr local_ref = JNIEnv.GetObjectClass (((global::Java.Lang.Object) this).Handle);
			this.class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}

		static Delegate cb_sendRequest_Lcom_zalvetix_sdk_http_HttpRequest_;
#pragma warning disable 0169
		static Delegate GetSendRequest_Lcom_zalvetix_sdk_http_HttpRequest_Handler ()
		{
			if (cb_sendRequest_Lcom_zalvetix_sdk_http_HttpRequest_ == null)
				cb_sendRequest_Lcom_zalvetix_sdk_http_HttpRequest_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_L) n_SendRequest_Lcom_zalvetix_sdk_http_HttpRequest_);
			return cb_sendRequest_Lcom_zalvetix_sdk_http_HttpRequest_;
		}

		static IntPtr n_SendRequest_Lcom_zalvetix_sdk_http_HttpRequest_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			// Entry for Java calling into a managed implementation. Both references belong to the
			// Java caller, hence DoNotTransfer. The result goes back as a new local ref.
			global::Com.Zalvetix.Sdk.Http.IHttpClient __this = global::Java.Lang.Object.GetObject<global::Com.Zalvetix.Sdk.Http.IHttpClient> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Zalvetix.Sdk.Http.HttpRequest p0 = global::Java.Lang.Object.GetObject<global::Com.Zalvetix.Sdk.Http.HttpRequest> (native_p0, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.SendRequest (p0));
		}
#pragma warning restore 0169

		IntPtr id_sendRequest_Lcom_zalvetix_sdk_http_HttpRequest_;
		public unsafe global::Com.Zalvetix.Sdk.Http.HttpResponse SendRequest (global::Com.Zalvetix.Sdk.Http.HttpRequest p0)
		{
			// The method ID is found once per wrapper by name and JNI signature, and zero means
			// not looked up yet. The signature must match the Java declaration exactly.
			if (id_sendRequest_Lcom_zalvetix_sdk_http_HttpRequest_ == IntPtr.Zero)
				id_sendRequest_Lcom_zalvetix_sdk_http_HttpRequest_ = JNIEnv.GetMethodID (class_ref, "sendRequest", "(Lcom/zalvetix/sdk/http/HttpRequest;)Lcom/zalvetix/sdk/http/HttpResponse;");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			// The returned local ref is handed over to the wrapper, so it is released.
			return global::Java.Lang.Object.GetObject<global::Com.Zalvetix.Sdk.Http.HttpResponse> (JNIEnv.CallObjectMethod (((global::Java.Lang.Object) this).Handle, id_sendRequest_Lcom_zalvetix_sdk_http_HttpRequest_, __args), JniHandleOwnership.TransferLocalRef);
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
			global::Com.Zalvetix.Sdk.Http.IHttpClient __this = global::Java.Lang.Object.GetObject<global::Com.Zalvetix.Sdk.Http.IHttpClient> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.Close ();
		}
#pragma warning restore 0169

		IntPtr id_close;
		public unsafe void Close ()
		{
			// Looked up against the runtime class on first call and reused after that.
			if (id_close == IntPtr.Zero)
				id_close = JNIEnv.GetMethodID (class_ref, "close", "()V");
			JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_close);
		}
	}
}
