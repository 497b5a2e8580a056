using System;
using System.Runtime.CompilerServices;

using Android.Runtime;
using Java.Interop;

namespace Com.Zalvetix.Sdk.Landers {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.zalvetix.sdk.landers']/class[@name='InAppLanderImpl']"
	[global::Android.Runtime.Register ("com/zalvetix/sdk/landers/InAppLanderImpl", DoNotGenerateAcw=true)]
	public partial class InAppLanderImpl : global::Java.Lang.Object {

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

		/// <summary>
		/// ThresholdClass and ThresholdType name the class that declares these bindings. The
		/// runtime compares against them to choose between virtual and non-virtual calls.
		/// </summary>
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

		/// <summary>
		/// The JNI class name must match the Register attribute above. Methods are looked up by the
		/// "name.signature" strings used below.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/zalvetix/sdk/landers/InAppLanderImpl", typeof (InAppLanderImpl));

		/// <summary>
		/// The runtime uses this constructor to wrap an existing Java instance. The transfer value
		/// says whether the wrapper takes over the given reference.
		/// </summary>
		protected InAppLanderImpl (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Java method `getInstance`.
		// Original method name: getInstance.(Lcom/zalvetix/sdk/Platform;)Lcom/zalvetix/sdk/landers/InAppLanderImpl;
		// Android method name: getInstance.(Lcom/zalvetix/sdk/Platform;)Lcom/zalvetix/sdk/landers/InAppLanderImpl;
		[Register ("getInstance", "(Lcom/zalvetix/sdk/Platform;)Lcom/zalvetix/sdk/landers/InAppLanderImpl;", "")]
		public static unsafe global::Com.Zalvetix.Sdk.Landers.InAppLanderImpl GetInstance (global::Com.Zalvetix.Sdk.IPlatform? platform)
		{
			const string __id = "getInstance.(Lcom/zalvetix/sdk/Platform;)Lcom/zalvetix/sdk/landers/InAppLanderImpl;";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// The cast goes through object because IPlatform is an interface. An
				// implementation that does not derive from Java.Lang.Object throws
				// InvalidCastException here. A null platform reaches Java as a null reference.
				__args [0] = new JniArgumentValue (platform == null ? IntPtr.Zero : ((global::Java.Lang.Object) (object) platform).Handle);
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
				// TransferLocalRef gives the wrapper ownership of the returned local reference,
				// and the wrapper deletes it. If a wrapper already exists for that Java object, it
				// may be returned instead.
				return global::Java.Lang.Object.GetObject<global::Com.Zalvetix.Sdk.Landers.InAppLanderImpl> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
			} finally {
				// Keeps the managed argument reachable until the JNI call returns, so its Java
				// reference cannot be released while Java still uses it.
				global::System.GC.KeepAlive (platform);
			}
		}

#pragma warning disable 0169

		static Delegate? cb_shouldShowLander_Lcom_zalvetix_sdk_landers_Lander_;
#pragma warning restore 0169

		static Delegate GetShouldShowLander_Lcom_zalvetix_sdk_landers_Lander_Handler ()
		{
			// The delegate is built once and held in a static field. This keeps it alive for as
			// long as Java holds the native pointer registered for it.
			if (cb_shouldShowLander_Lcom_zalvetix_sdk_landers_Lander_ == null)
				cb_shouldShowLander_Lcom_zalvetix_sdk_landers_Lander_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_Z) n_ShouldShowLander_Lcom_zalvetix_sdk_landers_Lander_);
			return cb_shouldShowLander_Lcom_zalvetix_sdk_landers_Lander_;
		}

		/// <summary>
		/// Java enters here when a managed subclass overrides shouldShowLander. DoNotTransfer is
		/// used because the incoming handles are local references owned by the calling JNI frame.
		/// </summary>
		static bool n_ShouldShowLander_Lcom_zalvetix_sdk_landers_Lander_ (IntPtr jnienv, IntPtr native__this, IntPtr native_lander)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Zalvetix.Sdk.Landers.InAppLanderImpl> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			var lander = global::Java.Lang.Object.GetObject<global::Com.Zalvetix.Sdk.Landers.Lander> (native_lander, JniHandleOwnership.DoNotTransfer)!;
			bool __ret = __this.ShouldShowLander (lander);
			return __ret;
		}

		// Java method `shouldShowLander`.
		// Original method name: shouldShowLander.(Lcom/zalvetix/sdk/landers/Lander;)Z
		// Android method name: shouldShowLander.(Lcom/zalvetix/sdk/landers/Lander;)Z
		[Register ("shouldShowLander", "(Lcom/zalvetix/sdk/landers/Lander;)Z", "GetShouldShowLander_Lcom_zalvetix_sdk_landers_Lander_Handler")]
		public virtual unsafe bool ShouldShowLander (global::Com.Zalvetix.Sdk.Landers.Lander? lander)
		{
			const string __id = "shouldShowLander.(Lcom/zalvetix/sdk/landers/Lander;)Z";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (lander == null ? IntPtr.Zero : ((global::Java.Lang.Object) lander).Handle);
				// If this object's type is exactly InAppLanderImpl, the call dispatches virtually
				// in Java. For a managed subclass it calls the Java implementation non-virtually,
				// so an override that calls base does not loop back into itself.
				var __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, __args);
				return __rm;
			} finally {
				global::System.GC.KeepAlive (lander);
			}
		}

#pragma warning disable 0169

		static Delegate? cb_showLander_Landroid_app_Activity_Landroid_view_View_Lcom_zalvetix_sdk_landers_Lander_Lcom_zalvetix_sdk_landers_ILanderDelegate_;
#pragma warning restore 0169

		static Delegate GetShowLander_Landroid_app_Activity_Landroid_view_View_Lcom_zalvetix_sdk_landers_Lander_Lcom_zalvetix_sdk_landers_ILanderDelegate_Handler ()
		{
			if (cb_showLander_Landroid_app_Activity_Landroid_view_View_Lcom_zalvetix_sdk_landers_Lander_Lcom_zalvetix_sdk_landers_ILanderDelegate_ == null)
				cb_showLander_Landroid_app_Activity_Landroid_view_View_Lcom_zalvetix_sdk_landers_Lander_Lcom_zalvetix_sdk_landers_ILanderDelegate_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLLLL_V) n_ShowLander_Landroid_app_Activity_Landroid_view_View_Lcom_zalvetix_sdk_landers_Lander_Lcom_zalvetix_sdk_landers_ILanderDelegate_);
			return cb_showLander_Landroid_app_Activity_Landroid_view_View_Lcom_zalvetix_sdk_landers_Lander_Lcom_zalvetix_sdk_landers_ILanderDelegate_;
		}

		/// <summary>
		/// Java enters here for a managed override of showLander. None of the four handles is owned
		/// by the wrappers made from them.
		/// </summary>
		static void n_ShowLander_Landroid_app_Activity_Landroid_view_View_Lcom_zalvetix_sdk_landers_Lander_Lcom_zalvetix_sdk_landers_ILanderDelegate_ (IntPtr jnienv, IntPtr native__this, IntPtr native_mainActivity, IntPtr native_parent, IntPtr native_lander, IntPtr native__delegate)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Zalvetix.Sdk.Landers.InAppLanderImpl> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			var mainActivity = global::Java.Lang.Object.GetObject<global::Android.App.Activity> (native_mainActivity, JniHandleOwnership.DoNotTransfer)!;
			var parent = global::Java.Lang.Object.GetObject<global::Android.Views.View> (native_parent, JniHandleOwnership.DoNotTransfer)!;
			var lander = global::Java.Lang.Object.GetObject<global::Com.Zalvetix.Sdk.Landers.Lander> (native_lander, JniHandleOwnership.DoNotTransfer)!;
			var @delegate = global::Java.Lang.Object.GetObject<global::Com.Zalvetix.Sdk.Landers.ILanderDelegate> (native__delegate, JniHandleOwnership.DoNotTransfer)!;
			__this.ShowLander (mainActivity, parent, lander, @delegate);
		}

		// Java method `showLander`.
		// Original method name: showLander.(Landroid/app/Activity;Landroid/view/View;Lcom/zalvetix/sdk/landers/Lander;Lcom/zalvetix/sdk/landers/ILanderDelegate;)V
		// Android method name: showLander.(Landroid/app/Activity;Landroid/view/View;Lcom/zalvetix/sdk/landers/Lander;Lcom/zalvetix/sdk/landers/ILanderDelegate;)V
		[Register ("showLander", "(Landroid/app/Activity;Landroid/view/View;Lcom/zalvetix/sdk/landers/Lander;Lcom/zalvetix/sdk/landers/ILanderDelegate;)V", "GetShowLander_Landroid_app_Activity_Landroid_view_View_Lcom_zalvetix_sdk_landers_Lander_Lcom_zalvetix_sdk_landers_ILanderDelegate_Handler")]
		public virtual unsafe void ShowLander (global::Android.App.Activity? mainActivity, global::Android.Views.View? parent, global::Com.Zalvetix.Sdk.Landers.Lander? lander, global::Com.Zalvetix.Sdk.Landers.ILanderDelegate? @delegate)
		{
			const string __id = "showLander.(Landroid/app/Activity;Landroid/view/View;Lcom/zalvetix/sdk/landers/Lander;Lcom/zalvetix/sdk/landers/ILanderDelegate;)V";
			try {
				// The number and order of slots must match the four parameters in the JNI
				// signature, or Java reads the wrong arguments.
				JniArgumentValue* __args = stackalloc JniArgumentValue [4];
				__args [0] = new JniArgumentValue (mainActivity == null ? IntPtr.Zero : ((global::Java.Lang.Object) mainActivity).Handle);
				__args [1] = new JniArgumentValue (parent == null ? IntPtr.Zero : ((global::Java.Lang.Object) parent).Handle);
				__args [2] = new JniArgumentValue (lander == null ? IntPtr.Zero : ((global::Java.Lang.Object) lander).Handle);
				__args [3] = new JniArgumentValue (@delegate == null ? IntPtr.Zero : ((global::Java.Lang.Object) @delegate).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				global::System.GC.KeepAlive (mainActivity);
				global::System.GC.KeepAlive (parent);
				global::System.GC.KeepAlive (lander);
				global::System.GC.KeepAlive (@delegate);
			}
		}

	}
}
