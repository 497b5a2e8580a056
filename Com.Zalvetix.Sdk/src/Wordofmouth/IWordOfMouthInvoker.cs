using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Zalvetix.Sdk.Wordofmouth {

	// Metadata.xml XPath interface reference: path="/api/package[@name='com.zalvetix.sdk.wordofmouth']/interface[@name='WordOfMouth']"
	[global::Android.Runtime.Register ("com/zalvetix/sdk/wordofmouth/WordOfMouth", DoNotGenerateAcw=true)]
	internal class IWordOfMouthInvoker : global::Java.Lang.Object, global::Com.Zalvetix.Sdk.Wordofmouth.IWordOfMouth {

		static readonly JniPeerMembers _members = new XAPeerMembers ("com/zalvetix/sdk/wordofmouth/WordOfMouth", typeof (IWordOfMouthInvoker));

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

		/// <summary>
		/// The runtime uses this to get a managed peer for a Java handle typed as IWordOfMouth.
		/// transfer states who owns the handle.
		/// </summary>
		public static global::Com.Zalvetix.Sdk.Wordofmouth.IWordOfMouth GetObject (IntPtr handle, JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<global::Com.Zalvetix.Sdk.Wordofmouth.IWordOfMouth> (handle, transfer);
		}

		/// <summary>
		/// The handle must be an instance of WordOfMouth. Any other object throws
		/// InvalidCastException, naming its Java class.
		/// </summary>
		static IntPtr Validate (IntPtr handle)
		{
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
							JNIEnv.GetClassNameFromInstance (handle), "com.zalvetix.sdk.wordofmouth.WordOfMouth"));
			return handle;
		}

		protected override void Dispose (bool disposing)
		{
			// The zero check and the reset after it keep a repeated Dispose from deleting the
			// global reference twice.
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		/// <summary>
		/// Validate runs before the base constructor, so a mistyped handle never becomes a wrapper.
		/// </summary>
		public IWordOfMouthInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			// The global class reference lets later GetMethodID calls run on any thread and frame.
			// The local reference is deleted right after.
			IntPtr local_ref = JNIEnv.GetObjectClass (((global::Java.Lang.Object) this).Handle);
			this.class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}

		/// <summary>
		/// The static field keeps the marshal delegate reachable while Java may still call through
		/// it, and creates it only once.
		/// </summary>
		static Delegate cb_consumeReward_Lcom_zalvetix_sdk_wordofmouth_Reward_;
#pragma warning disable 0169
		static Delegate GetConsumeReward_Lcom_zalvetix_sdk_wordofmouth_Reward_Handler ()
		{
			if (cb_consumeReward_Lcom_zalvetix_sdk_wordofmouth_Reward_ == null)
				cb_consumeReward_Lcom_zalvetix_sdk_wordofmouth_Reward_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_ConsumeReward_Lcom_zalvetix_sdk_wordofmouth_Reward_);
			return cb_consumeReward_Lcom_zalvetix_sdk_wordofmouth_Reward_;
		}

		/// <summary>
		/// Java calls a managed implementation through here. DoNotTransfer is used because the JNI
		/// caller still owns this handle and the argument handles.
		/// </summary>
		static void n_ConsumeReward_Lcom_zalvetix_sdk_wordofmouth_Reward_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Zalvetix.Sdk.Wordofmouth.IWordOfMouth __this = global::Java.Lang.Object.GetObject<global::Com.Zalvetix.Sdk.Wordofmouth.IWordOfMouth> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Zalvetix.Sdk.Wordofmouth.Reward p0 = global::Java.Lang.Object.GetObject<global::Com.Zalvetix.Sdk.Wordofmouth.Reward> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.ConsumeReward (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// The method ID is cached per instance. It is looked up on first use against this object's
		/// own class.
		/// </summary>
		IntPtr id_consumeReward_Lcom_zalvetix_sdk_wordofmouth_Reward_;
		public unsafe void ConsumeReward (global::Com.Zalvetix.Sdk.Wordofmouth.Reward p0)
		{
			if (id_consumeReward_Lcom_zalvetix_sdk_wordofmouth_Reward_ == IntPtr.Zero)
				id_consumeReward_Lcom_zalvetix_sdk_wordofmouth_Reward_ = JNIEnv.GetMethodID (class_ref, "consumeReward", "(Lcom/zalvetix/sdk/wordofmouth/Reward;)V");
			// The argument array lives only for this call, which is long enough because JNI reads
			// it during the call.
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_consumeReward_Lcom_zalvetix_sdk_wordofmouth_Reward_, __args);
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
			global::Com.Zalvetix.Sdk.Wordofmouth.IWordOfMouth __this = global::Java.Lang.Object.GetObject<global::Com.Zalvetix.Sdk.Wordofmouth.IWordOfMouth> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Zalvetix.Sdk.Wordofmouth.Reward p0 = global::Java.Lang.Object.GetObject<global::Com.Zalvetix.Sdk.Wordofmouth.Reward> (native_p0, JniHandleOwnership.DoNotTransfer);
			return __this.IsConsumed (p0);
		}
#pragma warning restore 0169

		IntPtr id_isConsumed_Lcom_zalvetix_sdk_wordofmouth_Reward_;
		public unsafe bool IsConsumed (global::Com.Zalvetix.Sdk.Wordofmouth.Reward p0)
		{
			// Z in the signature marks the boolean return that CallBooleanMethod expects.
			if (id_isConsumed_Lcom_zalvetix_sdk_wordofmouth_Reward_ == IntPtr.Zero)
				id_isConsumed_Lcom_zalvetix_sdk_wordofmouth_Reward_ = JNIEnv.GetMethodID (class_ref, "isConsumed", "(Lcom/zalvetix/sdk/wordofmouth/Reward;)Z");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			return JNIEnv.CallBooleanMethod (((global::Java.Lang.Object) this).Handle, id_isConsumed_Lcom_zalvetix_sdk_wordofmouth_Reward_, __args);
		}

		static Delegate cb_showOffer_Landroid_app_Activity_Landroid_view_View_Lcom_zalvetix_sdk_wordofmouth_Offer_;
#pragma warning disable 0169
		static Delegate GetShowOffer_Landroid_app_Activity_Landroid_view_View_Lcom_zalvetix_sdk_wordofmouth_Offer_Handler ()
		{
			if (cb_showOffer_Landroid_app_Activity_Landroid_view_View_Lcom_zalvetix_sdk_wordofmouth_Offer_ == null)
				cb_showOffer_Landroid_app_Activity_Landroid_view_View_Lcom_zalvetix_sdk_wordofmouth_Offer_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLLL_V) n_ShowOffer_Landroid_app_Activity_Landroid_view_View_Lcom_zalvetix_sdk_wordofmouth_Offer_);
			return cb_showOffer_Landroid_app_Activity_Landroid_view_View_Lcom_zalvetix_sdk_wordofmouth_Offer_;
		}

		static void n_ShowOffer_Landroid_app_Activity_Landroid_view_View_Lcom_zalvetix_sdk_wordofmouth_Offer_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1, IntPtr native_p2)
		{
			global::Com.Zalvetix.Sdk.Wordofmouth.IWordOfMouth __this = global::Java.Lang.Object.GetObject<global::Com.Zalvetix.Sdk.Wordofmouth.IWordOfMouth> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Android.App.Activity p0 = global::Java.Lang.Object.GetObject<global::Android.App.Activity> (native_p0, JniHandleOwnership.DoNotTransfer);
			global::Android.Views.View p1 = global::Java.Lang.Object.GetObject<global::Android.Views.View> (native_p1, JniHandleOwnership.DoNotTransfer);
			global::Com.Zalvetix.Sdk.Wordofmouth.Offer p2 = global::Java.Lang.Object.GetObject<global::Com.Zalvetix.Sdk.Wordofmouth.Offer> (native_p2, JniHandleOwnership.DoNotTransfer);
			__this.ShowOffer (p0, p1, p2);
		}
#pragma warning restore 0169

		IntPtr id_showOffer_Landroid_app_Activity_Landroid_view_View_Lcom_zalvetix_sdk_wordofmouth_Offer_;
		public unsafe void ShowOffer (global::Android.App.Activity p0, global::Android.Views.View p1, global::Com.Zalvetix.Sdk.Wordofmouth.Offer p2)
		{
			if (id_showOffer_Landroid_app_Activity_Landroid_view_View_Lcom_zalvetix_sdk_wordofmouth_Offer_ == IntPtr.Zero)
				id_showOffer_Landroid_app_Activity_Landroid_view_View_Lcom_zalvetix_sdk_wordofmouth_Offer_ = JNIEnv.GetMethodID (class_ref, "showOffer", "(Landroid/app/Activity;Landroid/view/View;Lcom/zalvetix/sdk/wordofmouth/Offer;)V");
			// The three slots follow the signature's order: Activity, View, Offer. The count must
			// equal the number of parameters.
			JValue* __args = stackalloc JValue [3];
			__args [0] = new JValue (p0);
			__args [1] = new JValue (p1);
			__args [2] = new JValue (p2);
			JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_showOffer_Landroid_app_Activity_Landroid_view_View_Lcom_zalvetix_sdk_wordofmouth_Offer_, __args);
		}
	}
}
