/*
 * Lets .NET code use two Java classes of the SDK's http package through JNI peer wrappers.
 * RequestBuilders exposes host-name constants and static factories; each factory turns its string
 * arguments into Java strings, calls the matching static Java method, and wraps the returned
 * HttpRequest.Builder. StdLibHttpClient is an IHttpClient with timeout constants and two virtual
 * methods, close and sendRequest, that forward to Java. Its static n_ callbacks let calls made
 * from Java land on managed overrides. Each class keeps a static JniPeerMembers cache that every
 * call, constructor and threshold property goes through.
 */
using System;
using Java.Interop;
using Android.Runtime;

namespace Com.Zalvetix.Sdk.Http {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.zalvetix.sdk.http']/class[@name='RequestBuilders']"
	[global::Android.Runtime.Register ("com/zalvetix/sdk/http/RequestBuilders", DoNotGenerateAcw=true)]
	public class RequestBuilders : global::Java.Lang.Object {
		// Metadata.xml XPath field reference: path="/api/package[@name='com.zalvetix.sdk.http']/class[@name='RequestBuilders']/field[@name='API_ZALVETIX_COM']"
		[Register ("API_ZALVETIX_COM")]
		public const string ApiZalvetixCom = (string) "api.analytics.example";
		// Metadata.xml XPath field reference: path="/api/package[@name='com.zalvetix.sdk.http']/class[@name='RequestBuilders']/field[@name='APP_ZALVETIX_COM']"
		[Register ("APP_ZALVETIX_COM")]
		public const string AppZalvetixCom = (string) "app.analytics.example";
		// Metadata.xml XPath field reference: path="/api/package[@name='com.zalvetix.sdk.http']/class[@name='RequestBuilders']/field[@name='DEFAULT_SCHEME']"
		[Register ("DEFAULT_SCHEME")]
		public const string DefaultScheme = (string) "https";
		// Metadata.xml XPath field reference: path="/api/package[@name='com.zalvetix.sdk.http']/class[@name='RequestBuilders']/field[@name='REPORTING_ZALVETIX_COM']"
		[Register ("REPORTING_ZALVETIX_COM")]
		public const string ReportingZalvetixCom = (string) "reporting.analytics.example";

		/// <summary>
		/// Gives the JNI class handle from the shared member cache, the same value ThresholdClass
		/// reports.
		/// </summary>
		internal static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Ties the JNI class path to this managed type. Every method lookup below is resolved
		/// against this class, so the path must equal the one in the Register attribute.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/zalvetix/sdk/http/RequestBuilders", typeof (RequestBuilders));

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			// Lets the Java.Lang.Object base resolve calls against this class's member cache
			// instead of a base class's.
			get { return _members; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			// Paired with ThresholdType below, this reports the Java class and managed type this
			// binding level stands for.
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps a Java object that already exists; transfer says whether the wrapper takes over
		/// the passed reference or leaves it with the caller.
		/// </summary>
		protected RequestBuilders (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.zalvetix.sdk.http']/class[@name='RequestBuilders']/constructor[@name='RequestBuilders' and count(parameter)=0]"
		[Register (".ctor", "()V", "")]
		public unsafe RequestBuilders () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A non-zero Handle means a Java object is already bound to this wrapper, so building
			// another would leave the wrapper tied to the wrong instance.
			if (Handle != IntPtr.Zero)
				return;

			// The Java object is made through the no-argument constructor for GetType(), so a
			// managed subclass gets its own Java counterpart. The handle is set before
			// FinishCreateInstance so the wrapper is already bound when construction completes.
			var __r = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
			SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.zalvetix.sdk.http']/class[@name='RequestBuilders']/method[@name='eventRequestBuilder' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String']]"
		[Register ("eventRequestBuilder", "(Ljava/lang/String;Ljava/lang/String;)Lcom/zalvetix/sdk/http/HttpRequest$Builder;", "")]
		public static unsafe global::Com.Zalvetix.Sdk.Http.HttpRequest.Builder EventRequestBuilder (string accountName, string eventName)
		{
			// Each NewString makes a JNI local reference that this method owns until the finally
			// block below.
			var __a = JNIEnv.NewString (accountName);
			var __b = JNIEnv.NewString (eventName);
			try {
				// The two slots follow the Java signature's order: slot 0 is accountName, slot 1
				// is eventName.
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (__a);
				__args [1] = new JniArgumentValue (__b);
				// The lookup key is the method name, a dot, then the JNI signature. Any mismatch
				// with the Java method makes the lookup fail at run time instead of at build time.
				var __rm = _members.StaticMethods.InvokeObjectMethod ("eventRequestBuilder.(Ljava/lang/String;Ljava/lang/String;)Lcom/zalvetix/sdk/http/HttpRequest$Builder;", __args);
				// TransferLocalRef hands the returned local reference to the managed wrapper, so
				// it is not deleted here.
				return global::Java.Lang.Object.GetObject<global::Com.Zalvetix.Sdk.Http.HttpRequest.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// Runs even when the Java call throws. Without it each call would leave two local
				// references behind, which matters when builders are made in a loop.
				JNIEnv.DeleteLocalRef (__a);
				JNIEnv.DeleteLocalRef (__b);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.zalvetix.sdk.http']/class[@name='RequestBuilders']/method[@name='inAppLanderRequestBuilder' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String']]"
		[Register ("inAppLanderRequestBuilder", "(Ljava/lang/String;Ljava/lang/String;)Lcom/zalvetix/sdk/http/HttpRequest$Builder;", "")]
		public static unsafe global::Com.Zalvetix.Sdk.Http.HttpRequest.Builder InAppLanderRequestBuilder (string secret, string eventSession)
		{
			// Same pattern as EventRequestBuilder, with secret in slot 0 and eventSession in slot
			// 1.
			var __a = JNIEnv.NewString (secret);
			var __b = JNIEnv.NewString (eventSession);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (__a);
				__args [1] = new JniArgumentValue (__b);
				// The result is a fresh builder from the Java side; the caller sets any further
				// fields on it.
				var __rm = _members.StaticMethods.InvokeObjectMethod ("inAppLanderRequestBuilder.(Ljava/lang/String;Ljava/lang/String;)Lcom/zalvetix/sdk/http/HttpRequest$Builder;", __args);
				return global::Java.Lang.Object.GetObject<global::Com.Zalvetix.Sdk.Http.HttpRequest.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// Both string references are released whether or not the call succeeds.
				JNIEnv.DeleteLocalRef (__a);
				JNIEnv.DeleteLocalRef (__b);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.zalvetix.sdk.http']/class[@name='RequestBuilders']/method[@name='timelineLookupRequestBuilder' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String']]"
		[Register ("timelineLookupRequestBuilder", "(Ljava/lang/String;Ljava/lang/String;)Lcom/zalvetix/sdk/http/HttpRequest$Builder;", "")]
		public static unsafe global::Com.Zalvetix.Sdk.Http.HttpRequest.Builder TimelineLookupRequestBuilder (string secret, string eventSession)
		{
			// Same two-string marshalling as above, but bound to the Java
			// timelineLookupRequestBuilder.
			var __a = JNIEnv.NewString (secret);
			var __b = JNIEnv.NewString (eventSession);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (__a);
				__args [1] = new JniArgumentValue (__b);
				// Only the name part of the key differs from the summary variant below; the
				// signature is identical.
				var __rm = _members.StaticMethods.InvokeObjectMethod ("timelineLookupRequestBuilder.(Ljava/lang/String;Ljava/lang/String;)Lcom/zalvetix/sdk/http/HttpRequest$Builder;", __args);
				return global::Java.Lang.Object.GetObject<global::Com.Zalvetix.Sdk.Http.HttpRequest.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (__a);
				JNIEnv.DeleteLocalRef (__b);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.zalvetix.sdk.http']/class[@name='RequestBuilders']/method[@name='timelineSummaryRequestBuilder' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String']]"
		[Register ("timelineSummaryRequestBuilder", "(Ljava/lang/String;Ljava/lang/String;)Lcom/zalvetix/sdk/http/HttpRequest$Builder;", "")]
		public static unsafe global::Com.Zalvetix.Sdk.Http.HttpRequest.Builder TimelineSummaryRequestBuilder (string secret, string eventSession)
		{
			// Bound to timelineSummaryRequestBuilder; the argument order is secret then
			// eventSession.
			var __a = JNIEnv.NewString (secret);
			var __b = JNIEnv.NewString (eventSession);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (__a);
				__args [1] = new JniArgumentValue (__b);
				var __rm = _members.StaticMethods.InvokeObjectMethod ("timelineSummaryRequestBuilder.(Ljava/lang/String;Ljava/lang/String;)Lcom/zalvetix/sdk/http/HttpRequest$Builder;", __args);
				return global::Java.Lang.Object.GetObject<global::Com.Zalvetix.Sdk.Http.HttpRequest.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (__a);
				JNIEnv.DeleteLocalRef (__b);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.zalvetix.sdk.http']/class[@name='RequestBuilders']/method[@name='wordOfMouthOfferRequestBuilder' and count(parameter)=3 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='java.lang.String']]"
		[Register ("wordOfMouthOfferRequestBuilder", "(Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;)Lcom/zalvetix/sdk/http/HttpRequest$Builder;", "")]
		public static unsafe global::Com.Zalvetix.Sdk.Http.HttpRequest.Builder WordOfMouthOfferRequestBuilder (string secret, string insertionPoint, string bundle)
		{
			// The only three-argument factory, with three local references to free.
			var __a = JNIEnv.NewString (secret);
			var __b = JNIEnv.NewString (insertionPoint);
			var __c = JNIEnv.NewString (bundle);
			try {
				// Three slots map in order: secret to slot 0, insertionPoint to slot 1, bundle to
				// slot 2, matching the three String parameters in the signature.
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue (__a);
				__args [1] = new JniArgumentValue (__b);
				__args [2] = new JniArgumentValue (__c);
				var __rm = _members.StaticMethods.InvokeObjectMethod ("wordOfMouthOfferRequestBuilder.(Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;)Lcom/zalvetix/sdk/http/HttpRequest$Builder;", __args);
				return global::Java.Lang.Object.GetObject<global::Com.Zalvetix.Sdk.Http.HttpRequest.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// All three references are deleted, including the third one the two-argument
				// factories lack.
				JNIEnv.DeleteLocalRef (__a);
				JNIEnv.DeleteLocalRef (__b);
				JNIEnv.DeleteLocalRef (__c);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.zalvetix.sdk.http']/class[@name='RequestBuilders']/method[@name='wordOfMouthRewardRequestBuilder' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String']]"
		[Register ("wordOfMouthRewardRequestBuilder", "(Ljava/lang/String;Ljava/lang/String;)Lcom/zalvetix/sdk/http/HttpRequest$Builder;", "")]
		public static unsafe global::Com.Zalvetix.Sdk.Http.HttpRequest.Builder WordOfMouthRewardRequestBuilder (string secret, string eventSession)
		{
			// Same two-string pattern as the other factories, bound to
			// wordOfMouthRewardRequestBuilder.
			var __a = JNIEnv.NewString (secret);
			var __b = JNIEnv.NewString (eventSession);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (__a);
				__args [1] = new JniArgumentValue (__b);
				// Returns null to the caller if the Java method returns null, since GetObject maps
				// a zero handle to null.
				var __rm = _members.StaticMethods.InvokeObjectMethod ("wordOfMouthRewardRequestBuilder.(Ljava/lang/String;Ljava/lang/String;)Lcom/zalvetix/sdk/http/HttpRequest$Builder;", __args);
				return global::Java.Lang.Object.GetObject<global::Com.Zalvetix.Sdk.Http.HttpRequest.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (__a);
				JNIEnv.DeleteLocalRef (__b);
			}
		}

	}

	// Metadata.xml XPath class reference: path="/api/package[@name='com.zalvetix.sdk.http']/class[@name='StdLibHttpClient']"
	[global::Android.Runtime.Register ("com/zalvetix/sdk/http/StdLibHttpClient", DoNotGenerateAcw=true)]
	public class StdLibHttpClient : global::Java.Lang.Object, global::Com.Zalvetix.Sdk.Http.IHttpClient {
		// Metadata.xml XPath field reference: path="/api/package[@name='com.zalvetix.sdk.http']/class[@name='StdLibHttpClient']/field[@name='DEFAULT_CONNECT_TIMEOUT']"
		[Register ("DEFAULT_CONNECT_TIMEOUT")]
		public const int DefaultConnectTimeout = (int) 5000;
		// Metadata.xml XPath field reference: path="/api/package[@name='com.zalvetix.sdk.http']/class[@name='StdLibHttpClient']/field[@name='DEFAULT_READ_TIMEOUT']"
		[Register ("DEFAULT_READ_TIMEOUT")]
		public const int DefaultReadTimeout = (int) 5000;

		/// <summary>
		/// Same class-handle accessor as in RequestBuilders, read from this class's own cache.
		/// </summary>
		internal static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Member cache for the client class; Close and SendRequest resolve their Java methods
		/// through it.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/zalvetix/sdk/http/StdLibHttpClient", typeof (StdLibHttpClient));

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			// Routes base-class calls to this class's member cache.
			get { return _members; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			// Java class counterpart to ThresholdType, taken from the same cache.
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Activation constructor used when a Java client object already exists and only needs a
		/// managed wrapper.
		/// </summary>
		protected StdLibHttpClient (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.zalvetix.sdk.http']/class[@name='StdLibHttpClient']/constructor[@name='StdLibHttpClient' and count(parameter)=0]"
		[Register (".ctor", "()V", "")]
		public unsafe StdLibHttpClient () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Skips creation when the wrapper is already bound to a Java object.
			if (Handle != IntPtr.Zero)
				return;

			// Creates the Java client through its no-argument constructor, then binds and
			// completes it in that order, as in RequestBuilders.
			var __r = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
			SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
		}

		/// <summary>
		/// Cached delegate for n_Close, built at first request and reused afterwards.
		/// </summary>
		static Delegate cb_close;
#pragma warning disable 0169
		/// <summary>
		/// Named in the Register attribute on Close; the runtime asks for it when it binds Java's
		/// close to a managed override.
		/// </summary>
		static Delegate GetCloseHandler ()
		{
			if (cb_close == null)
				cb_close = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_Close);
			return cb_close;
		}

		/// <summary>
		/// Entry point when Java calls close on an object backed by a managed subclass.
		/// DoNotTransfer leaves the reference with the Java caller. The call is virtual, so a
		/// subclass override runs.
		/// </summary>
		static void n_Close (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Zalvetix.Sdk.Http.StdLibHttpClient __this = global::Java.Lang.Object.GetObject<global::Com.Zalvetix.Sdk.Http.StdLibHttpClient> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.Close ();
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.zalvetix.sdk.http']/class[@name='StdLibHttpClient']/method[@name='close' and count(parameter)=0]"
		[Register ("close", "()V", "GetCloseHandler")]
		public virtual unsafe void Close ()
		{
			// When this is a managed subclass, the member cache picks a non-virtual call, so
			// base.Close reaches the Java method instead of looping back through n_Close.
			_members.InstanceMethods.InvokeVirtualVoidMethod ("close.()V", this, null);
		}

		/// <summary>
		/// Cached delegate for the sendRequest callback, filled at first request.
		/// </summary>
		static Delegate cb_sendRequest_Lcom_zalvetix_sdk_http_HttpRequest_;
#pragma warning disable 0169
		/// <summary>
		/// Named in the Register attribute on SendRequest and used to bind Java's sendRequest to a
		/// managed override.
		/// </summary>
		static Delegate GetSendRequest_Lcom_zalvetix_sdk_http_HttpRequest_Handler ()
		{
			if (cb_sendRequest_Lcom_zalvetix_sdk_http_HttpRequest_ == null)
				cb_sendRequest_Lcom_zalvetix_sdk_http_HttpRequest_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_L) n_SendRequest_Lcom_zalvetix_sdk_http_HttpRequest_);
			return cb_sendRequest_Lcom_zalvetix_sdk_http_HttpRequest_;
		}

		/// <summary>
		/// Java-to-managed path for sendRequest: both handles are wrapped without taking ownership,
		/// the virtual SendRequest runs, and its result is sent back.
		/// </summary>
		static IntPtr n_SendRequest_Lcom_zalvetix_sdk_http_HttpRequest_ (IntPtr jnienv, IntPtr native__this, IntPtr native_request)
		{
			global::Com.Zalvetix.Sdk.Http.StdLibHttpClient __this = global::Java.Lang.Object.GetObject<global::Com.Zalvetix.Sdk.Http.StdLibHttpClient> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Com.Zalvetix.Sdk.Http.HttpRequest request = global::Java.Lang.Object.GetObject<global::Com.Zalvetix.Sdk.Http.HttpRequest> (native_request, JniHandleOwnership.DoNotTransfer)!;
			// ToLocalJniHandle gives Java a new local reference to the response, or zero when
			// SendRequest returns null.
			IntPtr __ret = JNIEnv.ToLocalJniHandle (__this.SendRequest (request));
			return __ret;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.zalvetix.sdk.http']/class[@name='StdLibHttpClient']/method[@name='sendRequest' and count(parameter)=1 and parameter[1][@type='com.zalvetix.sdk.http.HttpRequest']]"
		[Register ("sendRequest", "(Lcom/zalvetix/sdk/http/HttpRequest;)Lcom/zalvetix/sdk/http/HttpResponse;", "GetSendRequest_Lcom_zalvetix_sdk_http_HttpRequest_Handler")]
		public virtual unsafe global::Com.Zalvetix.Sdk.Http.HttpResponse? SendRequest (global::Com.Zalvetix.Sdk.Http.HttpRequest? request)
		{
			// The try block exists only so the finally below keeps request alive for the whole
			// call.
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A null request is sent as a zero handle, which Java receives as null.
				__args [0] = new JniArgumentValue (request == null ? IntPtr.Zero : ((global::Java.Lang.Object) request).Handle);
				// Virtual dispatch follows the same rule as Close, so a subclass calling
				// base.SendRequest reaches the Java implementation.
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod ("sendRequest.(Lcom/zalvetix/sdk/http/HttpRequest;)Lcom/zalvetix/sdk/http/HttpResponse;", this, __args);
				return global::Java.Lang.Object.GetObject<global::Com.Zalvetix.Sdk.Http.HttpResponse> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// Keeps the request wrapper reachable until the Java call returns, so its handle
				// cannot be released while Java is still using it.
				global::System.GC.KeepAlive (request);
			}
		}

	}
}
