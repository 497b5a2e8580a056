/*
 * Binds the Java response type that pairs an HTTP response with a list of Reward objects. The
 * public constructor creates the Java object from a managed HttpResponse and an IList of rewards,
 * converting the list into a java.util.List first. The two properties read these values back, and
 * the list comes back as a JavaList wrapper over the Java list. The n_ callbacks let Java read the
 * properties of a managed subclass.
 */
using Android.Runtime;
using Com.Zalvetix.Sdk.Http;

using System;
using System.Collections.Generic;
using Java.Interop;

namespace Com.Zalvetix.Sdk.Wordofmouth {

	[global::Android.Runtime.Register ("com/zalvetix/sdk/wordofmouth/RewardApiResponse", DoNotGenerateAcw=true)]
	public class RewardApiResponse : global::Java.Lang.Object, global::Com.Zalvetix.Sdk.IApiResponse {

		static readonly JniPeerMembers _members = new XAPeerMembers ("com/zalvetix/sdk/wordofmouth/RewardApiResponse", typeof (RewardApiResponse));
			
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

		protected RewardApiResponse (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		[Register (".ctor", "(Lcom/zalvetix/sdk/http/HttpResponse;Ljava/util/List;)V", "")]
		public unsafe RewardApiResponse (global::Com.Zalvetix.Sdk.Http.HttpResponse? response, global::System.Collections.Generic.IList<global::Com.Zalvetix.Sdk.Wordofmouth.Reward>? rewards) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			if (Handle != IntPtr.Zero)
				return;

			const string __id = "(Lcom/zalvetix/sdk/http/HttpResponse;Ljava/util/List;)V";
			// Converts rewards into a local Java list reference. The finally block frees it
			// whether or not construction succeeds.
			IntPtr native_rewards = global::Android.Runtime.JavaList<global::Com.Zalvetix.Sdk.Wordofmouth.Reward>.ToLocalJniHandle (rewards);
			try {
				var __dst = stackalloc JniArgumentValue [2];
				__dst [0] = new JniArgumentValue ((response == null) ? IntPtr.Zero : ((global::Java.Lang.Object) response).Handle);
				__dst [1] = new JniArgumentValue (native_rewards);
				// StartCreateInstance uses GetType(), so a managed subclass maps to its own Java
				// class. The peer takes ownership of the new reference before FinishCreateInstance
				// runs the Java constructor with the same two arguments, so this is already bound
				// when that constructor runs.
				SetHandle (
						_members.InstanceMethods.StartCreateInstance (__id, GetType (), __dst).Handle,
						JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance (__id, this, __dst);
			} finally {
				JNIEnv.DeleteLocalRef (native_rewards);
				// Both managed arguments stay reachable until the Java constructor has returned.
				global::System.GC.KeepAlive (response);
				global::System.GC.KeepAlive (rewards);
			}
		}

		static Delegate cb_getHttpResponse;
#pragma warning disable 0169
		static Delegate GetGetHttpResponseHandler ()
		{
			if (cb_getHttpResponse == null)
				cb_getHttpResponse = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetHttpResponse);
			return cb_getHttpResponse;
		}

		static IntPtr n_GetHttpResponse (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Zalvetix.Sdk.Wordofmouth.RewardApiResponse __this = global::Java.Lang.Object.GetObject<global::Com.Zalvetix.Sdk.Wordofmouth.RewardApiResponse> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Returns a local reference that Java receives as the method result.
			return JNIEnv.ToLocalJniHandle (__this.HttpResponse);
		}
#pragma warning restore 0169

		public unsafe virtual global::Com.Zalvetix.Sdk.Http.HttpResponse HttpResponse {
			[Register ("getHttpResponse", "()Lcom/zalvetix/sdk/http/HttpResponse;", "GetGetHttpResponseHandler")]
			get {
				const string __id = "getHttpResponse.()Lcom/zalvetix/sdk/http/HttpResponse;";
			
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				return global::Java.Lang.Object.GetObject<global::Com.Zalvetix.Sdk.Http.HttpResponse> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate cb_getRewards;
#pragma warning disable 0169
		static Delegate GetGetRewardsHandler ()
		{
			if (cb_getRewards == null)
				cb_getRewards = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetRewards);
			return cb_getRewards;
		}

		static IntPtr n_GetRewards (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Zalvetix.Sdk.Wordofmouth.RewardApiResponse __this = global::Java.Lang.Object.GetObject<global::Com.Zalvetix.Sdk.Wordofmouth.RewardApiResponse> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Copies or wraps the managed list as a Java list and returns a local reference to
			// Java.
			return global::Android.Runtime.JavaList<global::Com.Zalvetix.Sdk.Wordofmouth.Reward>.ToLocalJniHandle (__this.Rewards);
		}
#pragma warning restore 0169

		public unsafe virtual global::System.Collections.Generic.IList<global::Com.Zalvetix.Sdk.Wordofmouth.Reward> Rewards {
			[Register ("getRewards", "()Ljava/util/List;", "GetGetRewardsHandler")]
			get {
				const string __id = "getRewards.()Ljava/util/List;";
			
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				// The returned IList is a JavaList wrapper over the Java list, so reads and writes
				// go through JNI rather than to a managed copy.
				return global::Android.Runtime.JavaList<global::Com.Zalvetix.Sdk.Wordofmouth.Reward>.FromJniHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

	}
}
