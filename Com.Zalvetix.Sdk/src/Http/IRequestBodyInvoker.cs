using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Zalvetix.Sdk.Http {

	// Metadata.xml XPath interface reference: path="/api/package[@name='com.zalvetix.sdk.http']/interface[@name='RequestBody']"
	[global::Android.Runtime.Register ("com/zalvetix/sdk/http/RequestBody", DoNotGenerateAcw=true)]
	internal class IRequestBodyInvoker : global::Java.Lang.Object, global::Com.Zalvetix.Sdk.Http.IRequestBody {

		/// <summary>
		/// Keyed to the interface, so java_class_ref is the interface class used by Validate.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/zalvetix/sdk/http/RequestBody", typeof (IRequestBodyInvoker));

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
			// Returns the runtime class of this particular object rather than the interface class.
			get { return class_ref; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		IntPtr class_ref;

		public static global::Com.Zalvetix.Sdk.Http.IRequestBody GetObject (IntPtr handle, JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<global::Com.Zalvetix.Sdk.Http.IRequestBody> (handle, transfer);
		}

		static IntPtr Validate (IntPtr handle)
		{
			// Checked before the base constructor takes ownership. A mismatched object throws
			// InvalidCastException naming its actual class.
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
							JNIEnv.GetClassNameFromInstance (handle), "com.zalvetix.sdk.http.RequestBody"));
			return handle;
		}

		protected override void Dispose (bool disposing)
		{
			// Releases the global class ref. Zeroing it stops a repeated Dispose from releasing it
			// again.
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		public IRequestBodyInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			// The local class ref is promoted to a global ref so it outlives this native frame,
			// then the local one is freed.
			IntPtr local_ref = JNIEnv.GetObjectClass (((global::Java.Lang.Object) this).Handle);
			this.class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}

		static Delegate cb_contentType;
#pragma warning disable 0169
		static Delegate GetContentTypeHandler ()
		{
			if (cb_contentType == null)
				cb_contentType = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_ContentType);
			return cb_contentType;
		}

		static IntPtr n_ContentType (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Zalvetix.Sdk.Http.IRequestBody __this = global::Java.Lang.Object.GetObject<global::Com.Zalvetix.Sdk.Http.IRequestBody> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The managed result goes back to Java as a new local string reference.
			return JNIEnv.NewString (__this.ContentType ());
		}
#pragma warning restore 0169

		IntPtr id_contentType;
		public unsafe string ContentType ()
		{
			if (id_contentType == IntPtr.Zero)
				id_contentType = JNIEnv.GetMethodID (class_ref, "contentType", "()Ljava/lang/String;");
			// The returned string's local ref is transferred, so it is released after conversion.
			return JNIEnv.GetString (JNIEnv.CallObjectMethod (((global::Java.Lang.Object) this).Handle, id_contentType), JniHandleOwnership.TransferLocalRef);
		}

		static Delegate cb_toBytes;
#pragma warning disable 0169
		static Delegate GetToBytesHandler ()
		{
			if (cb_toBytes == null)
				cb_toBytes = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_ToBytes);
			return cb_toBytes;
		}

		static IntPtr n_ToBytes (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Zalvetix.Sdk.Http.IRequestBody __this = global::Java.Lang.Object.GetObject<global::Com.Zalvetix.Sdk.Http.IRequestBody> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The managed byte[] result is returned to Java as a new local array reference.
			return JNIEnv.NewArray (__this.ToBytes ());
		}
#pragma warning restore 0169

		IntPtr id_toBytes;
		public unsafe byte[] ToBytes ()
		{
			if (id_toBytes == IntPtr.Zero)
				id_toBytes = JNIEnv.GetMethodID (class_ref, "toBytes", "()[B");
			// The Java array's local ref is transferred and released once it is turned into a
			// managed byte[].
			return (byte[]) JNIEnv.GetArray (JNIEnv.CallObjectMethod (((global::Java.Lang.Object) this).Handle, id_toBytes), JniHandleOwnership.TransferLocalRef, typeof (byte));
		}
	}
}
