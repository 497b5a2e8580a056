using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Zalvetix.Sdk {

	// Metadata.xml XPath interface reference: path="/api/package[@name='com.zalvetix.sdk']/interface[@name='Callback']"
	[global::Android.Runtime.Register ("com/zalvetix/sdk/Callback", DoNotGenerateAcw=true)]
	internal class ICallbackInvoker : global::Java.Lang.Object, global::Com.Zalvetix.Sdk.ICallback {

		/// <summary>
		/// Peer member table for the callback interface. Its JNI name must match the Register
		/// attribute.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/zalvetix/sdk/Callback", typeof (ICallbackInvoker));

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
		/// Global class reference owned by this instance. Every method ID below is resolved against
		/// it.
		/// </summary>
		IntPtr class_ref;

		public static global::Com.Zalvetix.Sdk.ICallback GetObject (IntPtr handle, JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<global::Com.Zalvetix.Sdk.ICallback> (handle, transfer);
		}

		/// <summary>
		/// Throws InvalidCastException naming both the actual and the expected Java type when the
		/// handle does not implement the interface.
		/// </summary>
		static IntPtr Validate (IntPtr handle)
		{
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
							JNIEnv.GetClassNameFromInstance (handle), "com.zalvetix.sdk.Callback"));
			return handle;
		}

		/// <summary>
		/// The class reference is deleted first and then zeroed, so calling Dispose twice does not
		/// delete it twice.
		/// </summary>
		protected override void Dispose (bool disposing)
		{
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		public ICallbackInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			// Local reference from GetObjectClass is promoted to a global one and released at
			// once, since it would not survive the native frame.
			IntPtr local_ref = JNIEnv.GetObjectClass (((global::Java.Lang.Object) this).Handle);
			this.class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}

		static Delegate cb_error_Ljava_lang_Throwable_;
#pragma warning disable 0169
		/// <summary>
		/// Built on first request and held in a static field so the delegate stays reachable while
		/// native code holds it.
		/// </summary>
		static Delegate GetError_Ljava_lang_Throwable_Handler ()
		{
			if (cb_error_Ljava_lang_Throwable_ == null)
				cb_error_Ljava_lang_Throwable_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_Error_Ljava_lang_Throwable_);
			return cb_error_Ljava_lang_Throwable_;
		}

		static void n_Error_Ljava_lang_Throwable_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Zalvetix.Sdk.ICallback __this = global::Java.Lang.Object.GetObject<global::Com.Zalvetix.Sdk.ICallback> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The Throwable reference belongs to the calling Java frame, so it is wrapped without
			// taking ownership.
			global::Java.Lang.Throwable p0 = global::Java.Lang.Object.GetObject<global::Java.Lang.Throwable> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.Error (p0);
		}
#pragma warning restore 0169

		IntPtr id_error_Ljava_lang_Throwable_;
		public unsafe void Error (global::Java.Lang.Throwable p0)
		{
			// Resolved once per instance and reused. The descriptor takes a single Throwable and
			// returns nothing.
			if (id_error_Ljava_lang_Throwable_ == IntPtr.Zero)
				id_error_Ljava_lang_Throwable_ = JNIEnv.GetMethodID (class_ref, "error", "(Ljava/lang/Throwable;)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_error_Ljava_lang_Throwable_, __args);
		}

		static Delegate cb_success_Ljava_lang_Object_;
#pragma warning disable 0169
		static Delegate GetSuccess_Ljava_lang_Object_Handler ()
		{
			if (cb_success_Ljava_lang_Object_ == null)
				cb_success_Ljava_lang_Object_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_Success_Ljava_lang_Object_);
			return cb_success_Ljava_lang_Object_;
		}

		static void n_Success_Ljava_lang_Object_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Zalvetix.Sdk.ICallback __this = global::Java.Lang.Object.GetObject<global::Com.Zalvetix.Sdk.ICallback> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Success carries a plain Java object. Receivers must cast it to whatever type they
			// expect.
			global::Java.Lang.Object p0 = global::Java.Lang.Object.GetObject<global::Java.Lang.Object> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.Success (p0);
		}
#pragma warning restore 0169

		IntPtr id_success_Ljava_lang_Object_;
		public unsafe void Success (global::Java.Lang.Object p0)
		{
			if (id_success_Ljava_lang_Object_ == IntPtr.Zero)
				id_success_Ljava_lang_Object_ = JNIEnv.GetMethodID (class_ref, "success", "(Ljava/lang/Object;)V");
			// Single-argument buffer on the stack, which lives only for the duration of this call.
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_success_Ljava_lang_Object_, __args);
		}
	}
}
