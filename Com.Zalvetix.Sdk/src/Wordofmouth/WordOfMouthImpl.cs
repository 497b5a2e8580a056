/*
 * Binds the Java implementation of the word-of-mouth service. The static GetInstance returns it
 * for a platform as IWordOfMouth. The instance methods consume a reward, report whether a reward
 * has been consumed, and show an offer in an activity under a parent view. Each managed method
 * packs its arguments into a stack array of JNI values, with null becoming a null reference. It
 * then invokes the Java method virtually through _members and keeps the arguments alive until the
 * call returns. The n_ callbacks, created once by their handler factories, route Java calls into
 * managed overrides and wrap each incoming reference without taking ownership.
 */
using Android.Runtime;

using System;
using Java.Interop;
using Android.Views;
using Android.App;

namespace Com.Zalvetix.Sdk.Wordofmouth {
	[global::Android.Runtime.Register ("com/zalvetix/sdk/wordofmouth/WordOfMouthImpl", DoNotGenerateAcw=true)]
	public class WordOfMouthImpl : global::Java.Lang.Object, global::Com.Zalvetix.Sdk.Wordofmouth.IWordOfMouth {

		static readonly JniPeerMembers _members = new XAPeerMembers ("com/zalvetix/sdk/wordofmouth/WordOfMouthImpl", typeof (WordOfMouthImpl));
			
		internal static new IntPtr class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps an existing Java reference; instances are normally obtained through GetInstance.
		/// </summary>
		protected WordOfMouthImpl (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		/// <summary>
		/// Cached once and shared by all instances; the handler factory named in ConsumeReward's
		/// Register attribute fills it on first use.
		/// </summary>
		static Delegate cb_consumeReward_Lcom_zalvetix_sdk_wordofmouth_Reward_;
#pragma warning disable 0169
		static Delegate GetConsumeReward_Lcom_zalvetix_sdk_wordofmouth_Reward_Handler ()
		{
			if (cb_consumeReward_Lcom_zalvetix_sdk_wordofmouth_Reward_ == null)
				cb_consumeReward_Lcom_zalvetix_sdk_wordofmouth_Reward_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_ConsumeReward_Lcom_zalvetix_sdk_wordofmouth_Reward_);
			return cb_consumeReward_Lcom_zalvetix_sdk_wordofmouth_Reward_;
		}

		static void n_ConsumeReward_Lcom_zalvetix_sdk_wordofmouth_Reward_ (IntPtr jnienv, IntPtr native__this, IntPtr native_reward)
		{
			global::Com.Zalvetix.Sdk.Wordofmouth.WordOfMouthImpl __this = global::Java.Lang.Object.GetObject<global::Com.Zalvetix.Sdk.Wordofmouth.WordOfMouthImpl> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The reward is nullable because Java may pass a null reference.
			global::Com.Zalvetix.Sdk.Wordofmouth.Reward? reward = global::Java.Lang.Object.GetObject<global::Com.Zalvetix.Sdk.Wordofmouth.Reward> (native_reward, JniHandleOwnership.DoNotTransfer);
			__this.ConsumeReward (reward);
		}
#pragma warning restore 0169

		/// <summary>
		/// The third Register argument names the handler factory that lets Java call a managed
		/// override of consumeReward.
		/// </summary>
		[Register ("consumeReward", "(Lcom/zalvetix/sdk/wordofmouth/Reward;)V", "GetConsumeReward_Lcom_zalvetix_sdk_wordofmouth_Reward_Handler")]
		public virtual unsafe void ConsumeReward (global::Com.Zalvetix.Sdk.Wordofmouth.Reward? reward)
		{
			const string __id = "consumeReward.(Lcom/zalvetix/sdk/wordofmouth/Reward;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((reward == null) ? IntPtr.Zero : ((global::Java.Lang.Object) reward).Handle);
				// Virtual invocation, so the Java runtime class's consumeReward runs.
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				GC.KeepAlive (reward);
			}
		}

		/// <summary>
		/// The Java return type WordOfMouth is surfaced as the managed interface IWordOfMouth; the
		/// empty connector means Java cannot call back into a managed override.
		/// </summary>
		[Register ("getInstance", "(Lcom/zalvetix/sdk/Platform;)Lcom/zalvetix/sdk/wordofmouth/WordOfMouth;", "")]
		public static unsafe global::Com.Zalvetix.Sdk.Wordofmouth.IWordOfMouth? GetInstance (global::Com.Zalvetix.Sdk.IPlatform? platform)
		{
			const string __id = "getInstance.(Lcom/zalvetix/sdk/Platform;)Lcom/zalvetix/sdk/wordofmouth/WordOfMouth;";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (platform == null ? IntPtr.Zero : ((global::Java.Lang.Object) platform).Handle);
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
				// Takes ownership of the returned local reference; the result is the existing peer
				// for that object, a new wrapper, or null.
				return global::Java.Lang.Object.GetObject<global::Com.Zalvetix.Sdk.Wordofmouth.IWordOfMouth> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// Keeps platform reachable so its Java object is not collected while getInstance
				// is still running.
				GC.KeepAlive (platform);
			}
		}

		static Delegate cb_isConsumed_Lcom_zalvetix_sdk_wordofmouth_Reward_;
#pragma warning disable 0169
		static Delegate GetIsConsumed_Lcom_zalvetix_sdk_wordofmouth_Reward_Handler ()
		{
			if (cb_isConsumed_Lcom_zalvetix_sdk_wordofmouth_Reward_ == null)
				cb_isConsumed_Lcom_zalvetix_sdk_wordofmouth_Reward_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, bool>) n_IsConsumed_Lcom_zalvetix_sdk_wordofmouth_Reward_);
			return cb_isConsumed_Lcom_zalvetix_sdk_wordofmouth_Reward_;
		}

		static bool n_IsConsumed_Lcom_zalvetix_sdk_wordofmouth_Reward_ (IntPtr jnienv, IntPtr native__this, IntPtr native_reward)
		{
			global::Com.Zalvetix.Sdk.Wordofmouth.WordOfMouthImpl __this = global::Java.Lang.Object.GetObject<global::Com.Zalvetix.Sdk.Wordofmouth.WordOfMouthImpl> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Zalvetix.Sdk.Wordofmouth.Reward? reward = global::Java.Lang.Object.GetObject<global::Com.Zalvetix.Sdk.Wordofmouth.Reward> (native_reward, JniHandleOwnership.DoNotTransfer);
			// The managed bool is returned straight to Java as the jboolean result.
			bool __ret = __this.IsConsumed (reward);
			return __ret;
		}
#pragma warning restore 0169

		[Register ("isConsumed", "(Lcom/zalvetix/sdk/wordofmouth/Reward;)Z", "GetIsConsumed_Lcom_zalvetix_sdk_wordofmouth_Reward_Handler")]
		public virtual unsafe bool IsConsumed (global::Com.Zalvetix.Sdk.Wordofmouth.Reward? reward)
		{
			const string __id = "isConsumed.(Lcom/zalvetix/sdk/wordofmouth/Reward;)Z";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((reward == null) ? IntPtr.Zero : ((global::Java.Lang.Object) reward).Handle);
				// InvokeVirtualBooleanMethod converts the Java boolean result into a managed bool.
				var __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, __args);
				return __rm;
			} finally {
				GC.KeepAlive (reward);
			}
		}

		static Delegate cb_showOffer_Landroid_app_Activity_Landroid_view_View_Lcom_zalvetix_sdk_wordofmouth_Offer_;
#pragma warning disable 0169
		static Delegate GetShowOffer_Landroid_app_Activity_Landroid_view_View_Lcom_zalvetix_sdk_wordofmouth_Offer_Handler ()
		{
			if (cb_showOffer_Landroid_app_Activity_Landroid_view_View_Lcom_zalvetix_sdk_wordofmouth_Offer_ == null)
				cb_showOffer_Landroid_app_Activity_Landroid_view_View_Lcom_zalvetix_sdk_wordofmouth_Offer_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr, IntPtr>) n_ShowOffer_Landroid_app_Activity_Landroid_view_View_Lcom_zalvetix_sdk_wordofmouth_Offer_);
			return cb_showOffer_Landroid_app_Activity_Landroid_view_View_Lcom_zalvetix_sdk_wordofmouth_Offer_;
		}

		/// <summary>
		/// All four handles are borrowed from the JNI call and wrapped without taking ownership.
		/// </summary>
		static void n_ShowOffer_Landroid_app_Activity_Landroid_view_View_Lcom_zalvetix_sdk_wordofmouth_Offer_ (IntPtr jnienv, IntPtr native__this, IntPtr native_mainActivity, IntPtr native_parent, IntPtr native_o)
		{
			global::Com.Zalvetix.Sdk.Wordofmouth.WordOfMouthImpl __this = global::Java.Lang.Object.GetObject<global::Com.Zalvetix.Sdk.Wordofmouth.WordOfMouthImpl> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Android.App.Activity? mainActivity = global::Java.Lang.Object.GetObject<global::Android.App.Activity> (native_mainActivity, JniHandleOwnership.DoNotTransfer);
			global::Android.Views.View? parent = global::Java.Lang.Object.GetObject<global::Android.Views.View> (native_parent, JniHandleOwnership.DoNotTransfer);
			global::Com.Zalvetix.Sdk.Wordofmouth.Offer? o = global::Java.Lang.Object.GetObject<global::Com.Zalvetix.Sdk.Wordofmouth.Offer> (native_o, JniHandleOwnership.DoNotTransfer);
			__this.ShowOffer (mainActivity, parent, o);
		}
#pragma warning restore 0169

		[Register ("showOffer", "(Landroid/app/Activity;Landroid/view/View;Lcom/zalvetix/sdk/wordofmouth/Offer;)V", "GetShowOffer_Landroid_app_Activity_Landroid_view_View_Lcom_zalvetix_sdk_wordofmouth_Offer_Handler")]
		public virtual unsafe void ShowOffer (global::Android.App.Activity? mainActivity, global::Android.Views.View? parent, global::Com.Zalvetix.Sdk.Wordofmouth.Offer? o)
		{
			const string __id = "showOffer.(Landroid/app/Activity;Landroid/view/View;Lcom/zalvetix/sdk/wordofmouth/Offer;)V";
			try {
				// The slot order must match the Java signature (Activity, View, Offer); reordering
				// the slots would hand Java arguments of the wrong types.
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue ((mainActivity == null) ? IntPtr.Zero : ((global::Java.Lang.Object) mainActivity).Handle);
				__args [1] = new JniArgumentValue ((parent == null) ? IntPtr.Zero : ((global::Java.Lang.Object) parent).Handle);
				__args [2] = new JniArgumentValue ((o == null) ? IntPtr.Zero : ((global::Java.Lang.Object) o).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				// Each argument is kept alive until showOffer returns, because only its raw handle
				// was passed to Java.
				GC.KeepAlive (mainActivity);
				GC.KeepAlive (parent);
				GC.KeepAlive (o);
			}
		}

	}

}
