using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Zalvetix.Sdk {

	// Metadata.xml XPath class reference: path="/api/package[@name='com.zalvetix.sdk']/class[@name='Retry']"
	[global::Android.Runtime.Register ("com/zalvetix/sdk/Retry", DoNotGenerateAcw=true)]
	public partial class Retry : global::Java.Lang.Object {

		/// <summary>
		/// The JNI name must match the Java class exactly, with slashes for dots. If it differs,
		/// the class cannot be found.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/zalvetix/sdk/Retry", typeof (Retry));

		internal static IntPtr class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			// Calls made through this wrapper resolve against the Retry class itself.
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// The runtime calls this to wrap an existing Java instance. transfer decides whether the
		/// wrapper takes over the handle's reference or leaves it with the caller.
		/// </summary>
		protected Retry (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Metadata.xml XPath interface reference: path="/api/package[@name='com.zalvetix.sdk']/interface[@name='Retry.Strategy']"
		[Register ("com/zalvetix/sdk/Retry$Strategy", "", "Com.Zalvetix.Sdk.Retry/IStrategyInvoker")]
		public partial interface IStrategy : IJavaObject, IDisposable, IJavaPeerable {
		}

		[global::Android.Runtime.Register ("com/zalvetix/sdk/Retry$Strategy", DoNotGenerateAcw=true)]
		internal partial class IStrategyInvoker : global::Java.Lang.Object, IStrategy {

			/// <summary>
			/// A nested Java type is named with $. This class reference is used only by Validate to
			/// check instances.
			/// </summary>
			static readonly JniPeerMembers _members = new XAPeerMembers ("com/zalvetix/sdk/Retry$Strategy", typeof (IStrategyInvoker));

			static IntPtr java_class_ref {
				get { return _members.JniPeerType.PeerReference.Handle; }
			}

			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
			public override global::Java.Interop.JniPeerMembers JniPeerMembers {
				get { return _members; }
			}

			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
			protected override IntPtr ThresholdClass {
				// This returns the per-instance class_ref, the wrapped object's concrete class,
				// not the interface class.
				get { return class_ref; }
			}

			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
			protected override global::System.Type ThresholdType {
				get { return _members.ManagedPeerType; }
			}

			/// <summary>
			/// This is a global reference owned by this invoker. It is zero until the constructor
			/// sets it and again after Dispose.
			/// </summary>
			IntPtr class_ref;

			/// <summary>
			/// This runs inside the base constructor call, so an object of another type is refused
			/// before the base wrapper takes the handle.
			/// </summary>
			static IntPtr Validate (IntPtr handle)
			{
				if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
					throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
								JNIEnv.GetClassNameFromInstance (handle), "com.zalvetix.sdk.Retry.Strategy"));
				return handle;
			}

			protected override void Dispose (bool disposing)
			{
				// The zero check skips deletion when the constructor never stored a reference.
				if (this.class_ref != IntPtr.Zero)
					JNIEnv.DeleteGlobalRef (this.class_ref);
				// Zeroing after deletion keeps a second Dispose from deleting the same global
				// reference twice.
				this.class_ref = IntPtr.Zero;
				// The base class releases the object handle itself, after this class's own
				// reference is gone.
				base.Dispose (disposing);
			}

			public IStrategyInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
			{
				// GetObjectClass returns a local reference, which is valid only in the current
				// native frame. It is promoted to a global reference for later calls, and the
				// local one is freed at once.
				IntPtr local_ref = JNIEnv.GetObjectClass (((global::Java.Lang.Object) this).Handle);
				this.class_ref = JNIEnv.NewGlobalRef (local_ref);
				JNIEnv.DeleteLocalRef (local_ref);
			}
		}

		// Metadata.xml XPath class reference: path="/api/package[@name='com.zalvetix.sdk']/class[@name='Retry.Retryable']"
		[global::Android.Runtime.Register ("com/zalvetix/sdk/Retry$Retryable", DoNotGenerateAcw=true)]
		public partial class Retryable : global::Java.Lang.Object {

			/// <summary>
			/// Retry$Retryable is the Java name of the nested class.
			/// </summary>
			static readonly JniPeerMembers _members = new XAPeerMembers ("com/zalvetix/sdk/Retry$Retryable", typeof (Retry.Retryable));

			internal static IntPtr class_ref {
				get { return _members.JniPeerType.PeerReference.Handle; }
			}

			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
			public override global::Java.Interop.JniPeerMembers JniPeerMembers {
				get { return _members; }
			}

			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
			protected override IntPtr ThresholdClass {
				get { return _members.JniPeerType.PeerReference.Handle; }
			}

			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
			protected override global::System.Type ThresholdType {
				get { return _members.ManagedPeerType; }
			}

			/// <summary>
			/// This wraps an existing Java instance. transfer states who owns the incoming
			/// reference.
			/// </summary>
			protected Retryable (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
		}
	}
}
