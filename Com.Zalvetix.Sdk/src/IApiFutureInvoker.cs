using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Zalvetix.Sdk {

	// Metadata.xml XPath interface reference: path="/api/package[@name='com.zalvetix.sdk']/interface[@name='ApiFuture']"
	[global::Android.Runtime.Register ("com/zalvetix/sdk/ApiFuture", DoNotGenerateAcw=true)]
	internal class IApiFutureInvoker : global::Java.Lang.Object, global::Com.Zalvetix.Sdk.IApiFuture {

		/// <summary>
		/// Peer member table for the Java interface. The JNI name here must match the Register
		/// attribute, because both must resolve to the same Java type.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/zalvetix/sdk/ApiFuture", typeof (IApiFutureInvoker));

		/// <summary>
		/// This is the interface class from the member table. It is used only to type-check
		/// incoming handles, while calls go through the object's own class in class_ref.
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
		/// Global reference to the concrete class of the wrapped object. This instance owns it and
		/// releases it in Dispose.
		/// </summary>
		IntPtr class_ref;

		public static global::Com.Zalvetix.Sdk.IApiFuture GetObject (IntPtr handle, JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<global::Com.Zalvetix.Sdk.IApiFuture> (handle, transfer);
		}

		/// <summary>
		/// Runs inside the base constructor argument, before any peer exists. A handle to an object
		/// that does not implement the interface therefore throws InvalidCastException instead of
		/// yielding a broken wrapper.
		/// </summary>
		static IntPtr Validate (IntPtr handle)
		{
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
							JNIEnv.GetClassNameFromInstance (handle), "com.zalvetix.sdk.ApiFuture"));
			return handle;
		}

		/// <summary>
		/// The class reference is deleted while the instance is still intact. Zeroing it makes a
		/// repeated Dispose skip the delete.
		/// </summary>
		protected override void Dispose (bool disposing)
		{
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		public IApiFutureInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			// GetObjectClass returns a local reference that is valid only in the current native
			// frame. It is promoted to a global reference and the local one freed at once.
			IntPtr local_ref = JNIEnv.GetObjectClass (((global::Java.Lang.Object) this).Handle);
			this.class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}

		static Delegate cb_setCallback_Lcom_zalvetix_sdk_Callback_;
#pragma warning disable 0169
		/// <summary>
		/// The delegate is built once and kept in a static field, so it stays reachable as long as
		/// native code may call it.
		/// </summary>
		static Delegate GetSetCallback_Lcom_zalvetix_sdk_Callback_Handler ()
		{
			if (cb_setCallback_Lcom_zalvetix_sdk_Callback_ == null)
				cb_setCallback_Lcom_zalvetix_sdk_Callback_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetCallback_Lcom_zalvetix_sdk_Callback_);
			return cb_setCallback_Lcom_zalvetix_sdk_Callback_;
		}

		/// <summary>
		/// Entry point for calls coming from Java. Both references belong to the caller's frame,
		/// hence DoNotTransfer.
		/// </summary>
		static void n_SetCallback_Lcom_zalvetix_sdk_Callback_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Zalvetix.Sdk.IApiFuture __this = global::Java.Lang.Object.GetObject<global::Com.Zalvetix.Sdk.IApiFuture> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Zalvetix.Sdk.ICallback p0 = global::Java.Lang.Object.GetObject<global::Com.Zalvetix.Sdk.ICallback> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.SetCallback (p0);
		}
#pragma warning restore 0169

		IntPtr id_setCallback_Lcom_zalvetix_sdk_Callback_;
		public unsafe void SetCallback (global::Com.Zalvetix.Sdk.ICallback p0)
		{
			// The method ID is resolved on first use and cached, with zero meaning not yet looked
			// up. The descriptor must match the Java signature exactly.
			if (id_setCallback_Lcom_zalvetix_sdk_Callback_ == IntPtr.Zero)
				id_setCallback_Lcom_zalvetix_sdk_Callback_ = JNIEnv.GetMethodID (class_ref, "setCallback", "(Lcom/zalvetix/sdk/Callback;)V");
			// One-slot argument buffer on the stack, valid only for this call.
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_setCallback_Lcom_zalvetix_sdk_Callback_, __args);
		}
	}
}
