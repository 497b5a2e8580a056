using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Zalvetix.Sdk {

	// Metadata.xml XPath interface reference: path="/api/package[@name='com.zalvetix.sdk']/interface[@name='ApiResponse']"
	[global::Android.Runtime.Register ("com/zalvetix/sdk/ApiResponse", DoNotGenerateAcw=true)]
	internal class IApiResponseInvoker : global::Java.Lang.Object, global::Com.Zalvetix.Sdk.IApiResponse {

		/// <summary>
		/// Peer member table. Its JNI name and the Register attribute must name the same Java
		/// interface.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/zalvetix/sdk/ApiResponse", typeof (IApiResponseInvoker));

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

		IntPtr class_ref;

		public static global::Com.Zalvetix.Sdk.IApiResponse GetObject (IntPtr handle, JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<global::Com.Zalvetix.Sdk.IApiResponse> (handle, transfer);
		}

		/// <summary>
		/// Rejects a handle whose object does not implement the interface, before the base
		/// constructor takes it over.
		/// </summary>
		static IntPtr Validate (IntPtr handle)
		{
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
							JNIEnv.GetClassNameFromInstance (handle), "com.zalvetix.sdk.ApiResponse"));
			return handle;
		}

		/// <summary>
		/// Frees the cached class reference before the base dispose runs. Setting it to zero makes
		/// a second Dispose harmless.
		/// </summary>
		protected override void Dispose (bool disposing)
		{
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		public IApiResponseInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			// The local class reference is copied into a global one so it outlives this native
			// frame. The local one is then freed so the local reference table does not fill up.
			IntPtr local_ref = JNIEnv.GetObjectClass (((global::Java.Lang.Object) this).Handle);
			this.class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}

		static Delegate cb_getHttpResponse;
#pragma warning disable 0169
		static Delegate GetGetHttpResponseHandler ()
		{
			if (cb_getHttpResponse == null)
				cb_getHttpResponse = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetHttpResponse);
			return cb_getHttpResponse;
		}

		/// <summary>
		/// Called from Java. The returned handle is a new local reference that becomes the Java
		/// caller's return value.
		/// </summary>
		static IntPtr n_GetHttpResponse (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Zalvetix.Sdk.IApiResponse __this = global::Java.Lang.Object.GetObject<global::Com.Zalvetix.Sdk.IApiResponse> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.HttpResponse);
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached per instance, because the ID is looked up on this object's class_ref.
		/// </summary>
		IntPtr id_getHttpResponse;
		public unsafe global::Com.Zalvetix.Sdk.Http.HttpResponse HttpResponse {
			get {
				if (id_getHttpResponse == IntPtr.Zero)
					id_getHttpResponse = JNIEnv.GetMethodID (class_ref, "getHttpResponse", "()Lcom/zalvetix/sdk/http/HttpResponse;");
				// TransferLocalRef lets the wrapper take over and release the local reference from
				// CallObjectMethod, so it is not deleted here.
				return global::Java.Lang.Object.GetObject<global::Com.Zalvetix.Sdk.Http.HttpResponse> (JNIEnv.CallObjectMethod (((global::Java.Lang.Object) this).Handle, id_getHttpResponse), JniHandleOwnership.TransferLocalRef);
			}
		}
	}
}
