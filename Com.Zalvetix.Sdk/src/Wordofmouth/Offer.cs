using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Zalvetix.Sdk.Wordofmouth {

	// Metadata.xml XPath class reference: path="/api/package[@name='com.zalvetix.sdk.wordofmouth']/class[@name='Offer']"
	[global::Android.Runtime.Register ("com/zalvetix/sdk/wordofmouth/Offer", DoNotGenerateAcw=true)]
	public partial class Offer : global::Java.Lang.Object {

		static readonly JniPeerMembers _members = new XAPeerMembers ("com/zalvetix/sdk/wordofmouth/Offer", typeof (Offer));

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

		protected Offer (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
	}
}
