/*
 * Wraps the Java class com/zalvetix/sdk/api14/ActivityCallbacks, which implements Android's
 * Application.ActivityLifecycleCallbacks, as a managed peer that works in both directions. A
 * managed call to an OnActivityX method goes through JNI to the Java method with the same name and
 * signature. When Java calls one of these methods on an object whose managed type overrides it,
 * the runtime looks up the handler named in that method's Register attribute. The handler returns
 * a cached delegate to a static n_ method, which resolves the managed peer and its arguments and
 * then calls the virtual method. The static _members object is shared by every instance and
 * method.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using Android.App;
using Android.OS;
using Android.Runtime;
using Java.Interop;

namespace Com.Zalvetix.Sdk.Api14;

/// <summary>
/// DoNotGenerateAcw tells the build not to emit a Java wrapper for this type, because the Java
/// class named here already exists in the SDK.
/// </summary>
[Register("com/zalvetix/sdk/api14/ActivityCallbacks", DoNotGenerateAcw = true)]
public class ActivityCallbacks : ActivityEventSource, Application.IActivityLifecycleCallbacks, IJavaObject, IDisposable, IJavaPeerable
{
	/// <summary>
	/// Holds the resolved Java class reference and caches the constructor and method IDs. The
	/// constructor and all seven forwarding methods look up their JNI targets through it, using
	/// signature strings that must match the Java declarations exactly.
	/// </summary>
	private static readonly JniPeerMembers _members = new XAPeerMembers("com/zalvetix/sdk/api14/ActivityCallbacks", typeof(ActivityCallbacks));

	/// <summary>
	/// Each cb_ field caches the delegate for one lifecycle callback. It stays null until the
	/// runtime first asks for that callback's handler, and is then kept for the life of the
	/// process.
	/// </summary>
	private static Delegate cb_onActivityCreated_Landroid_app_Activity_Landroid_os_Bundle_;
	private static Delegate cb_onActivityDestroyed_Landroid_app_Activity_;
	private static Delegate cb_onActivityPaused_Landroid_app_Activity_;
	private static Delegate cb_onActivityResumed_Landroid_app_Activity_;
	private static Delegate cb_onActivitySaveInstanceState_Landroid_app_Activity_Landroid_os_Bundle_;
	private static Delegate cb_onActivityStarted_Landroid_app_Activity_;
	private static Delegate cb_onActivityStopped_Landroid_app_Activity_;

	/// <summary>
	/// This is the JNI handle of the Java class, taken from the same _members lookup as
	/// ThresholdClass.
	/// </summary>
	internal static IntPtr class_ref => _members.JniPeerType.PeerReference.Handle;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	[EditorBrowsable(EditorBrowsableState.Never)]
	public override JniPeerMembers JniPeerMembers => _members;

	/// <summary>
	/// ThresholdClass and ThresholdType report this binding's Java class and managed type to the
	/// base type's invocation machinery.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	[EditorBrowsable(EditorBrowsableState.Never)]
	protected override IntPtr ThresholdClass => _members.JniPeerType.PeerReference.Handle;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	[EditorBrowsable(EditorBrowsableState.Never)]
	protected override Type ThresholdType => _members.ManagedPeerType;

	/// <summary>
	/// The runtime uses this constructor to wrap a Java instance that already exists. The transfer
	/// value decides whether the wrapper takes ownership of the incoming reference or only borrows
	/// it.
	/// </summary>
	protected ActivityCallbacks(IntPtr javaReference, JniHandleOwnership transfer)
		: base(javaReference, transfer)
	{
	}

	[Register(".ctor", "(Landroid/app/Application;)V", "")]
	public unsafe ActivityCallbacks(Application app)
		: base(IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
	{
		const string signature = "(Landroid/app/Application;)V";
		// A non-zero handle means the Java object was created before this constructor ran. This
		// happens when Java code constructs the object and the managed peer is built around it.
		// Creating a second Java instance would then replace the existing handle, so the
		// constructor returns early.
		if (Handle != IntPtr.Zero)
		{
			return;
		}
		try
		{
			JniArgumentValue* args = stackalloc JniArgumentValue[1];
			// A null app becomes a JNI null reference, so the Java constructor receives null
			// rather than causing a managed exception here.
			args[0] = new JniArgumentValue(app == null ? IntPtr.Zero : app.Handle);
			// The constructor passes GetType() so that a managed subclass gets an instance of its
			// own Java counterpart rather than the base Java class.
			JniObjectReference reference = _members.InstanceMethods.StartCreateInstance(signature, GetType(), args);
			// TransferLocalRef hands the local reference from StartCreateInstance to this wrapper,
			// which keeps it as a lasting reference. Without this step the handle would be invalid
			// once the JNI frame ends.
			SetHandle(reference.Handle, JniHandleOwnership.TransferLocalRef);
			// The Java constructor with the (Application) signature runs only in this step, after
			// the handle is set, so a Java callback made during construction can already find this
			// peer.
			_members.InstanceMethods.FinishCreateInstance(signature, this, args);
		}
		finally
		{
			// KeepAlive stops the GC from collecting app while its raw handle is in use in args.
			// Otherwise its reference could be released before the JNI call reads it.
			GC.KeepAlive(app);
		}
	}

	/// <summary>
	/// The runtime calls this by the name given in OnActivityCreated's Register attribute when it
	/// binds the Java native method. It builds the delegate on the first request and returns the
	/// cached one afterwards. There is no lock, so two concurrent first requests may each build a
	/// delegate; both wrap the same static method.
	/// </summary>
	private static Delegate GetOnActivityCreated_Landroid_app_Activity_Landroid_os_Bundle_Handler()
	{
		if (cb_onActivityCreated_Landroid_app_Activity_Landroid_os_Bundle_ == null)
		{
			// JNINativeWrapper wraps the marshal method so it can serve as a JNI native callback,
			// with the runtime's exception handling placed around the managed call.
			cb_onActivityCreated_Landroid_app_Activity_Landroid_os_Bundle_ = JNINativeWrapper.CreateDelegate(new _JniMarshal_PPLL_V(n_OnActivityCreated_Landroid_app_Activity_Landroid_os_Bundle_));
		}
		return cb_onActivityCreated_Landroid_app_Activity_Landroid_os_Bundle_;
	}

	/// <summary>
	/// This is the entry point Java reaches through JNI. It receives raw handles, turns them into
	/// managed objects, and dispatches virtually, so a subclass override of OnActivityCreated
	/// receives the call.
	/// </summary>
	private static void n_OnActivityCreated_Landroid_app_Activity_Landroid_os_Bundle_(IntPtr jnienv, IntPtr native__this, IntPtr native_activity, IntPtr native_bundle)
	{
		// DoNotTransfer is used because the incoming references belong to the JNI call frame and
		// the wrappers must not release them.
		ActivityCallbacks self = Java.Lang.Object.GetObject<ActivityCallbacks>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
		Activity activity = Java.Lang.Object.GetObject<Activity>(native_activity, JniHandleOwnership.DoNotTransfer);
		// When Java passes a null Bundle, bundle is null here and the null is passed on unchanged.
		Bundle bundle = Java.Lang.Object.GetObject<Bundle>(native_bundle, JniHandleOwnership.DoNotTransfer);
		self.OnActivityCreated(activity, bundle);
	}

	/// <summary>
	/// The three strings are the Java method name, its JNI signature, and the name of the static
	/// handler getter. The runtime uses all three to route Java calls of this method to the managed
	/// override.
	/// </summary>
	[Register("onActivityCreated", "(Landroid/app/Activity;Landroid/os/Bundle;)V", "GetOnActivityCreated_Landroid_app_Activity_Landroid_os_Bundle_Handler")]
	public virtual unsafe void OnActivityCreated(Activity activity, Bundle bundle)
	{
		try
		{
			JniArgumentValue* args = stackalloc JniArgumentValue[2];
			args[0] = new JniArgumentValue(activity == null ? IntPtr.Zero : activity.Handle);
			args[1] = new JniArgumentValue(bundle == null ? IntPtr.Zero : bundle.Handle);
			// The member key is the method name and JNI signature joined by a dot, and _members
			// resolves it to the Java method ID.
			_members.InstanceMethods.InvokeVirtualVoidMethod("onActivityCreated.(Landroid/app/Activity;Landroid/os/Bundle;)V", this, args);
		}
		finally
		{
			// Both arguments are kept alive until the JNI call has returned, because args holds
			// only their raw handles.
			GC.KeepAlive(activity);
			GC.KeepAlive(bundle);
		}
	}

	/// <summary>
	/// This handler follows the same lazy pattern as the onActivityCreated handler, but uses the
	/// single-argument delegate shape because onActivityDestroyed takes only an Activity.
	/// </summary>
	private static Delegate GetOnActivityDestroyed_Landroid_app_Activity_Handler()
	{
		if (cb_onActivityDestroyed_Landroid_app_Activity_ == null)
		{
			cb_onActivityDestroyed_Landroid_app_Activity_ = JNINativeWrapper.CreateDelegate(new _JniMarshal_PPL_V(n_OnActivityDestroyed_Landroid_app_Activity_));
		}
		return cb_onActivityDestroyed_Landroid_app_Activity_;
	}

	/// <summary>
	/// This resolves the peer and the activity the same way as the onActivityCreated entry point,
	/// then dispatches to OnActivityDestroyed.
	/// </summary>
	private static void n_OnActivityDestroyed_Landroid_app_Activity_(IntPtr jnienv, IntPtr native__this, IntPtr native_activity)
	{
		ActivityCallbacks self = Java.Lang.Object.GetObject<ActivityCallbacks>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
		Activity activity = Java.Lang.Object.GetObject<Activity>(native_activity, JniHandleOwnership.DoNotTransfer);
		self.OnActivityDestroyed(activity);
	}

	[Register("onActivityDestroyed", "(Landroid/app/Activity;)V", "GetOnActivityDestroyed_Landroid_app_Activity_Handler")]
	public virtual unsafe void OnActivityDestroyed(Activity activity)
	{
		try
		{
			JniArgumentValue* args = stackalloc JniArgumentValue[1];
			args[0] = new JniArgumentValue(activity == null ? IntPtr.Zero : activity.Handle);
			_members.InstanceMethods.InvokeVirtualVoidMethod("onActivityDestroyed.(Landroid/app/Activity;)V", this, args);
		}
		finally
		{
			GC.KeepAlive(activity);
		}
	}

	private static Delegate GetOnActivityPaused_Landroid_app_Activity_Handler()
	{
		if (cb_onActivityPaused_Landroid_app_Activity_ == null)
		{
			cb_onActivityPaused_Landroid_app_Activity_ = JNINativeWrapper.CreateDelegate(new _JniMarshal_PPL_V(n_OnActivityPaused_Landroid_app_Activity_));
		}
		return cb_onActivityPaused_Landroid_app_Activity_;
	}

	private static void n_OnActivityPaused_Landroid_app_Activity_(IntPtr jnienv, IntPtr native__this, IntPtr native_activity)
	{
		ActivityCallbacks self = Java.Lang.Object.GetObject<ActivityCallbacks>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
		Activity activity = Java.Lang.Object.GetObject<Activity>(native_activity, JniHandleOwnership.DoNotTransfer);
		self.OnActivityPaused(activity);
	}

	/// <summary>
	/// As with the other one-argument callbacks, a null activity reaches Java as a null reference.
	/// </summary>
	[Register("onActivityPaused", "(Landroid/app/Activity;)V", "GetOnActivityPaused_Landroid_app_Activity_Handler")]
	public virtual unsafe void OnActivityPaused(Activity activity)
	{
		try
		{
			JniArgumentValue* args = stackalloc JniArgumentValue[1];
			args[0] = new JniArgumentValue(activity == null ? IntPtr.Zero : activity.Handle);
			_members.InstanceMethods.InvokeVirtualVoidMethod("onActivityPaused.(Landroid/app/Activity;)V", this, args);
		}
		finally
		{
			GC.KeepAlive(activity);
		}
	}

	private static Delegate GetOnActivityResumed_Landroid_app_Activity_Handler()
	{
		if (cb_onActivityResumed_Landroid_app_Activity_ == null)
		{
			cb_onActivityResumed_Landroid_app_Activity_ = JNINativeWrapper.CreateDelegate(new _JniMarshal_PPL_V(n_OnActivityResumed_Landroid_app_Activity_));
		}
		return cb_onActivityResumed_Landroid_app_Activity_;
	}

	private static void n_OnActivityResumed_Landroid_app_Activity_(IntPtr jnienv, IntPtr native__this, IntPtr native_activity)
	{
		ActivityCallbacks self = Java.Lang.Object.GetObject<ActivityCallbacks>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
		Activity activity = Java.Lang.Object.GetObject<Activity>(native_activity, JniHandleOwnership.DoNotTransfer);
		self.OnActivityResumed(activity);
	}

	[Register("onActivityResumed", "(Landroid/app/Activity;)V", "GetOnActivityResumed_Landroid_app_Activity_Handler")]
	public virtual unsafe void OnActivityResumed(Activity activity)
	{
		try
		{
			JniArgumentValue* args = stackalloc JniArgumentValue[1];
			args[0] = new JniArgumentValue(activity == null ? IntPtr.Zero : activity.Handle);
			_members.InstanceMethods.InvokeVirtualVoidMethod("onActivityResumed.(Landroid/app/Activity;)V", this, args);
		}
		finally
		{
			GC.KeepAlive(activity);
		}
	}

	/// <summary>
	/// onActivitySaveInstanceState is the only callback other than onActivityCreated that takes a
	/// Bundle, so it uses the same four-pointer delegate type.
	/// </summary>
	private static Delegate GetOnActivitySaveInstanceState_Landroid_app_Activity_Landroid_os_Bundle_Handler()
	{
		if (cb_onActivitySaveInstanceState_Landroid_app_Activity_Landroid_os_Bundle_ == null)
		{
			cb_onActivitySaveInstanceState_Landroid_app_Activity_Landroid_os_Bundle_ = JNINativeWrapper.CreateDelegate(new _JniMarshal_PPLL_V(n_OnActivitySaveInstanceState_Landroid_app_Activity_Landroid_os_Bundle_));
		}
		return cb_onActivitySaveInstanceState_Landroid_app_Activity_Landroid_os_Bundle_;
	}

	/// <summary>
	/// Because the Bundle handle is wrapped without taking ownership, the managed Bundle that the
	/// override receives is the same Java object that Java code reads after this call returns.
	/// </summary>
	private static void n_OnActivitySaveInstanceState_Landroid_app_Activity_Landroid_os_Bundle_(IntPtr jnienv, IntPtr native__this, IntPtr native_activity, IntPtr native_bundle)
	{
		ActivityCallbacks self = Java.Lang.Object.GetObject<ActivityCallbacks>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
		Activity activity = Java.Lang.Object.GetObject<Activity>(native_activity, JniHandleOwnership.DoNotTransfer);
		Bundle bundle = Java.Lang.Object.GetObject<Bundle>(native_bundle, JniHandleOwnership.DoNotTransfer);
		self.OnActivitySaveInstanceState(activity, bundle);
	}

	/// <summary>
	/// The Register signature here must match the string at the call below. If the two differ, Java
	/// callbacks and managed calls would target different methods.
	/// </summary>
	[Register("onActivitySaveInstanceState", "(Landroid/app/Activity;Landroid/os/Bundle;)V", "GetOnActivitySaveInstanceState_Landroid_app_Activity_Landroid_os_Bundle_Handler")]
	public virtual unsafe void OnActivitySaveInstanceState(Activity activity, Bundle bundle)
	{
		try
		{
			JniArgumentValue* args = stackalloc JniArgumentValue[2];
			args[0] = new JniArgumentValue(activity == null ? IntPtr.Zero : activity.Handle);
			args[1] = new JniArgumentValue(bundle == null ? IntPtr.Zero : bundle.Handle);
			_members.InstanceMethods.InvokeVirtualVoidMethod("onActivitySaveInstanceState.(Landroid/app/Activity;Landroid/os/Bundle;)V", this, args);
		}
		finally
		{
			GC.KeepAlive(activity);
			GC.KeepAlive(bundle);
		}
	}

	private static Delegate GetOnActivityStarted_Landroid_app_Activity_Handler()
	{
		if (cb_onActivityStarted_Landroid_app_Activity_ == null)
		{
			cb_onActivityStarted_Landroid_app_Activity_ = JNINativeWrapper.CreateDelegate(new _JniMarshal_PPL_V(n_OnActivityStarted_Landroid_app_Activity_));
		}
		return cb_onActivityStarted_Landroid_app_Activity_;
	}

	private static void n_OnActivityStarted_Landroid_app_Activity_(IntPtr jnienv, IntPtr native__this, IntPtr native_activity)
	{
		ActivityCallbacks self = Java.Lang.Object.GetObject<ActivityCallbacks>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
		Activity activity = Java.Lang.Object.GetObject<Activity>(native_activity, JniHandleOwnership.DoNotTransfer);
		self.OnActivityStarted(activity);
	}

	[Register("onActivityStarted", "(Landroid/app/Activity;)V", "GetOnActivityStarted_Landroid_app_Activity_Handler")]
	public virtual unsafe void OnActivityStarted(Activity activity)
	{
		try
		{
			JniArgumentValue* args = stackalloc JniArgumentValue[1];
			args[0] = new JniArgumentValue(activity == null ? IntPtr.Zero : activity.Handle);
			_members.InstanceMethods.InvokeVirtualVoidMethod("onActivityStarted.(Landroid/app/Activity;)V", this, args);
		}
		finally
		{
			GC.KeepAlive(activity);
		}
	}

	private static Delegate GetOnActivityStopped_Landroid_app_Activity_Handler()
	{
		if (cb_onActivityStopped_Landroid_app_Activity_ == null)
		{
			cb_onActivityStopped_Landroid_app_Activity_ = JNINativeWrapper.CreateDelegate(new _JniMarshal_PPL_V(n_OnActivityStopped_Landroid_app_Activity_));
		}
		return cb_onActivityStopped_Landroid_app_Activity_;
	}

	/// <summary>
	/// This is the last of the seven entry points and follows the same sequence: resolve the peer
	/// and the activity, then dispatch virtually.
	/// </summary>
	private static void n_OnActivityStopped_Landroid_app_Activity_(IntPtr jnienv, IntPtr native__this, IntPtr native_activity)
	{
		ActivityCallbacks self = Java.Lang.Object.GetObject<ActivityCallbacks>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
		Activity activity = Java.Lang.Object.GetObject<Activity>(native_activity, JniHandleOwnership.DoNotTransfer);
		self.OnActivityStopped(activity);
	}

	[Register("onActivityStopped", "(Landroid/app/Activity;)V", "GetOnActivityStopped_Landroid_app_Activity_Handler")]
	public virtual unsafe void OnActivityStopped(Activity activity)
	{
		try
		{
			JniArgumentValue* args = stackalloc JniArgumentValue[1];
			args[0] = new JniArgumentValue(activity == null ? IntPtr.Zero : activity.Handle);
			_members.InstanceMethods.InvokeVirtualVoidMethod("onActivityStopped.(Landroid/app/Activity;)V", this, args);
		}
		finally
		{
			// The activity is kept alive until the JNI call to onActivityStopped returns, as in
			// the other forwarding methods.
			GC.KeepAlive(activity);
		}
	}
}
