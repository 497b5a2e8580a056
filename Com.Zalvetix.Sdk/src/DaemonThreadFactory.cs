/*
 * Wraps the Java class com/zalvetix/sdk/DaemonThreadFactory as a managed IThreadFactory so .NET
 * code can create it and call its newThread method. A managed call to NewThread passes the
 * Runnable's JNI handle to the Java method through the static _members table. When Java calls
 * newThread on an instance whose managed type overrides NewThread, it goes through the
 * n_NewThread_Ljava_lang_Runnable_ callback, whose delegate
 * GetNewThread_Ljava_lang_Runnable_Handler builds once. Construction either wraps an existing Java
 * reference or creates a new Java object in three ordered steps.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Zalvetix.Sdk {

	// Metadata.xml XPath class reference: path="/api/package[@name='com.zalvetix.sdk']/class[@name='DaemonThreadFactory']"
	[global::Android.Runtime.Register ("com/zalvetix/sdk/DaemonThreadFactory", DoNotGenerateAcw=true)]
	public class DaemonThreadFactory : global::Java.Lang.Object, global::Java.Util.Concurrent.IThreadFactory {
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2026:RequiresUnreferencedCode", Justification = "root & release preserved")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("AOT", "IL3050:RequiresDynamicCode", Justification = "root & release preserved")]
		internal static IntPtr class_ref {
			get {
				// Same handle as ThresholdClass: the JNI class reference resolved from the static
				// _members table.
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2026:RequiresUnreferencedCode", Justification = "root & release preserved")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("AOT", "IL3050:RequiresDynamicCode", Justification = "root & release preserved")]
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			// Lets the shared Java.Lang.Object machinery find fields, methods and constructors
			// through this type's own member table.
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
		protected DaemonThreadFactory (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.zalvetix.sdk']/class[@name='DaemonThreadFactory']/constructor[@name='DaemonThreadFactory' and count(parameter)=0]"
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2026:RequiresUnreferencedCode", Justification = "root & release preserved")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("AOT", "IL3050:RequiresDynamicCode", Justification = "root & release preserved")]
		[global::Android.Runtime.Register (".ctor", "()V", "")]
		public unsafe DaemonThreadFactory () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A non-zero handle means a Java peer is already bound to this wrapper, so creating a
			// second Java object is skipped.
			if (Handle != IntPtr.Zero)
				return;

			const string __id = "()V";
			// Passes the runtime type instead of a fixed type, so a managed subclass is created as
			// its own type; "()V" selects the no-argument Java constructor.
			var __r = _members.InstanceMethods.StartCreateInstance (__id, GetType (), null);
			// The handle must be set before FinishCreateInstance runs; TransferLocalRef makes the
			// wrapper take over the local reference StartCreateInstance returned.
			SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance (__id, this, null);
		}

		/// <summary>
		/// Cached marshalling delegate, shared by all instances and built on first request.
		/// </summary>
		static Delegate? cb_newThread_Ljava_lang_Runnable_;
#pragma warning disable 0169
		static Delegate GetNewThread_Ljava_lang_Runnable_Handler ()
		{
			// Lazy creation with no lock, so two threads on the first call may each build a
			// delegate; the last assignment is the one kept.
			if (cb_newThread_Ljava_lang_Runnable_ is null)
				cb_newThread_Ljava_lang_Runnable_ = global::Android.Runtime.JNINativeWrapper.CreateDelegate (new _JniMarshal_PPL_L (n_NewThread_Ljava_lang_Runnable_));
			return cb_newThread_Ljava_lang_Runnable_;
		}

		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2026:RequiresUnreferencedCode", Justification = "root & release preserved")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("AOT", "IL3050:RequiresDynamicCode", Justification = "root & release preserved")]
		static IntPtr n_NewThread_Ljava_lang_Runnable_ (IntPtr jnienv, IntPtr native__this, IntPtr native_r)
		{
			// DoNotTransfer because the references Java passes into a native callback stay owned
			// by the caller and must not be released here.
			var __this = global::Java.Lang.Object.GetObject<Com.Zalvetix.Sdk.DaemonThreadFactory> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			var r = global::Java.Lang.Object.GetObject<Java.Lang.IRunnable> (native_r, JniHandleOwnership.DoNotTransfer)!;
			// The managed Thread result becomes a new local JNI handle, which is what Java
			// receives as the return value; a null result gives a zero handle.
			IntPtr __ret = JNIEnv.ToLocalJniHandle (__this.NewThread (r));
			return __ret;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.zalvetix.sdk']/class[@name='DaemonThreadFactory']/method[@name='newThread' and count(parameter)=1 and parameter[1][@type='java.lang.Runnable']]"
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2026:RequiresUnreferencedCode", Justification = "root & release preserved")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("AOT", "IL3050:RequiresDynamicCode", Justification = "root & release preserved")]
		[global::Android.Runtime.Register ("newThread", "(Ljava/lang/Runnable;)Ljava/lang/Thread;", "GetNewThread_Ljava_lang_Runnable_Handler")]
		public virtual unsafe global::Java.Lang.Thread? NewThread (global::Java.Lang.IRunnable? r)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A null runnable is sent to Java as a zero handle; any other value is cast to
				// Java.Lang.Object to read its JNI handle.
				__args [0] = new JniArgumentValue ((r == null) ? IntPtr.Zero : ((global::Java.Lang.Object) r).Handle);
				// The name plus JNI signature string is the lookup key, and the virtual call
				// dispatches to whatever newThread the Java object's class provides.
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod ("newThread.(Ljava/lang/Runnable;)Ljava/lang/Thread;", this, __args);
				// TransferLocalRef hands the returned local reference to the wrapper, which
				// releases it; a zero handle yields null.
				return global::Java.Lang.Object.GetObject<Java.Lang.Thread> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// Keeps r reachable until the Java call returns, so its handle stays valid for the
				// whole call.
				GC.KeepAlive (r);
			}
		}

		/// <summary>
		/// Binds this type to the Java class name; every member above resolves its JNI class,
		/// fields and methods through this one table.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/zalvetix/sdk/DaemonThreadFactory", typeof (DaemonThreadFactory));
	}
}
