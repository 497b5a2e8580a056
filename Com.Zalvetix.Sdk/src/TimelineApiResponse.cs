/*
 * Wraps a Java response class so managed code can read its HTTP response, raw body text, emptiness
 * flag and parsed JSON object, and so Java can call back into managed overrides of those same
 * members. Managed-to-Java calls go through the static _members table, looked up by
 * "name.signature" keys. Calls from Java run through pairs of a cached delegate and an n_ method:
 * the handler named in each Register attribute hands out the delegate, and the n_ method finds the
 * managed wrapper and turns the result back into a JNI value.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Zalvetix.Sdk
{
	// Metadata.xml XPath class reference: path="/api/package[@name='com.zalvetix.sdk']/class[@name='TimelineApiResponse']"
	[global::Android.Runtime.Register ("com/zalvetix/sdk/TimelineApiResponse", DoNotGenerateAcw=true)]
	public partial class TimelineApiResponse : global::Java.Lang.Object, global::Com.Zalvetix.Sdk.IApiResponse {
		/// <summary>
		/// JNI class reference for com/zalvetix/sdk/TimelineApiResponse. It is taken from the shared
		/// member table so that every lookup in this type resolves against the same Java class.
		/// </summary>
		internal new static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Exposes the shared member table to the Java.Lang.Object base, which uses it for the
		/// invokes made on this instance.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get {
				return _members;
			}
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Used when an existing Java object must be wrapped; transfer tells the base whether this
		/// wrapper takes over the given reference or leaves it with its current owner.
		/// </summary>
		protected TimelineApiResponse (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// Built once per type from the Java class name and this managed type; every invoke and
		/// constructor call below looks up its target in this table.
		/// </summary>
		static readonly JniPeerMembers _members =  new XAPeerMembers ("com/zalvetix/sdk/TimelineApiResponse", typeof (TimelineApiResponse));

		static Delegate cb_getHttpResponse;
#pragma warning disable 0169
		/// <summary>
		/// Connector named in the Register attribute on HttpResponse; it creates the delegate on
		/// first use and returns the same instance afterwards.
		/// </summary>
		static Delegate GetGetHttpResponseHandler ()
		{
			if (cb_getHttpResponse == null)
				cb_getHttpResponse = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetHttpResponse);
			return cb_getHttpResponse;
		}

		/// <summary>
		/// Runs when Java calls getHttpResponse on an object whose managed type overrides
		/// HttpResponse. DoNotTransfer is used because Java still owns native__this, and the result
		/// goes back as a new local reference for Java to own.
		/// </summary>
		static IntPtr n_GetHttpResponse (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Zalvetix.Sdk.TimelineApiResponse __this = global::Java.Lang.Object.GetObject<global::Com.Zalvetix.Sdk.TimelineApiResponse> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.HttpResponse);
		}
#pragma warning restore 0169

		static Delegate cb_isEmpty;
#pragma warning disable 0169
		static Delegate GetIsEmptyHandler ()
		{
			if (cb_isEmpty == null)
				cb_isEmpty = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_Z) n_IsEmpty);
			return cb_isEmpty;
		}

		static bool n_IsEmpty (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Zalvetix.Sdk.TimelineApiResponse __this = global::Java.Lang.Object.GetObject<global::Com.Zalvetix.Sdk.TimelineApiResponse> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.IsEmpty;
		}
#pragma warning restore 0169

		static Delegate cb_getRawResponse;
#pragma warning disable 0169
		static Delegate GetGetRawResponseHandler ()
		{
			if (cb_getRawResponse == null)
				cb_getRawResponse = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetRawResponse);
			return cb_getRawResponse;
		}

		static IntPtr n_GetRawResponse (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Zalvetix.Sdk.TimelineApiResponse __this = global::Java.Lang.Object.GetObject<global::Com.Zalvetix.Sdk.TimelineApiResponse> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// A managed string has no JNI handle, so NewString makes a new Java string as a local
			// reference for the caller.
			return JNIEnv.NewString (__this.RawResponse);
		}
#pragma warning restore 0169

		static Delegate cb_parse;
#pragma warning disable 0169
		static Delegate GetParseHandler ()
		{
			if (cb_parse == null)
				cb_parse = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_Parse);
			return cb_parse;
		}

		static IntPtr n_Parse (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Zalvetix.Sdk.TimelineApiResponse __this = global::Java.Lang.Object.GetObject<global::Com.Zalvetix.Sdk.TimelineApiResponse> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.Parse ());
		}
#pragma warning restore 0169

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.zalvetix.sdk']/class[@name='TimelineApiResponse']/constructor[@name='TimelineApiResponse' and count(parameter)=1 and parameter[1][@type='com.zalvetix.sdk.http.HttpResponse']]"
		[Register (".ctor", "(Lcom/zalvetix/sdk/http/HttpResponse;)V", "")]
		public unsafe TimelineApiResponse (global::Com.Zalvetix.Sdk.Http.HttpResponse httpResponse) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A non-zero handle here means the object is already bound to a Java instance, so no
			// second Java object is created for this wrapper.
			if (Handle != IntPtr.Zero)
				return;

			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A null httpResponse becomes IntPtr.Zero, which JNI reads as a Java null
				// argument.
				__args [0] = new JniArgumentValue ((httpResponse == null) ? IntPtr.Zero : ((global::Java.Lang.Object) httpResponse).Handle);
				var __r = _members.InstanceMethods.StartCreateInstance ("(Lcom/zalvetix/sdk/http/HttpResponse;)V", this.GetType (), __args);
				// SetHandle sits between the two calls so that FinishCreateInstance receives a
				// wrapper already bound to the new Java object; TransferLocalRef lets the wrapper
				// take over and release that local reference.
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Lcom/zalvetix/sdk/http/HttpResponse;)V", this, __args);
			} finally {
				// Keeps httpResponse reachable until the Java call has returned, so its handle in
				// __args stays valid throughout.
				global::System.GC.KeepAlive (httpResponse);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.zalvetix.sdk']/class[@name='TimelineApiResponse']/method[@name='getHttpResponse' and count(parameter)=0]"
		public virtual unsafe global::Com.Zalvetix.Sdk.Http.HttpResponse HttpResponse {
			[Register ("getHttpResponse", "()Lcom/zalvetix/sdk/http/HttpResponse;", "GetGetHttpResponseHandler")]
			get {
				// Invoked virtually, so a Java subclass override of getHttpResponse is the one
				// called; TransferLocalRef makes the returned wrapper own and release the local
				// reference.
				return global::Java.Lang.Object.GetObject<global::Com.Zalvetix.Sdk.Http.HttpResponse> (_members.InstanceMethods.InvokeVirtualObjectMethod ("getHttpResponse.()Lcom/zalvetix/sdk/http/HttpResponse;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.zalvetix.sdk']/class[@name='TimelineApiResponse']/method[@name='isEmpty' and count(parameter)=0]"
		public virtual unsafe bool IsEmpty {
			[Register ("isEmpty", "()Z", "GetIsEmptyHandler")]
			get {
				var __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod ("isEmpty.()Z", this, null);
				return __rm;
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.zalvetix.sdk']/class[@name='TimelineApiResponse']/method[@name='getRawResponse' and count(parameter)=0]"
		public virtual unsafe string RawResponse {
			[Register ("getRawResponse", "()Ljava/lang/String;", "GetGetRawResponseHandler")]
			get {
				// GetString copies the Java string into a managed one and, with TransferLocalRef,
				// releases the local reference.
				return JNIEnv.GetString (_members.InstanceMethods.InvokeVirtualObjectMethod ("getRawResponse.()Ljava/lang/String;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.zalvetix.sdk']/class[@name='TimelineApiResponse']/method[@name='parse' and count(parameter)=0]"
		[Register ("parse", "()Lorg/json/JSONObject;", "GetParseHandler")]
		public virtual unsafe global::Org.Json.JSONObject Parse ()
		{
			// The result is exposed as the platform JSONObject wrapper over the Java object that
			// parse returns.
			return global::Java.Lang.Object.GetObject<global::Org.Json.JSONObject> (_members.InstanceMethods.InvokeVirtualObjectMethod ("parse.()Lorg/json/JSONObject;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
		}

	}
}
