/*
 * Exposes a Java Reward object to managed code as read-only properties: insertion point and reward
 * SKU as strings, and install count, minimum installs and offer id as ints. A static factory
 * builds a Reward from a JSON object. Each getter calls its Java method through the shared
 * _members table by a "name.signature" id; string results are copied into managed strings and
 * their local references released. The paired n_ methods and Get...Handler factories let Java
 * reach a managed subclass's overridden getters and convert the managed results back into JNI
 * values.
 */
using Android.Runtime;
using Com.Zalvetix.Sdk.Http;

using System;
using Java.Interop;

namespace Com.Zalvetix.Sdk.Wordofmouth {
	/// <summary>
	/// Binds the existing Java class com/zalvetix/sdk/wordofmouth/Reward. DoNotGenerateAcw stops a
	/// second Java wrapper class from being generated for it.
	/// </summary>
	[global::Android.Runtime.Register ("com/zalvetix/sdk/wordofmouth/Reward", DoNotGenerateAcw=true)]
	public class Reward : global::Com.Zalvetix.Sdk.DelegatedJSONObject {

		/// <summary>
		/// A single member table for the type, keyed on the Java class name. All instance calls,
		/// static calls and class lookups in this class go through it.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/zalvetix/sdk/wordofmouth/Reward", typeof (Reward));
			
		/// <summary>
		/// Hides the base type's class_ref so callers asking Reward get the Reward Java class, not
		/// the parent's.
		/// </summary>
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
		/// Wraps an existing Java reference. With no public constructor in this class, instances
		/// come from FromApiResponse or from objects handed over by Java.
		/// </summary>
		protected Reward (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		static Delegate cb_getInsertionPoint;
#pragma warning disable 0169
		static Delegate GetGetInsertionPointHandler ()
		{
			if (cb_getInsertionPoint == null)
				cb_getInsertionPoint = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetInsertionPoint);
			return cb_getInsertionPoint;
		}

		static IntPtr n_GetInsertionPoint (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Zalvetix.Sdk.Wordofmouth.Reward __this = global::Java.Lang.Object.GetObject<global::Com.Zalvetix.Sdk.Wordofmouth.Reward> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// NewString creates a new Java string and returns a local reference to it, which
			// becomes the Java method's return value.
			return JNIEnv.NewString (__this.InsertionPoint);
		}
#pragma warning restore 0169

		public unsafe virtual string InsertionPoint {
			[Register ("getInsertionPoint", "()Ljava/lang/String;", "GetGetInsertionPointHandler")]
			get {
				// The id is the Java method name and its JNI signature joined by a dot;
				// "()Ljava/lang/String;" means no arguments and a String result.
				const string __id = "getInsertionPoint.()Ljava/lang/String;";
			
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				// TransferLocalRef lets GetString read the string and then free the local
				// reference returned by the call, so none is left behind.
				return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate cb_getInstallCount;
#pragma warning disable 0169
		static Delegate GetGetInstallCountHandler ()
		{
			if (cb_getInstallCount == null)
				cb_getInstallCount = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetInstallCount);
			return cb_getInstallCount;
		}

		static int n_GetInstallCount (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Zalvetix.Sdk.Wordofmouth.Reward __this = global::Java.Lang.Object.GetObject<global::Com.Zalvetix.Sdk.Wordofmouth.Reward> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Primitive int results cross JNI unchanged, so no conversion is needed, unlike the
			// string callbacks.
			return __this.InstallCount;
		}
#pragma warning restore 0169

		public unsafe virtual int InstallCount {
			[Register ("getInstallCount", "()I", "GetGetInstallCountHandler")]
			get {
				const string __id = "getInstallCount.()I";
			
				// Virtual invocation dispatches to the runtime Java class, so a Java subclass's
				// override of getInstallCount is the one that runs.
				var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
				return __rm;
			}
		}

		static Delegate cb_getMinimumInstalls;
#pragma warning disable 0169
		static Delegate GetGetMinimumInstallsHandler ()
		{
			if (cb_getMinimumInstalls == null)
				cb_getMinimumInstalls = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetMinimumInstalls);
			return cb_getMinimumInstalls;
		}

		static int n_GetMinimumInstalls (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Zalvetix.Sdk.Wordofmouth.Reward __this = global::Java.Lang.Object.GetObject<global::Com.Zalvetix.Sdk.Wordofmouth.Reward> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.MinimumInstalls;
		}
#pragma warning restore 0169

		public unsafe virtual int MinimumInstalls {
			[Register ("getMinimumInstalls", "()I", "GetGetMinimumInstallsHandler")]
			get {
				const string __id = "getMinimumInstalls.()I";
			
				var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
				return __rm;
			}
		}

		static Delegate cb_getOfferId;
#pragma warning disable 0169
		static Delegate GetGetOfferIdHandler ()
		{
			if (cb_getOfferId == null)
				cb_getOfferId = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetOfferId);
			return cb_getOfferId;
		}

		static int n_GetOfferId (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Zalvetix.Sdk.Wordofmouth.Reward __this = global::Java.Lang.Object.GetObject<global::Com.Zalvetix.Sdk.Wordofmouth.Reward> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.OfferId;
		}
#pragma warning restore 0169

		public unsafe virtual int OfferId {
			[Register ("getOfferId", "()I", "GetGetOfferIdHandler")]
			get {
				const string __id = "getOfferId.()I";
			
				var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
				return __rm;
			}
		}

		static Delegate cb_getRewardSku;
#pragma warning disable 0169
		static Delegate GetGetRewardSkuHandler ()
		{
			if (cb_getRewardSku == null)
				cb_getRewardSku = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetRewardSku);
			return cb_getRewardSku;
		}

		static IntPtr n_GetRewardSku (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Zalvetix.Sdk.Wordofmouth.Reward __this = global::Java.Lang.Object.GetObject<global::Com.Zalvetix.Sdk.Wordofmouth.Reward> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.NewString (__this.RewardSku);
		}
#pragma warning restore 0169

		public unsafe virtual string RewardSku {
			[Register ("getRewardSku", "()Ljava/lang/String;", "GetGetRewardSkuHandler")]
			get {
				const string __id = "getRewardSku.()Ljava/lang/String;";
			
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// The empty connector string marks a static method that has no Java-to-managed callback
		/// and cannot be overridden.
		/// </summary>
		[Register ("fromApiResponse", "(Lorg/json/JSONObject;)Lcom/zalvetix/sdk/wordofmouth/Reward;", "")]
		public static unsafe global::Com.Zalvetix.Sdk.Wordofmouth.Reward FromApiResponse (global::Org.Json.JSONObject? resp)
		{
			const string __id = "fromApiResponse.(Lorg/json/JSONObject;)Lcom/zalvetix/sdk/wordofmouth/Reward;";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A null resp is passed to Java as a null reference; how the Java method handles
				// it is decided on the Java side.
				__args [0] = new JniArgumentValue ((resp == null) ? IntPtr.Zero : ((global::Java.Lang.Object) resp).Handle);
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
				// Takes ownership of the returned local reference and returns the existing managed
				// peer for that Java object, or a new wrapper.
				return global::Java.Lang.Object.GetObject<global::Com.Zalvetix.Sdk.Wordofmouth.Reward> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// Keeps resp reachable until the Java call has finished, so its Java object cannot
				// be released while Java is still using it.
				GC.KeepAlive (resp);
			}
		}

	}
}
