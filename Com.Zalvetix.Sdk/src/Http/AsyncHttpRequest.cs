using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Zalvetix.Sdk.Http {

	// Metadata.xml XPath class reference: path="/api/package[@name='com.zalvetix.sdk.http']/class[@name='AsyncHttpRequest']"
	[global::Android.Runtime.Register ("com/zalvetix/sdk/http/AsyncHttpRequest", DoNotGenerateAcw=true)]
	public partial class AsyncHttpRequest : global::Java.Lang.Object {

		/// <summary>
		/// Peer table for the outer class only. The nested Handler below keeps a separate one.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/zalvetix/sdk/http/AsyncHttpRequest", typeof (AsyncHttpRequest));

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
		/// Wraps an existing Java instance. Transfer decides whether the wrapper takes over the
		/// reference.
		/// </summary>
		protected AsyncHttpRequest (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Metadata.xml XPath class reference: path="/api/package[@name='com.zalvetix.sdk.http']/class[@name='AsyncHttpRequest.Handler']"
		[global::Android.Runtime.Register ("com/zalvetix/sdk/http/AsyncHttpRequest$Handler", DoNotGenerateAcw=true)]
		public partial class Handler : global::Java.Lang.Object {

			/// <summary>
			/// The nested class has its own peer table, hiding the outer one. Its JNI name uses
			/// '$', the separator Java uses for nested classes, and must keep it for the lookup to
			/// find the class.
			/// </summary>
			static readonly JniPeerMembers _members = new XAPeerMembers ("com/zalvetix/sdk/http/AsyncHttpRequest$Handler", typeof (AsyncHttpRequest.Handler));

			internal static IntPtr class_ref {
				// Resolves to the nested class, not the outer one, because it reads the nested
				// _members.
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
			/// Runtime entry for wrapping an existing Java Handler instance under the given
			/// ownership.
			/// </summary>
			protected Handler (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
		}
	}
}
