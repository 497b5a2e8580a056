using System;
using System.Runtime.CompilerServices;

using Android.Runtime;
using Java.Interop;

namespace Com.Zalvetix.Sdk.Landers {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.zalvetix.sdk.landers']/class[@name='LanderApiResponse']"
	[global::Android.Runtime.Register ("com/zalvetix/sdk/landers/LanderApiResponse", DoNotGenerateAcw=true)]
	public partial class LanderApiResponse : global::Java.Lang.Object, global::Com.Zalvetix.Sdk.IApiResponse {

		internal static IntPtr class_ref {
			[global::System.Runtime.CompilerServices.MethodImpl (global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("CodeQuality", "IDE0051:Remove unused private members", Justification = "<Pending>")]
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			[global::System.Runtime.CompilerServices.MethodImpl (global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
			get { return _members; }
		}

		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("CodeQuality", "IDE0051:Remove unused private members", Justification = "<Pending>")]
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		protected override IntPtr ThresholdClass {
			[global::System.Runtime.CompilerServices.MethodImpl (global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("CodeQuality", "IDE0051:Remove unused private members", Justification = "<Pending>")]
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		protected override global::System.Type ThresholdType {
			[global::System.Runtime.CompilerServices.MethodImpl (global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
			get { return _members.ManagedPeerType; }
		}

		static readonly JniPeerMembers _members = new XAPeerMembers ("com/zalvetix/sdk/landers/LanderApiResponse", typeof (LanderApiResponse));

		/// <summary>
		/// Activation constructor the runtime uses to wrap an existing Java LanderApiResponse.
		/// </summary>
		protected LanderApiResponse (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.zalvetix.sdk.landers']/class[@name='LanderApiResponse']/constructor[@name='LanderApiResponse' and count(parameter)=2 and parameter[1][@type='com.zalvetix.sdk.http.HttpResponse'] and parameter[2][@type='com.zalvetix.sdk.landers.Lander']]"
		[Register (".ctor", "(Lcom/zalvetix/sdk/http/HttpResponse;Lcom/zalvetix/sdk/landers/Lander;)V", "")]
		public unsafe LanderApiResponse (global::Com.Zalvetix.Sdk.Http.HttpResponse? response, global::Com.Zalvetix.Sdk.Landers.Lander? lander) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A handle is already present when Java created this object and the runtime is only
			// running the managed constructor. Returning here avoids building a second Java
			// instance.
			if (((global::Java.Lang.Object) this).Handle != IntPtr.Zero)
				return;

			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				// A null response or lander is passed to the Java constructor as a null reference.
				__args [0] = new JniArgumentValue (response == null ? IntPtr.Zero : ((global::Java.Lang.Object) response).Handle);
				__args [1] = new JniArgumentValue (lander == null ? IntPtr.Zero : ((global::Java.Lang.Object) lander).Handle);
				var __r = _members.InstanceMethods.StartCreateInstance ("(Lcom/zalvetix/sdk/http/HttpResponse;Lcom/zalvetix/sdk/landers/Lander;)V", ((object) this).GetType (), __args);
				// The handle is registered before FinishCreateInstance runs the Java constructor,
				// so any virtual call it makes reaches this managed object.
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Lcom/zalvetix/sdk/http/HttpResponse;Lcom/zalvetix/sdk/landers/Lander;)V", this, __args);
			} finally {
				// Keeps both arguments reachable until the Java constructor has returned.
				global::System.GC.KeepAlive (response);
				global::System.GC.KeepAlive (lander);
			}
		}

		static Delegate? cb_getHttpResponse;

		static Delegate GetGetHttpResponseHandler ()
		{
			if (cb_getHttpResponse == null)
				cb_getHttpResponse = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetHttpResponse);
			return cb_getHttpResponse;
		}

		static IntPtr n_GetHttpResponse (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Zalvetix.Sdk.Landers.LanderApiResponse> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// ToLocalJniHandle hands Java a new local reference, or a null reference if
			// HttpResponse is null.
			return JNIEnv.ToLocalJniHandle (__this.HttpResponse);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.zalvetix.sdk.landers']/class[@name='LanderApiResponse']/method[@name='getHttpResponse' and count(parameter)=0]"
		public virtual unsafe global::Com.Zalvetix.Sdk.Http.HttpResponse? HttpResponse {
			[Register ("getHttpResponse", "()Lcom/zalvetix/sdk/http/HttpResponse;", "GetGetHttpResponseHandler")]
			get {
				const string __id = "getHttpResponse.()Lcom/zalvetix/sdk/http/HttpResponse;";
				try {
					var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
					// TransferLocalRef gives the wrapper ownership of the returned reference. A
					// null response from Java yields null.
					return global::Java.Lang.Object.GetObject<global::Com.Zalvetix.Sdk.Http.HttpResponse> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		static Delegate? cb_getLander;

		static Delegate GetGetLanderHandler ()
		{
			if (cb_getLander == null)
				cb_getLander = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetLander);
			return cb_getLander;
		}

		static IntPtr n_GetLander (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Zalvetix.Sdk.Landers.LanderApiResponse> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.ToLocalJniHandle (__this.Lander);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.zalvetix.sdk.landers']/class[@name='LanderApiResponse']/method[@name='getLander' and count(parameter)=0]"
		public virtual unsafe global::Com.Zalvetix.Sdk.Landers.Lander? Lander {
			[Register ("getLander", "()Lcom/zalvetix/sdk/landers/Lander;", "GetGetLanderHandler")]
			get {
				const string __id = "getLander.()Lcom/zalvetix/sdk/landers/Lander;";
				try {
					var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
					// A null lander from Java is returned as null, which the nullable property
					// type allows.
					return global::Java.Lang.Object.GetObject<global::Com.Zalvetix.Sdk.Landers.Lander> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

	}
}
