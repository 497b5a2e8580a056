/*
 * Binds a Java helper class with three static methods: closing a Closeable, choosing between a
 * value and a default, and reading an InputStream into a byte array. The static calls go through
 * _members.StaticMethods by "name.signature" key and need no instance, while the public
 * constructor creates a Java instance when one is wanted. Each static method converts its managed
 * arguments to JNI values, makes one call, and in a finally block deletes any local references it
 * created and keeps the arguments alive until the call ends.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Zalvetix.Sdk
{
	// Metadata.xml XPath class reference: path="/api/package[@name='com.zalvetix.sdk']/class[@name='Utils']"
	[global::Android.Runtime.Register ("com/zalvetix/sdk/Utils", DoNotGenerateAcw=true)]
	public partial class Utils : global::Java.Lang.Object {
		/// <summary>
		/// Static helpers from com/zalvetix/sdk/Utils. The static methods need no instance.
		/// </summary>
		internal new static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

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
		/// Wraps an existing Java object; transfer says who owns the reference.
		/// </summary>
		protected Utils (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// Static table for this class; both the constructor and the static calls find their Java
		/// members here.
		/// </summary>
		static readonly JniPeerMembers _members =  new XAPeerMembers ("com/zalvetix/sdk/Utils", typeof (Utils));

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.zalvetix.sdk']/class[@name='Utils']/constructor[@name='Utils' and count(parameter)=0]"
		[Register (".ctor", "()V", "")]
		public unsafe Utils () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// An already bound object skips creating a second Java instance.
			if (Handle != IntPtr.Zero)
				return;

			// The no-argument constructor passes null for __args, as there is nothing to marshal.
			var __r = _members.InstanceMethods.StartCreateInstance ("()V", this.GetType (), null);
			SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.zalvetix.sdk']/class[@name='Utils']/method[@name='closeQuietly' and count(parameter)=1 and parameter[1][@type='java.io.Closeable']]"
		[Register ("closeQuietly", "(Ljava/io/Closeable;)V", "")]
		public static unsafe void CloseQuietly (global::Java.IO.ICloseable obj)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// An ICloseable is cast to Java.Lang.Object to reach its handle, and a null obj
				// goes to Java as IntPtr.Zero. No local reference is created, so the finally only
				// keeps obj alive.
				__args [0] = new JniArgumentValue ((obj == null) ? IntPtr.Zero : ((global::Java.Lang.Object) obj).Handle);
				_members.StaticMethods.InvokeVoidMethod ("closeQuietly.(Ljava/io/Closeable;)V", __args);
			} finally {
				global::System.GC.KeepAlive (obj);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.zalvetix.sdk']/class[@name='Utils']/method[@name='getOrDefault' and count(parameter)=2 and parameter[1][@type='T'] and parameter[2][@type='T']]"
		[Register ("getOrDefault", "(Ljava/lang/Object;Ljava/lang/Object;)Ljava/lang/Object;", "")]
		[global::Java.Interop.JavaTypeParameters (new string [] {"T"})]
		public static unsafe global::Java.Lang.Object? GetOrDefault (global::Java.Lang.Object? value, global::Java.Lang.Object? defaultValue)
		{
			// Both arguments get new local references so they can be passed; the finally deletes
			// them whatever the call does.
			IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
			IntPtr native_defaultValue = JNIEnv.ToLocalJniHandle (defaultValue);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_value);
				__args [1] = new JniArgumentValue (native_defaultValue);
				var __rm = _members.StaticMethods.InvokeObjectMethod ("getOrDefault.(Ljava/lang/Object;Ljava/lang/Object;)Ljava/lang/Object;", __args);
				// The type parameter T is erased to Object in the signature, so the result comes
				// back as Java.Lang.Object and the caller must cast it, for instance with
				// JavaCast.
				return global::Java.Lang.Object.GetObject<global::Java.Lang.Object> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (native_value);
				JNIEnv.DeleteLocalRef (native_defaultValue);
				global::System.GC.KeepAlive (value);
				global::System.GC.KeepAlive (defaultValue);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.zalvetix.sdk']/class[@name='Utils']/method[@name='readFully' and count(parameter)=1 and parameter[1][@type='java.io.InputStream']]"
		[Register ("readFully", "(Ljava/io/InputStream;)[B", "")]
		public static unsafe byte[] ReadFully (global::System.IO.Stream? @is)
		{
			// InputStreamAdapter presents the managed Stream to Java as an InputStream local
			// reference, deleted in the finally.
			IntPtr native_is = global::Android.Runtime.InputStreamAdapter.ToLocalJniHandle (@is);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_is);
				var __rm = _members.StaticMethods.InvokeObjectMethod ("readFully.(Ljava/io/InputStream;)[B", __args);
				// GetArray copies the Java byte array into a new managed byte[] and releases the
				// local reference.
				return (byte[]) JNIEnv.GetArray (__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof (byte));
			} finally {
				JNIEnv.DeleteLocalRef (native_is);
				global::System.GC.KeepAlive (@is);
			}
		}

	}
}
