using System;
using System.Runtime.CompilerServices;

using Android.Runtime;
using Java.Interop;

namespace Com.Zalvetix.Sdk.Landers {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.zalvetix.sdk.landers']/class[@name='Lander']"
	[global::Android.Runtime.Register ("com/zalvetix/sdk/landers/Lander", DoNotGenerateAcw=true)]
	public partial class Lander : global::Com.Zalvetix.Sdk.DelegatedJSONObject {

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

		static readonly JniPeerMembers _members = new XAPeerMembers ("com/zalvetix/sdk/landers/Lander", typeof (Lander));

		/// <summary>
		/// The runtime uses this constructor when wrapping a Java Lander, for example in the
		/// fromApiResponse result.
		/// </summary>
		protected Lander (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		static Delegate? cb_getId;

		static Delegate GetGetIdHandler ()
		{
			if (cb_getId == null)
				cb_getId = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetId);
			return cb_getId;
		}

		/// <summary>
		/// Java enters here when a managed subclass overrides getId. The result is handed back as a
		/// plain int with no reference to manage.
		/// </summary>
		static int n_GetId (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Zalvetix.Sdk.Landers.Lander> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.Id;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.zalvetix.sdk.landers']/class[@name='Lander']/method[@name='getId' and count(parameter)=0]"
		public virtual unsafe int Id {
			[Register ("getId", "()I", "GetGetIdHandler")]
			get {
				const string __id = "getId.()I";
				try {
					// getId returns a Java int, so the value is a signed 32-bit number that may be
					// negative.
					var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
					return __rm;
				} finally {
				}
			}
		}

		static Delegate? cb_getMarkup;

		static Delegate GetGetMarkupHandler ()
		{
			if (cb_getMarkup == null)
				cb_getMarkup = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetMarkup);
			return cb_getMarkup;
		}

		static IntPtr n_GetMarkup (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Zalvetix.Sdk.Landers.Lander> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// NewString returns a null reference when Markup is null. Otherwise it creates a new
			// local Java string that the calling JNI frame releases.
			return JNIEnv.NewString (__this.Markup);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.zalvetix.sdk.landers']/class[@name='Lander']/method[@name='getMarkup' and count(parameter)=0]"
		public virtual unsafe string Markup {
			[Register ("getMarkup", "()Ljava/lang/String;", "GetGetMarkupHandler")]
			get {
				const string __id = "getMarkup.()Ljava/lang/String;";
				try {
					var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
					// GetString copies the Java string into a .NET string and deletes the local
					// reference. A null Java string comes back as null even though the property
					// type is non-nullable.
					return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
				} finally {
				}
			}
		}

		static Delegate? cb_getUrl;

		static Delegate GetGetUrlHandler ()
		{
			if (cb_getUrl == null)
				cb_getUrl = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetUrl);
			return cb_getUrl;
		}

		static IntPtr n_GetUrl (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Zalvetix.Sdk.Landers.Lander> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.NewString (__this.Url);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.zalvetix.sdk.landers']/class[@name='Lander']/method[@name='getUrl' and count(parameter)=0]"
		public virtual unsafe string Url {
			[Register ("getUrl", "()Ljava/lang/String;", "GetGetUrlHandler")]
			get {
				const string __id = "getUrl.()Ljava/lang/String;";
				try {
					var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
					return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
				} finally {
				}
			}
		}

		// Java method `fromApiResponse`.
		// Original method name: fromApiResponse.(Lorg/json/JSONObject;)Lcom/zalvetix/sdk/landers/Lander;
		// Android method name: fromApiResponse.(Lorg/json/JSONObject;)Lcom/zalvetix/sdk/landers/Lander;
		[Register ("fromApiResponse", "(Lorg/json/JSONObject;)Lcom/zalvetix/sdk/landers/Lander;", "")]
		public static unsafe global::Com.Zalvetix.Sdk.Landers.Lander? FromApiResponse (global::Org.Json.JSONObject? resp)
		{
			const string __id = "fromApiResponse.(Lorg/json/JSONObject;)Lcom/zalvetix/sdk/landers/Lander;";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A null resp reaches Java as a null reference, and the Java method decides what
				// that yields.
				__args [0] = new JniArgumentValue (resp == null ? IntPtr.Zero : ((global::Java.Lang.Object) resp).Handle);
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
				// No ! is applied here, so a null result from Java is returned to the caller as
				// null.
				return global::Java.Lang.Object.GetObject<global::Com.Zalvetix.Sdk.Landers.Lander> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				global::System.GC.KeepAlive (resp);
			}
		}

	}
}
