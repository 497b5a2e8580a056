/*
 * Wraps a Java HTTP request class and its nested builder so managed code can call them through
 * JNI, and so Java can call managed overrides of them. Each managed call puts its arguments into a
 * stack-allocated JniArgumentValue array, calls the Java method by its JNI signature through the
 * static _members table, and wraps the returned local reference as a managed peer. The static cb_
 * fields and Get...Handler methods build delegates on first request. The runtime registers these
 * so that Java calls on a managed subclass land in the n_ methods, which find the managed peer and
 * call its virtual member. Java strings and maps created for a call are local references, deleted
 * in finally blocks.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Android.Runtime;
using Java.Interop;

namespace Com.Zalvetix.Sdk.Http {

	[global::Android.Runtime.Register ("com/zalvetix/sdk/http/HttpRequest", DoNotGenerateAcw=true)]
	public class HttpRequest : global::Java.Lang.Object {

		/// <summary>
		/// Exposes the JNI class reference held by _members. The `new` hides the base member of the
		/// same name, so this returns the HttpRequest Java class rather than java.lang.Object.
		/// </summary>
		internal new static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Hidden from the debugger and IntelliSense because it is runtime plumbing, not request
		/// data.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			// Returning the static table makes base Java.Lang.Object members resolve method IDs
			// against the HttpRequest Java class instead of java.lang.Object.
			get { return _members; }
		}

		/// <summary>
		/// ThresholdClass and ThresholdType tell the runtime which Java class and managed type this
		/// binding level stands for. The runtime uses them to tell an instance of exactly this type
		/// from a managed subclass.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			// Same class handle as class_ref, read from the shared member table.
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			// Compared with GetType() during dispatch. When the instance is a managed subclass,
			// calls made through InvokeVirtualObjectMethod target this class's Java method
			// non-virtually, so a managed override that calls base does not loop back into itself.
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Used when an existing Java object needs a managed wrapper. The transfer argument says
		/// whether this peer takes over the given reference or leaves it to the caller.
		/// </summary>
		protected HttpRequest (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// One static table per Java class caches the class handle and method IDs, keyed by the
		/// __id strings below. The JNI class name here must match the Java class exactly, or
		/// lookups fail at run time.
		/// </summary>
		static readonly JniPeerMembers _members =  new XAPeerMembers ("com/zalvetix/sdk/http/HttpRequest", typeof (HttpRequest));

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.zalvetix.sdk.http']/class[@name='HttpRequest']/constructor[@name='HttpRequest' and count(parameter)=3 and parameter[1][@type='java.net.URL'] and parameter[2][@type='com.zalvetix.sdk.http.HttpMethod'] and parameter[3][@type='com.zalvetix.sdk.http.RequestBody']]"
		[Register (".ctor", "(Ljava/net/URL;Lcom/zalvetix/sdk/http/HttpMethod;Lcom/zalvetix/sdk/http/RequestBody;)V", "")]
		public unsafe HttpRequest (global::Java.Net.URL? url, global::Com.Zalvetix.Sdk.Http.HttpMethod? method, global::Com.Zalvetix.Sdk.Http.IRequestBody? body) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A handle may already be set, for example when the runtime builds this peer for an
			// object Java created. Returning here prevents a second Java object from being made
			// for the same managed instance.
			if (Handle != IntPtr.Zero)
				return;

			// The JNI signature takes a URL, an HttpMethod and a RequestBody, in that order, and
			// returns void. The argument slots below must follow this order.
			const string __id = "(Ljava/net/URL;Lcom/zalvetix/sdk/http/HttpMethod;Lcom/zalvetix/sdk/http/RequestBody;)V";
			try {
				// Three stack slots, one per constructor parameter. They need no freeing and live
				// only until this method returns.
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				// A null argument is passed as a zero handle, so Java receives null. Non-null
				// values are cast to Java.Lang.Object to read their Handle.
				__args [0] = new JniArgumentValue (url == null ? IntPtr.Zero : ((global::Java.Lang.Object) url).Handle);
				__args [1] = new JniArgumentValue (method == null ? IntPtr.Zero : ((global::Java.Lang.Object) method).Handle);
				// body is typed as an interface, so the cast throws InvalidCastException if the
				// implementation does not derive from Java.Lang.Object.
				__args [2] = new JniArgumentValue (body == null ? IntPtr.Zero : ((global::Java.Lang.Object) body).Handle);
				// Construction is split. StartCreateInstance obtains the new Java reference for
				// the runtime type of this instance, SetHandle binds it to this peer, and
				// FinishCreateInstance completes construction with the same arguments. Keep this
				// order so the managed peer is registered before construction finishes.
				var __r = _members.InstanceMethods.StartCreateInstance (__id, GetType (), __args);
				// TransferLocalRef hands the local reference to this peer, which keeps its own
				// reference to the Java object and releases the local one.
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance (__id, this, __args);
			} finally {
				// The KeepAlive calls keep the managed wrappers reachable until the JNI call has
				// returned, so finalization cannot release their Java references while the handles
				// are still in use.
				GC.KeepAlive (url);
				GC.KeepAlive (method);
				GC.KeepAlive (body);
			}
		}

		/// <summary>
		/// Reads the body by calling Java getBody virtually. A managed subclass override of this
		/// property is reached from Java through n_GetBody.
		/// </summary>
		public virtual unsafe global::Com.Zalvetix.Sdk.Http.IRequestBody Body {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.zalvetix.sdk.http']/class[@name='HttpRequest']/method[@name='getBody' and count(parameter)=0]"
			[Register ("getBody", "()Lcom/zalvetix/sdk/http/RequestBody;", "GetGetBodyHandler")]
			get {
				// The "name.signature" string identifies the Java method and is the cache key in
				// _members. It must match the Register attribute above.
				const string __id = "getBody.()Lcom/zalvetix/sdk/http/RequestBody;";
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				// Wraps the returned local reference and frees it. A null Java result comes back
				// as null even though the property type is not marked nullable.
				return global::Java.Lang.Object.GetObject<global::Com.Zalvetix.Sdk.Http.IRequestBody> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Calls Java getMethod the same way as Body and wraps the HttpMethod object it returns.
		/// </summary>
		public virtual unsafe global::Com.Zalvetix.Sdk.Http.HttpMethod Method {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.zalvetix.sdk.http']/class[@name='HttpRequest']/method[@name='getMethod' and count(parameter)=0]"
			[Register ("getMethod", "()Lcom/zalvetix/sdk/http/HttpMethod;", "GetGetMethodHandler")]
			get {
				const string __id = "getMethod.()Lcom/zalvetix/sdk/http/HttpMethod;";
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				// If the same Java object is already known to the runtime, GetObject returns its
				// existing managed peer rather than a new wrapper.
				return global::Java.Lang.Object.GetObject<global::Com.Zalvetix.Sdk.Http.HttpMethod> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Calls Java getURL and wraps the result as a Java.Net.URL peer.
		/// </summary>
		public virtual unsafe global::Java.Net.URL URL {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.zalvetix.sdk.http']/class[@name='HttpRequest']/method[@name='getURL' and count(parameter)=0]"
			[Register ("getURL", "()Ljava/net/URL;", "GetGetURLHandler")]
			get {
				const string __id = "getURL.()Ljava/net/URL;";
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				// As with the other getters, a null reference from Java produces null.
				return global::Java.Lang.Object.GetObject<global::Java.Net.URL> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.zalvetix.sdk.http']/class[@name='HttpRequest']/method[@name='makeRetryable' and count(parameter)=1 and parameter[1][@type='com.zalvetix.sdk.Retry.Strategy']]"
		[Register ("makeRetryable", "(Lcom/zalvetix/sdk/Retry$Strategy;)Lcom/zalvetix/sdk/Retry$Retryable;", "GetMakeRetryable_Lcom_zalvetix_sdk_Retry_Strategy_Handler")]
		public virtual unsafe global::Com.Zalvetix.Sdk.Retry.Retryable MakeRetryable (global::Com.Zalvetix.Sdk.Retry.IStrategy? strategy)
		{
			// The signature names the nested Java types Retry$Strategy and Retry$Retryable, and
			// its return type decides which wrapper GetObject builds.
			const string __id = "makeRetryable.(Lcom/zalvetix/sdk/Retry$Strategy;)Lcom/zalvetix/sdk/Retry$Retryable;";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A null strategy is passed to Java as null. What Java does with it depends on the
				// Java method.
				__args [0] = new JniArgumentValue (strategy == null ? IntPtr.Zero : ((global::Java.Lang.Object) strategy).Handle);
				// Invokes the Java method, which may be overridden, with the one-slot argument
				// array.
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
				return global::Java.Lang.Object.GetObject<global::Com.Zalvetix.Sdk.Retry.Retryable> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// Keeps the strategy wrapper alive through the Java call, whether the call returns
				// or throws.
				GC.KeepAlive (strategy);
			}
		}

		/// <summary>
		/// Caches the delegate for getBody so the marshalling wrapper is built only once.
		/// </summary>
		static Delegate? cb_getBody;
#pragma warning disable 0169
		/// <summary>
		/// The runtime finds this method through the third argument of the Register attribute on
		/// Body. It calls it when registering native methods for a managed subclass, so that Java's
		/// getBody lands in n_GetBody.
		/// </summary>
		static Delegate GetGetBodyHandler ()
		{
			// Creation is not locked. Concurrent first calls may each build a delegate, and both
			// wrap the same method.
			if (cb_getBody == null)
				cb_getBody = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetBody);
			return cb_getBody;
		}

		/// <summary>
		/// Entry point when Java calls getBody on an object with a managed peer. It looks up the
		/// peer, reads the virtual Body property and returns a local reference for Java to own.
		/// </summary>
		static IntPtr n_GetBody (IntPtr jnienv, IntPtr native__this)
		{
			// DoNotTransfer is used because the JNI call frame owns native__this. This lookup must
			// not free it.
			global::Com.Zalvetix.Sdk.Http.HttpRequest __this = global::Java.Lang.Object.GetObject<global::Com.Zalvetix.Sdk.Http.HttpRequest> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// ToLocalJniHandle makes a new local reference to the result, or returns zero for
			// null, and Java takes it over on return.
			return JNIEnv.ToLocalJniHandle (__this.Body);
		}
#pragma warning restore 0169

		/// <summary>
		/// Caches the delegate for getMethod, built on first request.
		/// </summary>
		static Delegate? cb_getMethod;
#pragma warning disable 0169
		/// <summary>
		/// Named by the Register attribute on Method and used during native method registration.
		/// </summary>
		static Delegate GetGetMethodHandler ()
		{
			if (cb_getMethod == null)
				cb_getMethod = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetMethod);
			return cb_getMethod;
		}

		/// <summary>
		/// Java-to-managed entry for getMethod. It resolves the peer and returns the virtual Method
		/// value as a local reference.
		/// </summary>
		static IntPtr n_GetMethod (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Zalvetix.Sdk.Http.HttpRequest __this = global::Java.Lang.Object.GetObject<global::Com.Zalvetix.Sdk.Http.HttpRequest> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.ToLocalJniHandle (__this.Method);
		}
#pragma warning restore 0169

		/// <summary>
		/// Caches the delegate for getURL.
		/// </summary>
		static Delegate? cb_getURL;
#pragma warning disable 0169
		/// <summary>
		/// Named by the Register attribute on URL. It builds the delegate only when none is cached.
		/// </summary>
		static Delegate GetGetURLHandler ()
		{
			if (cb_getURL == null)
				cb_getURL = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetURL);
			return cb_getURL;
		}

		/// <summary>
		/// Java-to-managed entry for getURL, following the same path as n_GetBody.
		/// </summary>
		static IntPtr n_GetURL (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Zalvetix.Sdk.Http.HttpRequest __this = global::Java.Lang.Object.GetObject<global::Com.Zalvetix.Sdk.Http.HttpRequest> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.ToLocalJniHandle (__this.URL);
		}
#pragma warning restore 0169

		/// <summary>
		/// Caches the delegate for makeRetryable. Its type, _JniMarshal_PPL_L, includes one extra
		/// reference parameter for the strategy.
		/// </summary>
		static Delegate? cb_makeRetryable_Lcom_zalvetix_sdk_Retry_Strategy_;
#pragma warning disable 0169
		/// <summary>
		/// Named by the Register attribute on MakeRetryable and used during native method
		/// registration.
		/// </summary>
		static Delegate GetMakeRetryable_Lcom_zalvetix_sdk_Retry_Strategy_Handler ()
		{
			if (cb_makeRetryable_Lcom_zalvetix_sdk_Retry_Strategy_ == null)
				cb_makeRetryable_Lcom_zalvetix_sdk_Retry_Strategy_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_L) n_MakeRetryable_Lcom_zalvetix_sdk_Retry_Strategy_);
			return cb_makeRetryable_Lcom_zalvetix_sdk_Retry_Strategy_;
		}

		/// <summary>
		/// Java-to-managed entry for makeRetryable. It wraps both the target and the strategy
		/// without taking ownership, calls the virtual method, and returns a local reference.
		/// </summary>
		static IntPtr n_MakeRetryable_Lcom_zalvetix_sdk_Retry_Strategy_ (IntPtr jnienv, IntPtr native__this, IntPtr native_strategy)
		{
			global::Com.Zalvetix.Sdk.Http.HttpRequest __this = global::Java.Lang.Object.GetObject<global::Com.Zalvetix.Sdk.Http.HttpRequest> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// A zero native_strategy gives null here, despite the null-forgiving operator, and
			// that null goes on to MakeRetryable.
			global::Com.Zalvetix.Sdk.Retry.IStrategy? strategy = global::Java.Lang.Object.GetObject<global::Com.Zalvetix.Sdk.Retry.IStrategy> (native_strategy, JniHandleOwnership.DoNotTransfer)!;
			var __ret = JNIEnv.ToLocalJniHandle (__this.MakeRetryable (strategy));
			return __ret;
		}
#pragma warning restore 0169

		// Metadata.xml XPath class reference: path="/api/package[@name='com.zalvetix.sdk.http']/class[@name='HttpRequest.Builder']"
		[Register ("com/zalvetix/sdk/http/HttpRequest$Builder", DoNotGenerateAcw=true)]
		public class Builder : global::Java.Lang.Object {

			/// <summary>
			/// Class reference of the nested Java Builder class, taken from the Builder's own
			/// member table rather than the outer one.
			/// </summary>
			internal new static IntPtr class_ref {
				get {
					return _members.JniPeerType.PeerReference.Handle;
				}
			}

			/// <summary>
			/// Points base members at the Builder's table so their lookups use the nested Java
			/// class.
			/// </summary>
			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
			public override global::Java.Interop.JniPeerMembers JniPeerMembers {
				// Returns the Builder's static table.
				get { return _members; }
			}

			/// <summary>
			/// ThresholdClass and ThresholdType do for Builder what the outer pair does for
			/// HttpRequest: they let the runtime tell this exact type from a managed subclass.
			/// </summary>
			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
			protected override IntPtr ThresholdClass {
				// Handle of the Java Builder class.
				get { return _members.JniPeerType.PeerReference.Handle; }
			}

			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
			protected override global::System.Type ThresholdType {
				// The managed Builder type, compared with GetType() during dispatch.
				get { return _members.ManagedPeerType; }
			}

			/// <summary>
			/// Wraps an existing Java builder. The transfer argument decides who owns the
			/// reference.
			/// </summary>
			protected Builder (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

			/// <summary>
			/// The JNI name uses '$' because Builder is a nested Java class. A '.' here would not
			/// resolve.
			/// </summary>
			static readonly JniPeerMembers _members =  new XAPeerMembers ("com/zalvetix/sdk/http/HttpRequest$Builder", typeof (Builder));

			// Metadata.xml XPath constructor reference: path="/api/package[@name='com.zalvetix.sdk.http']/class[@name='HttpRequest.Builder']/constructor[@name='HttpRequest.Builder' and count(parameter)=0]"
			[Register (".ctor", "()V", "")]
			public unsafe Builder () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
			{
				// Skips creation if the peer already has a Java object, for example when Java made
				// the builder first.
				if (Handle != IntPtr.Zero)
					return;

				// The no-argument constructor signature.
				const string __id = "()V";
				try {
					// Passes null for the arguments because the constructor takes none. Start,
					// SetHandle and Finish follow the same order as in the outer constructor.
					var __r = _members.InstanceMethods.StartCreateInstance (__id, GetType (), null);
					SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
					_members.InstanceMethods.FinishCreateInstance (__id, this, null);
				} finally {
				}
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.zalvetix.sdk.http']/class[@name='HttpRequest.Builder']/method[@name='addQueryParameter' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String']]"
			[Register ("addQueryParameter", "(Ljava/lang/String;Ljava/lang/String;)Lcom/zalvetix/sdk/http/HttpRequest$Builder;", "GetAddQueryParameter_Ljava_lang_String_Ljava_lang_String_Handler")]
			public virtual unsafe global::Com.Zalvetix.Sdk.Http.HttpRequest.Builder AddQueryParameter (string? name, string? value)
			{
				// Copies each managed string into a new Java string local reference. A null string
				// gives a zero handle, so Java receives null for that argument.
				IntPtr native_name = JNIEnv.NewString (name);
				IntPtr native_value = JNIEnv.NewString (value);
				const string __id = "addQueryParameter.(Ljava/lang/String;Ljava/lang/String;)Lcom/zalvetix/sdk/http/HttpRequest$Builder;";
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [2];
					__args [0] = new JniArgumentValue (native_name);
					__args [1] = new JniArgumentValue (native_value);
					// Calls addQueryParameter virtually. Its Java return type is a builder, so
					// chained calls keep working on managed wrappers.
					var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
					// If Java returns the same builder object, GetObject finds the registered
					// peer, so chaining yields this same managed instance.
					return global::Java.Lang.Object.GetObject<global::Com.Zalvetix.Sdk.Http.HttpRequest.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
					// Both Java strings are deleted even if the call throws. Local references
					// occupy a limited per-frame table, so repeated calls would otherwise fill it.
					JNIEnv.DeleteLocalRef (native_name);
					JNIEnv.DeleteLocalRef (native_value);
				}
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.zalvetix.sdk.http']/class[@name='HttpRequest.Builder']/method[@name='addQueryParameters' and count(parameter)=1 and parameter[1][@type='java.util.Map']]"
			[Register ("addQueryParameters", "(Ljava/util/Map;)Lcom/zalvetix/sdk/http/HttpRequest$Builder;", "GetAddQueryParameters_Ljava_util_Map_Handler")]
			public virtual unsafe global::Com.Zalvetix.Sdk.Http.HttpRequest.Builder AddQueryParameters (global::System.Collections.Generic.IDictionary<string, string>? @params)
			{
				// Gets a Java Map local reference for the dictionary. A null dictionary gives a
				// zero handle.
				IntPtr native__params = global::Android.Runtime.JavaDictionary<string, string>.ToLocalJniHandle (@params);
				const string __id = "addQueryParameters.(Ljava/util/Map;)Lcom/zalvetix/sdk/http/HttpRequest$Builder;";
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (native__params);
					// Passes the Map to Java addQueryParameters. Deduplication of names is decided
					// by the Java side.
					var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
					return global::Java.Lang.Object.GetObject<global::Com.Zalvetix.Sdk.Http.HttpRequest.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
					// The Map local reference is freed after the call. KeepAlive keeps the managed
					// dictionary alive until then.
					JNIEnv.DeleteLocalRef (native__params);
					GC.KeepAlive (@params);
				}
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.zalvetix.sdk.http']/class[@name='HttpRequest.Builder']/method[@name='build' and count(parameter)=0]"
			[Register ("build", "()Lcom/zalvetix/sdk/http/HttpRequest;", "GetBuildHandler")]
			public virtual unsafe global::Com.Zalvetix.Sdk.Http.HttpRequest? Build ()
			{
				// Asks Java to build the request from whatever the builder has been given so far.
				const string __id = "build.()Lcom/zalvetix/sdk/http/HttpRequest;";
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				// The return type is nullable, and a null Java result comes back as null.
				return global::Java.Lang.Object.GetObject<global::Com.Zalvetix.Sdk.Http.HttpRequest> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.zalvetix.sdk.http']/class[@name='HttpRequest.Builder']/method[@name='fragment' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
			[Register ("fragment", "(Ljava/lang/String;)Lcom/zalvetix/sdk/http/HttpRequest$Builder;", "GetFragment_Ljava_lang_String_Handler")]
			public virtual unsafe global::Com.Zalvetix.Sdk.Http.HttpRequest.Builder Fragment (string? fragment)
			{
				// Converts the fragment to a Java string. Null becomes a zero handle.
				IntPtr native_fragment = JNIEnv.NewString (fragment);
				const string __id = "fragment.(Ljava/lang/String;)Lcom/zalvetix/sdk/http/HttpRequest$Builder;";
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (native_fragment);
					var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
					return global::Java.Lang.Object.GetObject<global::Com.Zalvetix.Sdk.Http.HttpRequest.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
					// Frees the Java string once Java has returned, or thrown.
					JNIEnv.DeleteLocalRef (native_fragment);
				}
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.zalvetix.sdk.http']/class[@name='HttpRequest.Builder']/method[@name='host' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
			[Register ("host", "(Ljava/lang/String;)Lcom/zalvetix/sdk/http/HttpRequest$Builder;", "GetHost_Ljava_lang_String_Handler")]
			public virtual unsafe global::Com.Zalvetix.Sdk.Http.HttpRequest.Builder Host (string? host)
			{
				// Converts the host to a Java string, in the same way as the other string setters.
				IntPtr native_host = JNIEnv.NewString (host);
				const string __id = "host.(Ljava/lang/String;)Lcom/zalvetix/sdk/http/HttpRequest$Builder;";
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (native_host);
					var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
					return global::Java.Lang.Object.GetObject<global::Com.Zalvetix.Sdk.Http.HttpRequest.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
					// Frees the host string's local reference.
					JNIEnv.DeleteLocalRef (native_host);
				}
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.zalvetix.sdk.http']/class[@name='HttpRequest.Builder']/method[@name='method' and count(parameter)=1 and parameter[1][@type='com.zalvetix.sdk.http.HttpMethod']]"
			[Register ("method", "(Lcom/zalvetix/sdk/http/HttpMethod;)Lcom/zalvetix/sdk/http/HttpRequest$Builder;", "GetMethod_Lcom_zalvetix_sdk_http_HttpMethod_Handler")]
			public virtual unsafe global::Com.Zalvetix.Sdk.Http.HttpRequest.Builder? Method (global::Com.Zalvetix.Sdk.Http.HttpMethod? method)
			{
				// Unlike the string setters, the HttpMethod wrapper already owns its Java
				// reference. Nothing is created here, so the finally block only keeps the wrapper
				// alive.
				const string __id = "method.(Lcom/zalvetix/sdk/http/HttpMethod;)Lcom/zalvetix/sdk/http/HttpRequest$Builder;";
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					// A null method is passed to Java as null.
					__args [0] = new JniArgumentValue (method == null ? IntPtr.Zero : ((global::Java.Lang.Object) method).Handle);
					var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
					return global::Java.Lang.Object.GetObject<global::Com.Zalvetix.Sdk.Http.HttpRequest.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
					GC.KeepAlive (method);
				}
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.zalvetix.sdk.http']/class[@name='HttpRequest.Builder']/method[@name='path' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
			[Register ("path", "(Ljava/lang/String;)Lcom/zalvetix/sdk/http/HttpRequest$Builder;", "GetPath_Ljava_lang_String_Handler")]
			public virtual unsafe global::Com.Zalvetix.Sdk.Http.HttpRequest.Builder Path (string? path)
			{
				// Converts the path to a Java string. Java decides how the path is combined with
				// the host and scheme.
				IntPtr native_path = JNIEnv.NewString (path);
				const string __id = "path.(Ljava/lang/String;)Lcom/zalvetix/sdk/http/HttpRequest$Builder;";
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (native_path);
					var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
					return global::Java.Lang.Object.GetObject<global::Com.Zalvetix.Sdk.Http.HttpRequest.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
					// Frees the path string's local reference.
					JNIEnv.DeleteLocalRef (native_path);
				}
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.zalvetix.sdk.http']/class[@name='HttpRequest.Builder']/method[@name='postBody' and count(parameter)=1 and parameter[1][@type='com.zalvetix.sdk.http.RequestBody']]"
			[Register ("postBody", "(Lcom/zalvetix/sdk/http/RequestBody;)Lcom/zalvetix/sdk/http/HttpRequest$Builder;", "GetPostBody_Lcom_zalvetix_sdk_http_RequestBody_Handler")]
			public virtual unsafe global::Com.Zalvetix.Sdk.Http.HttpRequest.Builder? PostBody (global::Com.Zalvetix.Sdk.Http.IRequestBody? body)
			{
				// The body travels as the handle its wrapper already holds, so no local reference
				// is created or deleted.
				const string __id = "postBody.(Lcom/zalvetix/sdk/http/RequestBody;)Lcom/zalvetix/sdk/http/HttpRequest$Builder;";
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					// A null body is sent as null. A non-Java.Lang.Object implementation of the
					// interface fails at this cast.
					__args [0] = new JniArgumentValue (body == null ? IntPtr.Zero : ((global::Java.Lang.Object) body).Handle);
					var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
					return global::Java.Lang.Object.GetObject<global::Com.Zalvetix.Sdk.Http.HttpRequest.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
					// Keeps the body wrapper alive until Java has received it.
					GC.KeepAlive (body);
				}
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.zalvetix.sdk.http']/class[@name='HttpRequest.Builder']/method[@name='scheme' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
			[Register ("scheme", "(Ljava/lang/String;)Lcom/zalvetix/sdk/http/HttpRequest$Builder;", "GetScheme_Ljava_lang_String_Handler")]
			public virtual unsafe global::Com.Zalvetix.Sdk.Http.HttpRequest.Builder Scheme (string? scheme)
			{
				// Converts the scheme to a Java string local reference.
				IntPtr native_scheme = JNIEnv.NewString (scheme);
				const string __id = "scheme.(Ljava/lang/String;)Lcom/zalvetix/sdk/http/HttpRequest$Builder;";
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (native_scheme);
					var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
					return global::Java.Lang.Object.GetObject<global::Com.Zalvetix.Sdk.Http.HttpRequest.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
					// Frees the scheme string.
					JNIEnv.DeleteLocalRef (native_scheme);
				}
			}

			/// <summary>
			/// Caches the delegate for addQueryParameter. _JniMarshal_PPLL_L takes the environment,
			/// the target and two string references.
			/// </summary>
			static Delegate? cb_addQueryParameter_Ljava_lang_String_Ljava_lang_String_;
#pragma warning disable 0169
			/// <summary>
			/// Named by the Register attribute on AddQueryParameter.
			/// </summary>
			static Delegate GetAddQueryParameter_Ljava_lang_String_Ljava_lang_String_Handler ()
			{
				if (cb_addQueryParameter_Ljava_lang_String_Ljava_lang_String_ == null)
					cb_addQueryParameter_Ljava_lang_String_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLL_L) n_AddQueryParameter_Ljava_lang_String_Ljava_lang_String_);
				return cb_addQueryParameter_Ljava_lang_String_Ljava_lang_String_;
			}

			/// <summary>
			/// Java-to-managed entry for addQueryParameter. It copies both Java strings into
			/// managed strings and calls the virtual method.
			/// </summary>
			static IntPtr n_AddQueryParameter_Ljava_lang_String_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_name, IntPtr native_value)
			{
				global::Com.Zalvetix.Sdk.Http.HttpRequest.Builder __this = global::Java.Lang.Object.GetObject<global::Com.Zalvetix.Sdk.Http.HttpRequest.Builder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
				// GetString copies the Java string's text. DoNotTransfer leaves the reference to
				// the JNI frame, and a zero handle gives null.
				string? name = JNIEnv.GetString (native_name, JniHandleOwnership.DoNotTransfer);
				string? value = JNIEnv.GetString (native_value, JniHandleOwnership.DoNotTransfer);
				var __ret = JNIEnv.ToLocalJniHandle (__this.AddQueryParameter (name, value));
				return __ret;
			}
#pragma warning restore 0169

			/// <summary>
			/// Caches the delegate for addQueryParameters.
			/// </summary>
			static Delegate? cb_addQueryParameters_Ljava_util_Map_;
#pragma warning disable 0169
			/// <summary>
			/// Named by the Register attribute on AddQueryParameters.
			/// </summary>
			static Delegate GetAddQueryParameters_Ljava_util_Map_Handler ()
			{
				if (cb_addQueryParameters_Ljava_util_Map_ == null)
					cb_addQueryParameters_Ljava_util_Map_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_L) n_AddQueryParameters_Ljava_util_Map_);
				return cb_addQueryParameters_Ljava_util_Map_;
			}

			/// <summary>
			/// Java-to-managed entry for addQueryParameters.
			/// </summary>
			static IntPtr n_AddQueryParameters_Ljava_util_Map_ (IntPtr jnienv, IntPtr native__this, IntPtr native__params)
			{
				global::Com.Zalvetix.Sdk.Http.HttpRequest.Builder __this = global::Java.Lang.Object.GetObject<global::Com.Zalvetix.Sdk.Http.HttpRequest.Builder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
				// FromJniHandle wraps the Java Map as a managed dictionary without taking
				// ownership of the reference.
				global::System.Collections.Generic.IDictionary<string, string>? @params = global::Android.Runtime.JavaDictionary<string, string>.FromJniHandle (native__params, JniHandleOwnership.DoNotTransfer);
				var __ret = JNIEnv.ToLocalJniHandle (__this.AddQueryParameters (@params));
				return __ret;
			}
#pragma warning restore 0169

			/// <summary>
			/// Caches the delegate for build.
			/// </summary>
			static Delegate? cb_build;
#pragma warning disable 0169
			/// <summary>
			/// Named by the Register attribute on Build.
			/// </summary>
			static Delegate GetBuildHandler ()
			{
				if (cb_build == null)
					cb_build = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_Build);
				return cb_build;
			}

			/// <summary>
			/// Java-to-managed entry for build. A null result from an override is returned to Java
			/// as a zero handle.
			/// </summary>
			static IntPtr n_Build (IntPtr jnienv, IntPtr native__this)
			{
				global::Com.Zalvetix.Sdk.Http.HttpRequest.Builder __this = global::Java.Lang.Object.GetObject<global::Com.Zalvetix.Sdk.Http.HttpRequest.Builder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
				return JNIEnv.ToLocalJniHandle (__this.Build ());
			}
#pragma warning restore 0169

			/// <summary>
			/// Caches the delegate for fragment.
			/// </summary>
			static Delegate? cb_fragment_Ljava_lang_String_;
#pragma warning disable 0169
			/// <summary>
			/// Named by the Register attribute on Fragment.
			/// </summary>
			static Delegate GetFragment_Ljava_lang_String_Handler ()
			{
				if (cb_fragment_Ljava_lang_String_ == null)
					cb_fragment_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_L) n_Fragment_Ljava_lang_String_);
				return cb_fragment_Ljava_lang_String_;
			}

			/// <summary>
			/// Java-to-managed entry for fragment. It copies the string, calls the virtual method
			/// and returns the resulting builder as a local reference.
			/// </summary>
			static IntPtr n_Fragment_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_fragment)
			{
				global::Com.Zalvetix.Sdk.Http.HttpRequest.Builder __this = global::Java.Lang.Object.GetObject<global::Com.Zalvetix.Sdk.Http.HttpRequest.Builder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
				string? fragment = JNIEnv.GetString (native_fragment, JniHandleOwnership.DoNotTransfer);
				var __ret = JNIEnv.ToLocalJniHandle (__this.Fragment (fragment));
				return __ret;
			}
#pragma warning restore 0169

			/// <summary>
			/// Caches the delegate for host.
			/// </summary>
			static Delegate? cb_host_Ljava_lang_String_;
#pragma warning disable 0169
			/// <summary>
			/// Named by the Register attribute on Host.
			/// </summary>
			static Delegate GetHost_Ljava_lang_String_Handler ()
			{
				if (cb_host_Ljava_lang_String_ == null)
					cb_host_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_L) n_Host_Ljava_lang_String_);
				return cb_host_Ljava_lang_String_;
			}

			/// <summary>
			/// Java-to-managed entry for host, following the same path as the fragment callback.
			/// </summary>
			static IntPtr n_Host_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_host)
			{
				global::Com.Zalvetix.Sdk.Http.HttpRequest.Builder __this = global::Java.Lang.Object.GetObject<global::Com.Zalvetix.Sdk.Http.HttpRequest.Builder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
				string? host = JNIEnv.GetString (native_host, JniHandleOwnership.DoNotTransfer);
				var __ret = JNIEnv.ToLocalJniHandle (__this.Host (host));
				return __ret;
			}
#pragma warning restore 0169

			/// <summary>
			/// Caches the delegate for method.
			/// </summary>
			static Delegate? cb_method_Lcom_zalvetix_sdk_http_HttpMethod_;
#pragma warning disable 0169
			/// <summary>
			/// Named by the Register attribute on Method(HttpMethod).
			/// </summary>
			static Delegate GetMethod_Lcom_zalvetix_sdk_http_HttpMethod_Handler ()
			{
				if (cb_method_Lcom_zalvetix_sdk_http_HttpMethod_ == null)
					cb_method_Lcom_zalvetix_sdk_http_HttpMethod_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_L) n_Method_Lcom_zalvetix_sdk_http_HttpMethod_);
				return cb_method_Lcom_zalvetix_sdk_http_HttpMethod_;
			}

			/// <summary>
			/// Java-to-managed entry for method. It wraps the HttpMethod argument without taking
			/// ownership before calling the virtual method.
			/// </summary>
			static IntPtr n_Method_Lcom_zalvetix_sdk_http_HttpMethod_ (IntPtr jnienv, IntPtr native__this, IntPtr native_method)
			{
				global::Com.Zalvetix.Sdk.Http.HttpRequest.Builder __this = global::Java.Lang.Object.GetObject<global::Com.Zalvetix.Sdk.Http.HttpRequest.Builder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
				global::Com.Zalvetix.Sdk.Http.HttpMethod? method = global::Java.Lang.Object.GetObject<global::Com.Zalvetix.Sdk.Http.HttpMethod> (native_method, JniHandleOwnership.DoNotTransfer);
				var __ret = JNIEnv.ToLocalJniHandle (__this.Method (method));
				return __ret;
			}
#pragma warning restore 0169

			/// <summary>
			/// Caches the delegate for path.
			/// </summary>
			static Delegate? cb_path_Ljava_lang_String_;
#pragma warning disable 0169
			/// <summary>
			/// Named by the Register attribute on Path.
			/// </summary>
			static Delegate GetPath_Ljava_lang_String_Handler ()
			{
				if (cb_path_Ljava_lang_String_ == null)
					cb_path_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_L) n_Path_Ljava_lang_String_);
				return cb_path_Ljava_lang_String_;
			}

			/// <summary>
			/// Java-to-managed entry for path. It copies the string and returns the builder from
			/// the virtual call.
			/// </summary>
			static IntPtr n_Path_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_path)
			{
				global::Com.Zalvetix.Sdk.Http.HttpRequest.Builder __this = global::Java.Lang.Object.GetObject<global::Com.Zalvetix.Sdk.Http.HttpRequest.Builder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
				string? path = JNIEnv.GetString (native_path, JniHandleOwnership.DoNotTransfer);
				var __ret = JNIEnv.ToLocalJniHandle (__this.Path (path));
				return __ret;
			}
#pragma warning restore 0169

			/// <summary>
			/// Caches the delegate for postBody.
			/// </summary>
			static Delegate? cb_postBody_Lcom_zalvetix_sdk_http_RequestBody_;
#pragma warning disable 0169
			/// <summary>
			/// Named by the Register attribute on PostBody.
			/// </summary>
			static Delegate GetPostBody_Lcom_zalvetix_sdk_http_RequestBody_Handler ()
			{
				if (cb_postBody_Lcom_zalvetix_sdk_http_RequestBody_ == null)
					cb_postBody_Lcom_zalvetix_sdk_http_RequestBody_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_L) n_PostBody_Lcom_zalvetix_sdk_http_RequestBody_);
				return cb_postBody_Lcom_zalvetix_sdk_http_RequestBody_;
			}

			/// <summary>
			/// Java-to-managed entry for postBody. It resolves the body as an IRequestBody wrapper,
			/// giving null for a zero handle.
			/// </summary>
			static IntPtr n_PostBody_Lcom_zalvetix_sdk_http_RequestBody_ (IntPtr jnienv, IntPtr native__this, IntPtr native_body)
			{
				global::Com.Zalvetix.Sdk.Http.HttpRequest.Builder __this = global::Java.Lang.Object.GetObject<global::Com.Zalvetix.Sdk.Http.HttpRequest.Builder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
				global::Com.Zalvetix.Sdk.Http.IRequestBody? body = global::Java.Lang.Object.GetObject<global::Com.Zalvetix.Sdk.Http.IRequestBody> (native_body, JniHandleOwnership.DoNotTransfer);
				var __ret = JNIEnv.ToLocalJniHandle (__this.PostBody (body));
				return __ret;
			}
#pragma warning restore 0169

			/// <summary>
			/// Caches the delegate for scheme.
			/// </summary>
			static Delegate? cb_scheme_Ljava_lang_String_;
#pragma warning disable 0169
			/// <summary>
			/// Named by the Register attribute on Scheme.
			/// </summary>
			static Delegate GetScheme_Ljava_lang_String_Handler ()
			{
				if (cb_scheme_Ljava_lang_String_ == null)
					cb_scheme_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_L) n_Scheme_Ljava_lang_String_);
				return cb_scheme_Ljava_lang_String_;
			}

			/// <summary>
			/// Java-to-managed entry for scheme, handled like the other string setters.
			/// </summary>
			static IntPtr n_Scheme_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_scheme)
			{
				global::Com.Zalvetix.Sdk.Http.HttpRequest.Builder __this = global::Java.Lang.Object.GetObject<global::Com.Zalvetix.Sdk.Http.HttpRequest.Builder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
				string? scheme = JNIEnv.GetString (native_scheme, JniHandleOwnership.DoNotTransfer);
				var __ret = JNIEnv.ToLocalJniHandle (__this.Scheme (scheme));
				return __ret;
			}
#pragma warning restore 0169

		}
	}
}
