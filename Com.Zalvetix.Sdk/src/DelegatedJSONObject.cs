/*
 * Wraps the Java class com/zalvetix/sdk/DelegatedJSONObject, whose Java object holds an
 * org.json.JSONObject in its field "delegate" and exposes two getOrDefault lookups. The Delegate
 * property reads and writes that field directly over JNI. The int and string overloads of
 * GetOrDefault turn managed arguments into JNI values, call the Java method virtually through
 * _members and convert the result back. Each string argument becomes a Java local reference that
 * is deleted in a finally block, so none outlives the call even when Java throws. Java can reach
 * managed overrides of the two overloads through the n_ callbacks, whose delegates are built
 * lazily by the matching Get…Handler methods.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Zalvetix.Sdk {

	// Metadata.xml XPath class reference: path="/api/package[@name='com.zalvetix.sdk']/class[@name='DelegatedJSONObject']"
	[global::Android.Runtime.Register ("com/zalvetix/sdk/DelegatedJSONObject", DoNotGenerateAcw=true)]
	public class DelegatedJSONObject : global::Java.Lang.Object {
		// Metadata.xml XPath field reference: path="/api/package[@name='com.zalvetix.sdk']/class[@name='DelegatedJSONObject']/field[@name='delegate']"
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2026:RequiresUnreferencedCode", Justification = "root & release preserved")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("AOT", "IL3050:RequiresDynamicCode", Justification = "root & release preserved")]
		[global::Android.Runtime.Register ("delegate")]
		protected global::Org.Json.JSONObject? Delegate {
			get {
				// Reads the Java field by name and type signature; the result is a new local
				// reference.
				var __v = _members.InstanceFields.GetObjectValue ("delegate.Lorg/json/JSONObject;", this);
				// TransferLocalRef lets the wrapper release that local reference; a null field
				// gives null.
				return global::Java.Lang.Object.GetObject<Org.Json.JSONObject> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
			set {
				// A null value becomes a zero handle, so Java stores null in the field.
				IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
				try {
					_members.InstanceFields.SetValue ("delegate.Lorg/json/JSONObject;", this, new JniObjectReference (native_value));
				} finally {
					// The Java field holds its own reference once set, so this temporary local
					// reference is deleted whether or not SetValue succeeded.
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2026:RequiresUnreferencedCode", Justification = "root & release preserved")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("AOT", "IL3050:RequiresDynamicCode", Justification = "root & release preserved")]
		internal static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2026:RequiresUnreferencedCode", Justification = "root & release preserved")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("AOT", "IL3050:RequiresDynamicCode", Justification = "root & release preserved")]
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2026:RequiresUnreferencedCode", Justification = "root & release preserved")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("AOT", "IL3050:RequiresDynamicCode", Justification = "root & release preserved")]
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2026:RequiresUnreferencedCode", Justification = "root & release preserved")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("AOT", "IL3050:RequiresDynamicCode", Justification = "root & release preserved")]
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2026:RequiresUnreferencedCode", Justification = "root & release preserved")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("AOT", "IL3050:RequiresDynamicCode", Justification = "root & release preserved")]
		protected DelegatedJSONObject (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.zalvetix.sdk']/class[@name='DelegatedJSONObject']/constructor[@name='DelegatedJSONObject' and count(parameter)=1 and parameter[1][@type='org.json.JSONObject']]"
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2026:RequiresUnreferencedCode", Justification = "root & release preserved")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("AOT", "IL3050:RequiresDynamicCode", Justification = "root & release preserved")]
		[global::Android.Runtime.Register (".ctor", "(Lorg/json/JSONObject;)V", "")]
		protected unsafe DelegatedJSONObject (global::Org.Json.JSONObject? @delegate) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A non-zero handle means a Java peer is already bound, so no second Java object is
			// created.
			if (Handle != IntPtr.Zero)
				return;

			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A null delegate is passed as a zero handle; otherwise the JSONObject's existing
				// handle is passed without copying the object.
				__args [0] = new JniArgumentValue ((@delegate == null) ? IntPtr.Zero : ((global::Java.Lang.Object) @delegate).Handle);
				const string __id = "(Lorg/json/JSONObject;)V";
				// The same argument array goes to both StartCreateInstance and
				// FinishCreateInstance, so both steps match the single-JSONObject constructor
				// signature.
				var __r = _members.InstanceMethods.StartCreateInstance (__id, GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance (__id, this, __args);
			} finally {
				// Keeps the delegate object reachable until construction ends, so its handle stays
				// valid while Java uses it.
				GC.KeepAlive (@delegate);
			}
		}

		/// <summary>
		/// Cached delegate for the int overload's callback, shared by all instances.
		/// </summary>
		static global::System.Delegate? cb_getOrDefault_Ljava_lang_String_I;
#pragma warning disable 0169
		static global::System.Delegate GetGetOrDefault_Ljava_lang_String_IHandler ()
		{
			// Built on first request without a lock; if two threads race, the last assignment
			// wins.
			if (cb_getOrDefault_Ljava_lang_String_I is null)
				cb_getOrDefault_Ljava_lang_String_I = global::Android.Runtime.JNINativeWrapper.CreateDelegate (new _JniMarshal_PPLI_I (n_GetOrDefault_Ljava_lang_String_I));
			return cb_getOrDefault_Ljava_lang_String_I;
		}

		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2026:RequiresUnreferencedCode", Justification = "root & release preserved")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("AOT", "IL3050:RequiresDynamicCode", Justification = "root & release preserved")]
		static int n_GetOrDefault_Ljava_lang_String_I (IntPtr jnienv, IntPtr native__this, IntPtr native_key, int d)
		{
			var __this = global::Java.Lang.Object.GetObject<Com.Zalvetix.Sdk.DelegatedJSONObject> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// The key's Java string is copied into a managed string; DoNotTransfer leaves the
			// caller's reference alone.
			var key = JNIEnv.GetString (native_key, JniHandleOwnership.DoNotTransfer);
			// The int default needs no conversion and goes straight through the managed overload,
			// which may be overridden.
			int __ret = __this.GetOrDefault (key!, d);
			return __ret;
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached delegate for the string overload's callback, kept apart from the int overload's
		/// cache.
		/// </summary>
		static global::System.Delegate? cb_getOrDefault_Ljava_lang_String_Ljava_lang_String_;
#pragma warning disable 0169
		static global::System.Delegate GetGetOrDefault_Ljava_lang_String_Ljava_lang_String_Handler ()
		{
			if (cb_getOrDefault_Ljava_lang_String_Ljava_lang_String_ is null)
				cb_getOrDefault_Ljava_lang_String_Ljava_lang_String_ = global::Android.Runtime.JNINativeWrapper.CreateDelegate (new _JniMarshal_PPLL_L (n_GetOrDefault_Ljava_lang_String_Ljava_lang_String_));
			return cb_getOrDefault_Ljava_lang_String_Ljava_lang_String_;
		}

		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2026:RequiresUnreferencedCode", Justification = "root & release preserved")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("AOT", "IL3050:RequiresDynamicCode", Justification = "root & release preserved")]
		static IntPtr n_GetOrDefault_Ljava_lang_String_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_key, IntPtr native_d)
		{
			var __this = global::Java.Lang.Object.GetObject<Com.Zalvetix.Sdk.DelegatedJSONObject> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			var key = JNIEnv.GetString (native_key, JniHandleOwnership.DoNotTransfer);
			var d = JNIEnv.GetString (native_d, JniHandleOwnership.DoNotTransfer);
			// The managed result is copied into a new Java string whose local reference is
			// returned to Java; a null result becomes a zero handle.
			IntPtr __ret = JNIEnv.NewString (__this.GetOrDefault (key!, d!));
			return __ret;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.zalvetix.sdk']/class[@name='DelegatedJSONObject']/method[@name='getOrDefault' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='int']]"
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2026:RequiresUnreferencedCode", Justification = "root & release preserved")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("AOT", "IL3050:RequiresDynamicCode", Justification = "root & release preserved")]
		[global::Android.Runtime.Register ("getOrDefault", "(Ljava/lang/String;I)I", "GetGetOrDefault_Ljava_lang_String_IHandler")]
		protected virtual unsafe int GetOrDefault (string? key, int d)
		{
			// Creates a Java string from key; a null key gives a zero handle, which Java sees as
			// null.
			IntPtr native_key = JNIEnv.NewString (key);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_key);
				__args [1] = new JniArgumentValue (d);
				// The int comes back as a primitive with no reference to release; for example
				// GetOrDefault("count", 5) sends a jstring for "count" and the value 5 and returns
				// whatever int the Java method produces.
				var __rm = _members.InstanceMethods.InvokeVirtualInt32Method ("getOrDefault.(Ljava/lang/String;I)I", this, __args);
				return __rm;
			} finally {
				// Deleted even when the Java call throws, so repeated calls don't pile up local
				// references.
				JNIEnv.DeleteLocalRef (native_key);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.zalvetix.sdk']/class[@name='DelegatedJSONObject']/method[@name='getOrDefault' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String']]"
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2026:RequiresUnreferencedCode", Justification = "root & release preserved")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("AOT", "IL3050:RequiresDynamicCode", Justification = "root & release preserved")]
		[global::Android.Runtime.Register ("getOrDefault", "(Ljava/lang/String;Ljava/lang/String;)Ljava/lang/String;", "GetGetOrDefault_Ljava_lang_String_Ljava_lang_String_Handler")]
		protected virtual unsafe string? GetOrDefault (string? key, string? d)
		{
			IntPtr native_key = JNIEnv.NewString (key);
			// Both strings get their own local references, and the finally block below deletes
			// each.
			IntPtr native_d = JNIEnv.NewString (d);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_key);
				__args [1] = new JniArgumentValue (native_d);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod ("getOrDefault.(Ljava/lang/String;Ljava/lang/String;)Ljava/lang/String;", this, __args);
				// GetString copies the returned Java string into a managed string and, under
				// TransferLocalRef, releases that local reference; a zero handle gives null.
				return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (native_key);
				JNIEnv.DeleteLocalRef (native_d);
			}
		}

		/// <summary>
		/// Binds this type to its Java class name; the Delegate field access, both constructors and
		/// both GetOrDefault calls all look up their JNI IDs through this table.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/zalvetix/sdk/DelegatedJSONObject", typeof (DelegatedJSONObject));
	}
}
