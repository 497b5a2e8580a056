using System;
using System.Runtime.CompilerServices;

using Android.Runtime;
using Java.Interop;

namespace Com.Zalvetix.Sdk.Http {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.zalvetix.sdk.http']/class[@name='AsyncHttpClient']"
	[global::Android.Runtime.Register ("com/zalvetix/sdk/http/AsyncHttpClient", DoNotGenerateAcw=true)]
	public partial class AsyncHttpClient : global::Java.Lang.Object, global::Java.IO.ICloseable {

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

		static readonly JniPeerMembers _members = new XAPeerMembers ("com/zalvetix/sdk/http/AsyncHttpClient", typeof (AsyncHttpClient));

		protected AsyncHttpClient (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.zalvetix.sdk.http']/class[@name='AsyncHttpClient']/constructor[@name='AsyncHttpClient' and count(parameter)=2 and parameter[1][@type='com.zalvetix.sdk.http.HttpClient'] and parameter[2][@type='java.util.concurrent.ScheduledExecutorService']]"
		[Register (".ctor", "(Lcom/zalvetix/sdk/http/HttpClient;Ljava/util/concurrent/ScheduledExecutorService;)V", "")]
		public unsafe AsyncHttpClient (global::Com.Zalvetix.Sdk.Http.IHttpClient? httpClient, global::Java.Util.Concurrent.IScheduledExecutorService? executor) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A handle is already set when Java created the object first and the runtime is now
			// running this constructor on it. Going on would create a second Java instance that
			// nothing refers to.
			if (((global::Java.Lang.Object) this).Handle != IntPtr.Zero)
				return;

			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				// Both parameters are interfaces, so implementations must derive from
				// Java.Lang.Object or the cast throws InvalidCastException. A null argument
				// reaches the Java constructor as null.
				__args [0] = new JniArgumentValue (httpClient == null ? IntPtr.Zero : ((global::Java.Lang.Object) (object) httpClient).Handle);
				__args [1] = new JniArgumentValue (executor == null ? IntPtr.Zero : ((global::Java.Lang.Object) (object) executor).Handle);
				// For a managed subclass, this allocates an instance of the subclass's own Java
				// type rather than a plain AsyncHttpClient.
				var __r = _members.InstanceMethods.StartCreateInstance ("(Lcom/zalvetix/sdk/http/HttpClient;Ljava/util/concurrent/ScheduledExecutorService;)V", ((object) this).GetType (), __args);
				// The handle is registered before FinishCreateInstance runs the Java constructor.
				// That way, virtual calls made from inside that constructor already find this
				// managed object.
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Lcom/zalvetix/sdk/http/HttpClient;Ljava/util/concurrent/ScheduledExecutorService;)V", this, __args);
			} finally {
				// Keeps both arguments reachable until the Java constructor has finished with
				// their references.
				global::System.GC.KeepAlive (httpClient);
				global::System.GC.KeepAlive (executor);
			}
		}

#pragma warning disable 0169

		static Delegate? cb_close;
#pragma warning restore 0169

		static Delegate GetCloseHandler ()
		{
			// Built lazily once and kept static so the native pointer registered with Java stays
			// valid.
			if (cb_close == null)
				cb_close = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_Close);
			return cb_close;
		}

		static void n_Close (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Zalvetix.Sdk.Http.AsyncHttpClient> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.Close ();
		}

		// Java method `close`.
		// Original method name: close.()V
		// Android method name: close.()V
		[Register ("close", "()V", "GetCloseHandler")]
		public virtual unsafe void Close ()
		{
			const string __id = "close.()V";
			try {
				// close takes no arguments, so null is passed instead of an argument array.
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, null);
			} finally {
			}
		}

#pragma warning disable 0169

		static Delegate? cb_sendRequest_Lcom_zalvetix_sdk_http_HttpRequest_Lcom_zalvetix_sdk_Retry_Strategy_Lcom_zalvetix_sdk_http_AsyncHttpRequest_Handler_Lcom_zalvetix_sdk_SettableApiFuture_;
#pragma warning restore 0169

		static Delegate GetSendRequest_Lcom_zalvetix_sdk_http_HttpRequest_Lcom_zalvetix_sdk_Retry_Strategy_Lcom_zalvetix_sdk_http_AsyncHttpRequest_Handler_Lcom_zalvetix_sdk_SettableApiFuture_Handler ()
		{
			if (cb_sendRequest_Lcom_zalvetix_sdk_http_HttpRequest_Lcom_zalvetix_sdk_Retry_Strategy_Lcom_zalvetix_sdk_http_AsyncHttpRequest_Handler_Lcom_zalvetix_sdk_SettableApiFuture_ == null)
				cb_sendRequest_Lcom_zalvetix_sdk_http_HttpRequest_Lcom_zalvetix_sdk_Retry_Strategy_Lcom_zalvetix_sdk_http_AsyncHttpRequest_Handler_Lcom_zalvetix_sdk_SettableApiFuture_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLLLL_L) n_SendRequest_Lcom_zalvetix_sdk_http_HttpRequest_Lcom_zalvetix_sdk_Retry_Strategy_Lcom_zalvetix_sdk_http_AsyncHttpRequest_Handler_Lcom_zalvetix_sdk_SettableApiFuture_);
			return cb_sendRequest_Lcom_zalvetix_sdk_http_HttpRequest_Lcom_zalvetix_sdk_Retry_Strategy_Lcom_zalvetix_sdk_http_AsyncHttpRequest_Handler_Lcom_zalvetix_sdk_SettableApiFuture_;
		}

		/// <summary>
		/// Java enters here when a managed subclass overrides sendRequest. The four argument
		/// handles belong to the calling frame, so they are wrapped with DoNotTransfer.
		/// </summary>
		static IntPtr n_SendRequest_Lcom_zalvetix_sdk_http_HttpRequest_Lcom_zalvetix_sdk_Retry_Strategy_Lcom_zalvetix_sdk_http_AsyncHttpRequest_Handler_Lcom_zalvetix_sdk_SettableApiFuture_ (IntPtr jnienv, IntPtr native__this, IntPtr native_request, IntPtr native_retryStrategy, IntPtr native_handler, IntPtr native_responseFuture)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Zalvetix.Sdk.Http.AsyncHttpClient> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			var request = global::Java.Lang.Object.GetObject<global::Com.Zalvetix.Sdk.Http.HttpRequest> (native_request, JniHandleOwnership.DoNotTransfer)!;
			var retryStrategy = global::Java.Lang.Object.GetObject<global::Com.Zalvetix.Sdk.Retry.IStrategy> (native_retryStrategy, JniHandleOwnership.DoNotTransfer)!;
			var handler = global::Java.Lang.Object.GetObject<global::Com.Zalvetix.Sdk.Http.AsyncHttpRequest.Handler> (native_handler, JniHandleOwnership.DoNotTransfer)!;
			var responseFuture = global::Java.Lang.Object.GetObject<global::Com.Zalvetix.Sdk.SettableApiFuture> (native_responseFuture, JniHandleOwnership.DoNotTransfer)!;
			// ToLocalJniHandle gives Java a new local reference to the returned future, separate
			// from the one the managed wrapper holds. A null future is returned as a null
			// reference.
			IntPtr __ret = JNIEnv.ToLocalJniHandle (__this.SendRequest (request, retryStrategy, handler, responseFuture));
			return __ret;
		}

		// Java method `sendRequest`.
		// Original method name: sendRequest.(Lcom/zalvetix/sdk/http/HttpRequest;Lcom/zalvetix/sdk/Retry$Strategy;Lcom/zalvetix/sdk/http/AsyncHttpRequest$Handler;Lcom/zalvetix/sdk/SettableApiFuture;)Lcom/zalvetix/sdk/ApiFuture;
		// Android method name: sendRequest.(Lcom/zalvetix/sdk/http/HttpRequest;Lcom/zalvetix/sdk/Retry$Strategy;Lcom/zalvetix/sdk/http/AsyncHttpRequest$Handler;Lcom/zalvetix/sdk/SettableApiFuture;)Lcom/zalvetix/sdk/ApiFuture;
		[Register ("sendRequest", "(Lcom/zalvetix/sdk/http/HttpRequest;Lcom/zalvetix/sdk/Retry$Strategy;Lcom/zalvetix/sdk/http/AsyncHttpRequest$Handler;Lcom/zalvetix/sdk/SettableApiFuture;)Lcom/zalvetix/sdk/ApiFuture;", "GetSendRequest_Lcom_zalvetix_sdk_http_HttpRequest_Lcom_zalvetix_sdk_Retry_Strategy_Lcom_zalvetix_sdk_http_AsyncHttpRequest_Handler_Lcom_zalvetix_sdk_SettableApiFuture_Handler")]
		[global::Java.Interop.JavaTypeParameters (new string [] {"T extends com.zalvetix.sdk.ApiResponse"})]
		public virtual unsafe global::Com.Zalvetix.Sdk.IApiFuture? SendRequest (global::Com.Zalvetix.Sdk.Http.HttpRequest? request, global::Com.Zalvetix.Sdk.Retry.IStrategy? retryStrategy, global::Com.Zalvetix.Sdk.Http.AsyncHttpRequest.Handler? handler, global::Com.Zalvetix.Sdk.SettableApiFuture? responseFuture)
		{
			// The Java method is generic in T, bounded by ApiResponse. The binding erases T, so
			// the future comes back as a non-generic IApiFuture.
			const string __id = "sendRequest.(Lcom/zalvetix/sdk/http/HttpRequest;Lcom/zalvetix/sdk/Retry$Strategy;Lcom/zalvetix/sdk/http/AsyncHttpRequest$Handler;Lcom/zalvetix/sdk/SettableApiFuture;)Lcom/zalvetix/sdk/ApiFuture;";
			try {
				// The four slots follow the JNI signature's parameter order: request, strategy,
				// handler, future.
				JniArgumentValue* __args = stackalloc JniArgumentValue [4];
				__args [0] = new JniArgumentValue (request == null ? IntPtr.Zero : ((global::Java.Lang.Object) request).Handle);
				__args [1] = new JniArgumentValue (retryStrategy == null ? IntPtr.Zero : ((global::Java.Lang.Object) retryStrategy).Handle);
				__args [2] = new JniArgumentValue (handler == null ? IntPtr.Zero : ((global::Java.Lang.Object) handler).Handle);
				__args [3] = new JniArgumentValue (responseFuture == null ? IntPtr.Zero : ((global::Java.Lang.Object) responseFuture).Handle);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
				// The wrapper takes ownership of the returned local reference. A null result from
				// Java still comes back as null; the ! only silences the nullable warning.
				return global::Java.Lang.Object.GetObject<global::Com.Zalvetix.Sdk.IApiFuture> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
			} finally {
				global::System.GC.KeepAlive (request);
				global::System.GC.KeepAlive (retryStrategy);
				global::System.GC.KeepAlive (handler);
				global::System.GC.KeepAlive (responseFuture);
			}
		}

	}
}
