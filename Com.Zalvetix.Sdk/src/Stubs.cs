/*
 * Binds three Java classes for managed code through JNI: a static logging facade with a pluggable
 * logger callback, a tracker that reports an event's progress and whether it was already sent, and
 * a popup web view created from an activity. Each class keeps one static JniPeerMembers table that
 * resolves and caches its Java class and method IDs from "name.signature" keys. Every managed call
 * turns its arguments into JNI handles, calls the Java method, and then releases temporary
 * references while keeping managed arguments alive until the call returns. Virtual methods also
 * register a static handler so that Java calls reach managed overrides, and the nested invoker
 * wraps Java objects that implement the logger interface.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Zalvetix.Sdk
{
    /// <summary>
    /// Peer for the Java logging class. DoNotGenerateAcw means no Java wrapper class is emitted for
    /// this type, so the Java class it names must already exist in the app.
    /// </summary>
    [global::Android.Runtime.Register ("com/zalvetix/sdk/Logging", DoNotGenerateAcw=true)]
    public class Logging : global::Java.Lang.Object {

        /// <summary>
        /// JNI handle of the Java class, read from the shared member table. The new modifier hides
        /// the inherited member of the same name, so code in this type gets this class and not the
        /// base one.
        /// </summary>
        internal static new IntPtr class_ref {
            get {
                return _members.JniPeerType.PeerReference.Handle;
            }
        }

        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0051:Remove unused private member", Justification = "Required to satisfy Xamarin.Android registration")]
        [global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
        [global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public override global::Java.Interop.JniPeerMembers JniPeerMembers {
            // Gives the base Java.Lang.Object this type's member table, so inherited operations
            // resolve against the Java logging class.
            get { return _members; }
        }

        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0051:Remove unused private member", Justification = "Required to satisfy Xamarin.Android registration")]
        [global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
        [global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
        protected override IntPtr ThresholdClass {
            // Together with ThresholdType below, reports the Java class and managed type that the
            // base object treats as the boundary between this binding and any managed subclass.
            get { return _members.JniPeerType.PeerReference.Handle; }
        }

        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0051:Remove unused private member", Justification = "Required to satisfy Xamarin.Android registration")]
        [global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
        [global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
        protected override global::System.Type ThresholdType {
            get { return _members.ManagedPeerType; }
        }

        /// <summary>
        /// Used by the runtime to wrap a Java instance that already exists. transfer says whether
        /// this peer takes over the incoming reference, and no Java object is created here.
        /// </summary>
        protected Logging (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
        {
        }

        // Metadata.xml XPath constructor reference: path="/api/package[@name='com.zalvetix.sdk']/class[@name='Logging']/constructor[@name='Logging' and count(parameter)=0]"
        [global::Android.Runtime.Register (".ctor", "()V", "")]
        public unsafe Logging () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            // A non-zero handle means a Java object is already attached to this peer, so creating
            // a second one must be skipped.
            if (Handle != IntPtr.Zero)
                return;

            // Creation is split into two calls. StartCreateInstance returns a local reference to
            // the new Java object for the no-argument signature. SetHandle with TransferLocalRef
            // makes this peer own that reference. FinishCreateInstance then completes construction
            // using the same signature. Keep the three calls in this order and with matching
            // signatures.
            var __llrefValue = _members.InstanceMethods.StartCreateInstance ("()V", this.GetType (), null);
            SetHandle (__llrefValue.Handle, JniHandleOwnership.TransferLocalRef);
            _members.InstanceMethods.FinishCreateInstance ("()V", this, null);
        }


        // Metadata.xml XPath method reference: path="/api/package[@name='com.zalvetix.sdk']/class[@name='Logging']/method[@name='isConfigured' and count(parameter)=0]"
        public static unsafe bool IsConfigured {
            // Calls the Java static isConfigured() on every read. Nothing is cached on the managed
            // side, so each read reflects the Java state at that moment.
            [global::Android.Runtime.Register ("isConfigured", "()Z", "")]
            get {
                // The key joins the Java name with its JNI signature "()Z". The member table looks
                // up the method ID on first use and caches it. Null means the call takes no
                // arguments.
                var __rm = _members.StaticMethods.InvokeBooleanMethod ("isConfigured.()Z", null);
                return __rm;
            }
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='com.zalvetix.sdk']/class[@name='Logging']/method[@name='log' and count(parameter)=3 and parameter[1][@type='int'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='java.lang.Object...']]"
        [global::Android.Runtime.Register ("log", "(ILjava/lang/String;[Ljava/lang/Object;)V", "")]
        public static unsafe void Log (int logLevel, string format, params global::Java.Lang.Object[]? args)
        {
            // Both conversions create JNI local references before the try, so the finally can
            // release them even if the Java call throws. NewArray builds a Java Object[] from
            // args, and the finally only releases that array when args was not null.
            var native_format = JNIEnv.NewString (format);
            var native_args = JNIEnv.NewArray (args);
            try {
                // Three argument slots on the stack, in the Java parameter order int, String,
                // Object[]. For example, Log(Warn, "%s", x) sends 5, a Java string and a
                // one-element array.
                JniArgumentValue* __llrefargs = stackalloc JniArgumentValue [3];
                __llrefargs [0] = new JniArgumentValue (logLevel);
                __llrefargs [1] = new JniArgumentValue (native_format);
                __llrefargs [2] = new JniArgumentValue (native_args);
                _members.StaticMethods.InvokeVoidMethod ("log.(ILjava/lang/String;[Ljava/lang/Object;)V", __llrefargs);
            } finally {
                // Runs whether or not the call threw, so the string's local reference never piles
                // up in the current JNI frame.
                JNIEnv.DeleteLocalRef (native_format);
                if (args != null) {
                    // Copies the Java array's elements back into args, so any element the Java
                    // side replaced becomes visible to the caller. The array reference is dropped
                    // afterwards.
                    JNIEnv.CopyArray (native_args, args);
                    JNIEnv.DeleteLocalRef (native_args);
                }
                // Keeps args, and through it every element, reachable until this point, so their
                // Java handles stay valid for the whole call.
                GC.KeepAlive (args);
            }
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='com.zalvetix.sdk']/class[@name='Logging']/method[@name='setLogger' and count(parameter)=1 and parameter[1][@type='com.zalvetix.sdk.Logging.Logger']]"
        [global::Android.Runtime.Register ("setLogger", "(Lcom/zalvetix/sdk/Logging$Logger;)V", "")]
        public static unsafe void SetLogger (global::Com.Zalvetix.Sdk.Logging.ILogger? logger)
        {
            try {
                JniArgumentValue* __llrefargs = stackalloc JniArgumentValue [1];
                // The explicit cast throws InvalidCastException for a logger that does not derive
                // from Java.Lang.Object, and it does so before any JNI call is made. A null logger
                // is sent to Java as a null reference.
                __llrefargs [0] = new JniArgumentValue ((logger == null) ? IntPtr.Zero : ((global::Java.Lang.Object) logger).Handle);
                _members.StaticMethods.InvokeVoidMethod ("setLogger.(Lcom/zalvetix/sdk/Logging$Logger;)V", __llrefargs);
            } finally {
                // Keeps the managed logger reachable until the Java call returns, so its handle
                // cannot be released in the middle of the call.
                GC.KeepAlive (logger);
            }
        }

        /// <summary>
        /// Member table shared by every static and instance member of this class. It is a static
        /// readonly initializer, so it exists before any member above first reads it.
        /// </summary>
        static readonly JniPeerMembers _members = new XAPeerMembers ("com/zalvetix/sdk/Logging", typeof (global::Com.Zalvetix.Sdk.Logging));

        /// <summary>
        /// Level values for the logLevel argument of Log. They rise with severity: Info is 4, Warn
        /// is 5 and Error is 6. Register ties each constant to the Java field of the same name.
        /// </summary>
        [global::Android.Runtime.Register ("ERROR")]
        public const int Error = (int)6;

        [global::Android.Runtime.Register ("INFO")]
        public const int Info = (int)4;

        [global::Android.Runtime.Register ("WARN")]
        public const int Warn = (int)5;

        // Metadata.xml XPath interface reference: path="/api/package[@name='com.zalvetix.sdk']/class[@name='Logging.Logger']"
        [Register ("com/zalvetix/sdk/Logging$Logger", DoNotGenerateAcw=true)]
        internal class ILoggerInvoker : global::Java.Lang.Object, global::Com.Zalvetix.Sdk.Logging.ILogger {

            /// <summary>
            /// Global reference to the runtime class of the wrapped Java object, not to the
            /// interface. It is set in the constructor, used for method lookup and ThresholdClass,
            /// and released in Dispose.
            /// </summary>
            IntPtr class_ref;

            /// <summary>
            /// Class of the Java logger interface itself, taken from the invoker's own member
            /// table. Within this type it is read only by Validate.
            /// </summary>
            static IntPtr java_class_ref {
                get {
                    return _members.JniPeerType.PeerReference.Handle;
                }
            }

            [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0051:Remove unused private member", Justification = "Required to satisfy Xamarin.Android registration")]
            [global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
            [global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
            public override global::Java.Interop.JniPeerMembers JniPeerMembers {
                // Points the base object's lookups at the interface's member table instead of the
                // outer class's table.
                get { return _members; }
            }

            [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0051:Remove unused private member", Justification = "Required to satisfy Xamarin.Android registration")]
            [global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
            [global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
            protected override IntPtr ThresholdClass {
                // Returns the per-instance class reference rather than the interface class,
                // because the wrapped object belongs to some concrete Java class.
                get { return class_ref; }
            }

            [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0051:Remove unused private member", Justification = "Required to satisfy Xamarin.Android registration")]
            [global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
            [global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
            protected override global::System.Type ThresholdType {
                get { return _members.ManagedPeerType; }
            }

            /// <summary>
            /// Turns a raw handle into an ILogger through the runtime's peer lookup. transfer
            /// decides whether the returned peer takes over the handle.
            /// </summary>
            public static global::Com.Zalvetix.Sdk.Logging.ILogger GetObject (IntPtr handle, JniHandleOwnership transfer)
            {
                return global::Java.Lang.Object.GetObject<Com.Zalvetix.Sdk.Logging.ILogger>(handle, transfer);
            }

            /// <summary>
            /// Runs as the argument to the base constructor. A handle whose Java object does not
            /// implement the logger interface therefore throws InvalidCastException before the peer
            /// takes ownership of it, and the message names the object's actual Java class.
            /// </summary>
            static IntPtr Validate (IntPtr handle)
            {
                if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
                    throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
                                JNIEnv.GetClassNameFromInstance (handle), "com.zalvetix.sdk.Logging.Logger"));
                // The handle passes through unchanged when the check succeeds.
                return handle;
            }

            /// <summary>
            /// Frees this instance's class reference first, then lets the base release the object
            /// handle.
            /// </summary>
            protected override void Dispose (bool disposing)
            {
                if (this.class_ref != IntPtr.Zero)
                    JNIEnv.DeleteGlobalRef (this.class_ref);
                // Zeroing the field after the delete makes a second Dispose skip the delete, so
                // the global reference is freed at most once.
                this.class_ref = IntPtr.Zero;
                base.Dispose (disposing);
            }

            /// <summary>
            /// Validate has already run by the time this body executes. The object's class is
            /// fetched as a local reference and promoted to a global one, because local references
            /// stop being valid when the current native frame returns, while the invoker can live
            /// much longer.
            /// </summary>
            public ILoggerInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
            {
                IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
                this.class_ref = JNIEnv.NewGlobalRef (local_ref);
                // The local reference is no longer needed once the global copy exists.
                JNIEnv.DeleteLocalRef (local_ref);
            }

            /// <summary>
            /// Cache for the Java-to-managed log delegate. It stays null until the handler below
            /// first builds it.
            /// </summary>
            static Delegate cb_log_ILjava_lang_String_;
#pragma warning disable 0169
            /// <summary>
            /// Named in the Register attribute on ILogger.Log. The runtime asks for it when a
            /// managed ILogger implementation is exposed to Java. JNINativeWrapper wraps n_Log so
            /// that a managed exception goes through the wrapper instead of unwinding straight into
            /// JNI.
            /// </summary>
            static Delegate GetLog_ILjava_lang_String_Handler ()
            {
                // Built only on the first request; later requests return the same delegate.
                if (cb_log_ILjava_lang_String_ == null)
                    cb_log_ILjava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPIL_V) n_Log_ILjava_lang_String_);
                return cb_log_ILjava_lang_String_;
            }

            /// <summary>
            /// Entry point when Java calls log(int, String) on an object backed by a managed
            /// ILogger. It finds the managed peer for native__this without taking ownership,
            /// converts the Java string (a null reference gives null), and forwards the level and
            /// text to the managed Log.
            /// </summary>
            static void n_Log_ILjava_lang_String_ (IntPtr jnienv, IntPtr native__this, int p0, IntPtr native_p1)
            {
                global::Com.Zalvetix.Sdk.Logging.ILogger __this = global::Java.Lang.Object.GetObject<global::Com.Zalvetix.Sdk.Logging.ILogger> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
                string? p1 = JNIEnv.GetString (native_p1, JniHandleOwnership.DoNotTransfer);
                __this.Log (p0, p1);
            }
#pragma warning restore 0169

            /// <summary>
            /// Method ID cache, filled on the first Log call. It is kept per instance because the
            /// ID is looked up on this object's own class reference.
            /// </summary>
            IntPtr id_log_ILjava_lang_String_;
            public unsafe void Log (int p0, string? p1)
            {
                // Looks up log(int, String) on the concrete class only once, then reuses the ID on
                // later calls.
                if (id_log_ILjava_lang_String_ == IntPtr.Zero)
                    id_log_ILjava_lang_String_ = JNIEnv.GetMethodID (class_ref, "log", "(ILjava/lang/String;)V");
                // The text becomes a local reference that is deleted right after the call. The two
                // JValue slots carry the level and the string in Java parameter order.
                IntPtr native_p1 = JNIEnv.NewString (p1);
                JValue* __args = stackalloc JValue [2];
                __args [0] = new JValue (p0);
                __args [1] = new JValue (native_p1);
                // A virtual JNI call, so the Java object's own implementation of log runs.
                JNIEnv.CallVoidMethod (Handle, id_log_ILjava_lang_String_, __args);
                JNIEnv.DeleteLocalRef (native_p1);
            }

            /// <summary>
            /// Member table for the logger interface, tied to the invoker type. Both java_class_ref
            /// and JniPeerMembers read from it.
            /// </summary>
            static readonly JniPeerMembers _members = new XAPeerMembers ("com/zalvetix/sdk/Logging$Logger", typeof (global::Com.Zalvetix.Sdk.Logging.ILoggerInvoker));
        }

        /// <summary>
        /// The third Register value names the invoker type. The runtime uses it to wrap a Java
        /// object that implements this interface when that object is handed to managed code.
        /// </summary>
        [Register ("com/zalvetix/sdk/Logging$Logger", "", "Com.Zalvetix.Sdk.Logging/ILoggerInvoker")]
        public interface ILogger : IJavaObject, IJavaPeerable {

            /// <summary>
            /// The connector string names the handler method and the type that declares it, so Java
            /// calls to log on a managed implementation are routed through n_Log.
            /// </summary>
            [Register ("log", "(ILjava/lang/String;)V", "GetLog_ILjava_lang_String_Handler:Com.Zalvetix.Sdk.Logging/ILoggerInvoker, GalroVia")]
            void Log (int p0, string? p1);
        }
    }

    /// <summary>
    /// Peer for the Java event tracker. Its four event methods are virtual on both sides, so a
    /// managed subclass can override them and Java calls will reach those overrides through the
    /// registered handlers.
    /// </summary>
    [global::Android.Runtime.Register ("com/zalvetix/sdk/OneTimeOnlyEventTracker", DoNotGenerateAcw=true)]
    public class OneTimeOnlyEventTracker : global::Java.Lang.Object {

        /// <summary>
        /// JNI handle of the tracker's Java class from the shared member table; it hides the
        /// inherited member of the same name.
        /// </summary>
        internal static new IntPtr class_ref {
            get {
                return _members.JniPeerType.PeerReference.Handle;
            }
        }

        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0051:Remove unused private member", Justification = "Required to satisfy Xamarin.Android registration")]
        [global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
        [global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public override global::Java.Interop.JniPeerMembers JniPeerMembers {
            get { return _members; }
        }

        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0051:Remove unused private member", Justification = "Required to satisfy Xamarin.Android registration")]
        [global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
        [global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
        protected override IntPtr ThresholdClass {
            get { return _members.JniPeerType.PeerReference.Handle; }
        }

        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0051:Remove unused private member", Justification = "Required to satisfy Xamarin.Android registration")]
        [global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
        [global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
        protected override global::System.Type ThresholdType {
            get { return _members.ManagedPeerType; }
        }

        /// <summary>
        /// Wraps a Java tracker that already exists; no Java object is created here.
        /// </summary>
        protected OneTimeOnlyEventTracker (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
        {
        }

        // Metadata.xml XPath constructor reference: path="/api/package[@name='com.zalvetix.sdk']/class[@name='OneTimeOnlyEventTracker']/constructor[@name='OneTimeOnlyEventTracker' and count(parameter)=1 and parameter[1][@type='com.zalvetix.sdk.Platform']]"
        [global::Android.Runtime.Register (".ctor", "(Lcom/zalvetix/sdk/Platform;)V", "")]
        public unsafe OneTimeOnlyEventTracker (global::Com.Zalvetix.Sdk.IPlatform platform) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            // Skips creation when a Java object is already attached to this peer.
            if (Handle != IntPtr.Zero)
                return;

            try {
                JniArgumentValue* __llrefargs = stackalloc JniArgumentValue [1];
                // The platform is sent as its Java handle, or as a null reference when platform is
                // null. The cast throws InvalidCastException for an IPlatform that is not a
                // Java.Lang.Object.
                __llrefargs [0] = new JniArgumentValue ((platform == null) ? IntPtr.Zero : ((global::Java.Lang.Object) platform).Handle);
                // Start and finish use the same constructor signature and the same argument slots,
                // so both halves agree on which Java constructor runs and what it receives.
                var __llrefValue = _members.InstanceMethods.StartCreateInstance ("(Lcom/zalvetix/sdk/Platform;)V", this.GetType (), __llrefargs);
                SetHandle (__llrefValue.Handle, JniHandleOwnership.TransferLocalRef);
                _members.InstanceMethods.FinishCreateInstance ("(Lcom/zalvetix/sdk/Platform;)V", this, __llrefargs);
            } finally {
                // Keeps platform reachable until construction finishes, so its handle stays valid.
                GC.KeepAlive (platform);
            }
        }

        /// <summary>
        /// Delegate cache for Java calls to failed(Event), built on the first request.
        /// </summary>
        static Delegate cb_failed_Lcom_zalvetix_sdk_Event_;
#pragma warning disable 0169
        /// <summary>
        /// Named in the Register attribute on Failed; the runtime calls it when binding a managed
        /// subclass's override.
        /// </summary>
        static Delegate GetFailed_Lcom_zalvetix_sdk_Event_Handler ()
        {
            if (cb_failed_Lcom_zalvetix_sdk_Event_ == null)
                cb_failed_Lcom_zalvetix_sdk_Event_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_Failed_Lcom_zalvetix_sdk_Event_);
            return cb_failed_Lcom_zalvetix_sdk_Event_;
        }

        /// <summary>
        /// Java-to-managed path for failed. It resolves both the tracker peer and the event peer
        /// without taking ownership of either handle, then calls the virtual Failed so that a
        /// managed override runs. A null Java event arrives as null, because the ! marks only
        /// silence nullable warnings.
        /// </summary>
        static void n_Failed_Lcom_zalvetix_sdk_Event_ (IntPtr jnienv, IntPtr native__this, IntPtr native_e)
        {
            global::Com.Zalvetix.Sdk.OneTimeOnlyEventTracker __this = global::Java.Lang.Object.GetObject<global::Com.Zalvetix.Sdk.OneTimeOnlyEventTracker> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            global::Com.Zalvetix.Sdk.Event? e = global::Java.Lang.Object.GetObject<global::Com.Zalvetix.Sdk.Event> (native_e, JniHandleOwnership.DoNotTransfer);
            __this.Failed (e!);
        }
#pragma warning restore 0169

        // Metadata.xml XPath method reference: path="/api/package[@name='com.zalvetix.sdk']/class[@name='OneTimeOnlyEventTracker']/method[@name='failed' and count(parameter)=1 and parameter[1][@type='com.zalvetix.sdk.Event']]"
        [global::Android.Runtime.Register ("failed", "(Lcom/zalvetix/sdk/Event;)V", "GetFailed_Lcom_zalvetix_sdk_Event_Handler")]
        public virtual unsafe void Failed (global::Com.Zalvetix.Sdk.Event? e)
        {
            // Sends the event's handle, or a null reference, to Java failed(Event).
            // InvokeVirtualVoidMethod makes a virtual call when this object's type is exactly the
            // bound class and a non-virtual one for a managed subclass. That way an override that
            // calls base reaches the Java code instead of looping back into itself.
            try {
                JniArgumentValue* __llrefargs = stackalloc JniArgumentValue [1];
                __llrefargs [0] = new JniArgumentValue ((e == null) ? IntPtr.Zero : ((global::Java.Lang.Object) e).Handle);
                            _members.InstanceMethods.InvokeVirtualVoidMethod ("failed.(Lcom/zalvetix/sdk/Event;)V", this, __llrefargs);
            } finally {
                // Keeps the event reachable until the Java call returns.
                GC.KeepAlive (e);
            }
        }

        /// <summary>
        /// Delegate cache for Java calls to hasBeenAlreadySent(Event).
        /// </summary>
        static Delegate cb_hasBeenAlreadySent_Lcom_zalvetix_sdk_Event_;
#pragma warning disable 0169
        /// <summary>
        /// Named in the Register attribute on HasBeenAlreadySent.
        /// </summary>
        static Delegate GetHasBeenAlreadySent_Lcom_zalvetix_sdk_Event_Handler ()
        {
            if (cb_hasBeenAlreadySent_Lcom_zalvetix_sdk_Event_ == null)
                cb_hasBeenAlreadySent_Lcom_zalvetix_sdk_Event_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_Z) n_HasBeenAlreadySent_Lcom_zalvetix_sdk_Event_);
            return cb_hasBeenAlreadySent_Lcom_zalvetix_sdk_Event_;
        }

        /// <summary>
        /// Same route as the failed handler, except that the managed override's bool is returned to
        /// Java as the JNI boolean result.
        /// </summary>
        static bool n_HasBeenAlreadySent_Lcom_zalvetix_sdk_Event_ (IntPtr jnienv, IntPtr native__this, IntPtr native_e)
        {
            global::Com.Zalvetix.Sdk.OneTimeOnlyEventTracker __this = global::Java.Lang.Object.GetObject<global::Com.Zalvetix.Sdk.OneTimeOnlyEventTracker> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            global::Com.Zalvetix.Sdk.Event? e = global::Java.Lang.Object.GetObject<global::Com.Zalvetix.Sdk.Event> (native_e, JniHandleOwnership.DoNotTransfer);
            bool __ret = __this.HasBeenAlreadySent (e!);
            return __ret;
        }
#pragma warning restore 0169

        // Metadata.xml XPath method reference: path="/api/package[@name='com.zalvetix.sdk']/class[@name='OneTimeOnlyEventTracker']/method[@name='hasBeenAlreadySent' and count(parameter)=1 and parameter[1][@type='com.zalvetix.sdk.Event']]"
        [global::Android.Runtime.Register ("hasBeenAlreadySent", "(Lcom/zalvetix/sdk/Event;)Z", "GetHasBeenAlreadySent_Lcom_zalvetix_sdk_Event_Handler")]
        public virtual unsafe bool HasBeenAlreadySent (global::Com.Zalvetix.Sdk.Event? e)
        {
            // Returns the Java boolean unchanged. The virtual or non-virtual choice follows the
            // same rule as Failed.
            try {
                JniArgumentValue* __llrefargs = stackalloc JniArgumentValue [1];
                __llrefargs [0] = new JniArgumentValue ((e == null) ? IntPtr.Zero : ((global::Java.Lang.Object) e).Handle);
                var __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod ("hasBeenAlreadySent.(Lcom/zalvetix/sdk/Event;)Z", this, __llrefargs);
                return __rm;
            } finally {
                GC.KeepAlive (e);
            }
        }

        /// <summary>
        /// Delegate cache for Java calls to inProgress(Event).
        /// </summary>
        static Delegate cb_inProgress_Lcom_zalvetix_sdk_Event_;
#pragma warning disable 0169
        /// <summary>
        /// Named in the Register attribute on InProgress.
        /// </summary>
        static Delegate GetInProgress_Lcom_zalvetix_sdk_Event_Handler ()
        {
            if (cb_inProgress_Lcom_zalvetix_sdk_Event_ == null)
                cb_inProgress_Lcom_zalvetix_sdk_Event_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_InProgress_Lcom_zalvetix_sdk_Event_);
            return cb_inProgress_Lcom_zalvetix_sdk_Event_;
        }

        /// <summary>
        /// Resolves the tracker and event peers without taking ownership, then runs the managed
        /// InProgress; a null event stays null.
        /// </summary>
        static void n_InProgress_Lcom_zalvetix_sdk_Event_ (IntPtr jnienv, IntPtr native__this, IntPtr native_e)
        {
            global::Com.Zalvetix.Sdk.OneTimeOnlyEventTracker __this = global::Java.Lang.Object.GetObject<global::Com.Zalvetix.Sdk.OneTimeOnlyEventTracker> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            global::Com.Zalvetix.Sdk.Event? e = global::Java.Lang.Object.GetObject<global::Com.Zalvetix.Sdk.Event> (native_e, JniHandleOwnership.DoNotTransfer);
            __this.InProgress (e!);
        }
#pragma warning restore 0169

        // Metadata.xml XPath method reference: path="/api/package[@name='com.zalvetix.sdk']/class[@name='OneTimeOnlyEventTracker']/method[@name='inProgress' and count(parameter)=1 and parameter[1][@type='com.zalvetix.sdk.Event']]"
        [global::Android.Runtime.Register ("inProgress", "(Lcom/zalvetix/sdk/Event;)V", "GetInProgress_Lcom_zalvetix_sdk_Event_Handler")]
        public virtual unsafe void InProgress (global::Com.Zalvetix.Sdk.Event? e)
        {
            // Sends the event handle, or a null reference, to Java inProgress(Event) with the same
            // dispatch rule as Failed.
            try {
                JniArgumentValue* __llrefargs = stackalloc JniArgumentValue [1];
                __llrefargs [0] = new JniArgumentValue ((e == null) ? IntPtr.Zero : ((global::Java.Lang.Object) e).Handle);
                _members.InstanceMethods.InvokeVirtualVoidMethod ("inProgress.(Lcom/zalvetix/sdk/Event;)V", this, __llrefargs);
            } finally {
                GC.KeepAlive (e);
            }
        }

        /// <summary>
        /// Delegate cache for Java calls to sent(Event).
        /// </summary>
        static Delegate cb_sent_Lcom_zalvetix_sdk_Event_;
#pragma warning disable 0169
        /// <summary>
        /// Named in the Register attribute on Sent.
        /// </summary>
        static Delegate GetSent_Lcom_zalvetix_sdk_Event_Handler ()
        {
            if (cb_sent_Lcom_zalvetix_sdk_Event_ == null)
                cb_sent_Lcom_zalvetix_sdk_Event_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_Sent_Lcom_zalvetix_sdk_Event_);
            return cb_sent_Lcom_zalvetix_sdk_Event_;
        }

        /// <summary>
        /// Resolves both peers without taking ownership and calls the managed Sent, so an override
        /// sees every Java-side sent call.
        /// </summary>
        static void n_Sent_Lcom_zalvetix_sdk_Event_ (IntPtr jnienv, IntPtr native__this, IntPtr native_e)
        {
            global::Com.Zalvetix.Sdk.OneTimeOnlyEventTracker __this = global::Java.Lang.Object.GetObject<global::Com.Zalvetix.Sdk.OneTimeOnlyEventTracker> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            global::Com.Zalvetix.Sdk.Event? e = global::Java.Lang.Object.GetObject<global::Com.Zalvetix.Sdk.Event> (native_e, JniHandleOwnership.DoNotTransfer);
            __this.Sent (e!);
        }
#pragma warning restore 0169

        // Metadata.xml XPath method reference: path="/api/package[@name='com.zalvetix.sdk']/class[@name='OneTimeOnlyEventTracker']/method[@name='sent' and count(parameter)=1 and parameter[1][@type='com.zalvetix.sdk.Event']]"
        [global::Android.Runtime.Register ("sent", "(Lcom/zalvetix/sdk/Event;)V", "GetSent_Lcom_zalvetix_sdk_Event_Handler")]
        public virtual unsafe void Sent (global::Com.Zalvetix.Sdk.Event? e)
        {
            // Sends the event handle, or a null reference, to Java sent(Event); the finally keeps
            // the event alive until the call ends.
            try {
                JniArgumentValue* __llrefargs = stackalloc JniArgumentValue [1];
                __llrefargs [0] = new JniArgumentValue ((e == null) ? IntPtr.Zero : ((global::Java.Lang.Object) e).Handle);
                _members.InstanceMethods.InvokeVirtualVoidMethod ("sent.(Lcom/zalvetix/sdk/Event;)V", this, __llrefargs);
            } finally {
                GC.KeepAlive (e);
            }
        }

        /// <summary>
        /// Member table for the tracker class, shared by its constructor and all four event
        /// methods.
        /// </summary>
        static readonly JniPeerMembers _members = new XAPeerMembers ("com/zalvetix/sdk/OneTimeOnlyEventTracker", typeof (global::Com.Zalvetix.Sdk.OneTimeOnlyEventTracker));
    }

    /// <summary>
    /// Peer for the Java popup class. It has no public constructor, so instances come from
    /// InitializeWithActivity or from the runtime wrapping an existing Java object.
    /// </summary>
    [global::Android.Runtime.Register ("com/zalvetix/sdk/PopupWebView", DoNotGenerateAcw=true)]
    public class PopupWebView : global::Java.Lang.Object {

        /// <summary>
        /// JNI handle of the popup's Java class from the shared member table.
        /// </summary>
        internal static new IntPtr class_ref {
            get {
                return _members.JniPeerType.PeerReference.Handle;
            }
        }

        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0051:Remove unused private member", Justification = "Required to satisfy Xamarin.Android registration")]
        [global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
        [global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public override global::Java.Interop.JniPeerMembers JniPeerMembers {
            get { return _members; }
        }

        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0051:Remove unused private member", Justification = "Required to satisfy Xamarin.Android registration")]
        [global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
        [global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
        protected override IntPtr ThresholdClass {
            get { return _members.JniPeerType.PeerReference.Handle; }
        }

        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0051:Remove unused private member", Justification = "Required to satisfy Xamarin.Android registration")]
        [global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
        [global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
        protected override global::System.Type ThresholdType {
            get { return _members.ManagedPeerType; }
        }

        /// <summary>
        /// Used by the runtime, for example when GetObject wraps the object returned from
        /// InitializeWithActivity.
        /// </summary>
        protected PopupWebView (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
        {
        }

        /// <summary>
        /// Delegate cache for Java calls to dismiss(), built on the first request.
        /// </summary>
        static Delegate cb_dismiss;
#pragma warning disable 0169
        static Delegate GetDismissHandler ()
        {
            if (cb_dismiss == null)
                cb_dismiss = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_Dismiss);
            return cb_dismiss;
        }

        /// <summary>
        /// Java calls to dismiss on a managed subclass land here and run the managed Dismiss.
        /// </summary>
        static void n_Dismiss (IntPtr jnienv, IntPtr native__this)
        {
            global::Com.Zalvetix.Sdk.PopupWebView __this = global::Java.Lang.Object.GetObject<global::Com.Zalvetix.Sdk.PopupWebView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            __this.Dismiss ();
        }
#pragma warning restore 0169

        // Metadata.xml XPath method reference: path="/api/package[@name='com.zalvetix.sdk']/class[@name='PopupWebView']/method[@name='dismiss' and count(parameter)=0]"
        [global::Android.Runtime.Register ("dismiss", "()V", "GetDismissHandler")]
        public virtual unsafe void Dismiss ()
        {
            // Takes no arguments, so null is passed for the argument slots. The call uses the same
            // virtual or non-virtual dispatch as the other virtual bindings.
            _members.InstanceMethods.InvokeVirtualVoidMethod ("dismiss.()V", this, null);
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='com.zalvetix.sdk']/class[@name='PopupWebView']/method[@name='initializeWithActivity' and count(parameter)=1 and parameter[1][@type='android.app.Activity']]"
        [global::Android.Runtime.Register ("initializeWithActivity", "(Landroid/app/Activity;)Lcom/zalvetix/sdk/PopupWebView;", "")]
        public static unsafe global::Com.Zalvetix.Sdk.PopupWebView InitializeWithActivity (global::Android.App.Activity? mainActivity)
        {
            // Static factory. The activity is sent as its handle, or as a null reference when it
            // is null, and it is kept alive until the call ends.
            try {
                JniArgumentValue* __llrefargs = stackalloc JniArgumentValue [1];
                __llrefargs [0] = new JniArgumentValue ((mainActivity == null) ? IntPtr.Zero : ((global::Java.Lang.Object) mainActivity).Handle);
                var __rm = _members.StaticMethods.InvokeObjectMethod ("initializeWithActivity.(Landroid/app/Activity;)Lcom/zalvetix/sdk/PopupWebView;", __llrefargs);
                // The returned local reference goes to GetObject with TransferLocalRef, so the
                // managed peer takes ownership of it. If Java returns null, the result is null
                // despite the non-nullable return type, because the ! only silences the compiler.
                return global::Java.Lang.Object.GetObject<global::Com.Zalvetix.Sdk.PopupWebView> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
            } finally {
                GC.KeepAlive (mainActivity);
            }
        }

        /// <summary>
        /// Delegate cache for Java calls to showPopupWithMarkup.
        /// </summary>
        static Delegate cb_showPopupWithMarkup_Landroid_view_View_Ljava_lang_String_Landroid_webkit_WebViewClient_;
#pragma warning disable 0169
        static Delegate GetShowPopupWithMarkup_Landroid_view_View_Ljava_lang_String_Landroid_webkit_WebViewClient_Handler ()
        {
            if (cb_showPopupWithMarkup_Landroid_view_View_Ljava_lang_String_Landroid_webkit_WebViewClient_ == null)
                cb_showPopupWithMarkup_Landroid_view_View_Ljava_lang_String_Landroid_webkit_WebViewClient_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLLL_V) n_ShowPopupWithMarkup_Landroid_view_View_Ljava_lang_String_Landroid_webkit_WebViewClient_);
            return cb_showPopupWithMarkup_Landroid_view_View_Ljava_lang_String_Landroid_webkit_WebViewClient_;
        }

        /// <summary>
        /// Converts the three Java arguments: parent and client become their managed peers, and
        /// markup becomes a managed string. Nulls stay null because the ! marks only suppress
        /// warnings. The values then go to the managed ShowPopupWithMarkup.
        /// </summary>
        static void n_ShowPopupWithMarkup_Landroid_view_View_Ljava_lang_String_Landroid_webkit_WebViewClient_ (IntPtr jnienv, IntPtr native__this, IntPtr native_parent, IntPtr native_markup, IntPtr native_webViewClient)
        {
            global::Com.Zalvetix.Sdk.PopupWebView __this = global::Java.Lang.Object.GetObject<global::Com.Zalvetix.Sdk.PopupWebView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            global::Android.Views.View? parent = global::Java.Lang.Object.GetObject<global::Android.Views.View> (native_parent, JniHandleOwnership.DoNotTransfer);
            string? markup = JNIEnv.GetString (native_markup, JniHandleOwnership.DoNotTransfer)!;
            global::Android.Webkit.WebViewClient? webViewClient = global::Java.Lang.Object.GetObject<global::Android.Webkit.WebViewClient> (native_webViewClient, JniHandleOwnership.DoNotTransfer);
            __this.ShowPopupWithMarkup (parent!, markup!, webViewClient!);
        }
#pragma warning restore 0169

        // Metadata.xml XPath method reference: path="/api/package[@name='com.zalvetix.sdk']/class[@name='PopupWebView']/method[@name='showPopupWithMarkup' and count(parameter)=3 and parameter[1][@type='android.view.View'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='android.webkit.WebViewClient']]"
        [global::Android.Runtime.Register ("showPopupWithMarkup", "(Landroid/view/View;Ljava/lang/String;Landroid/webkit/WebViewClient;)V", "GetShowPopupWithMarkup_Landroid_view_View_Ljava_lang_String_Landroid_webkit_WebViewClient_Handler")]
        public virtual unsafe void ShowPopupWithMarkup (global::Android.Views.View? parent, string? markup, global::Android.Webkit.WebViewClient? webViewClient)
        {
            // The markup becomes a local reference before the try, so the finally releases it even
            // if the Java call throws.
            var native_markup = JNIEnv.NewString (markup);
            try {
                JniArgumentValue* __llrefargs = stackalloc JniArgumentValue [3];
                // Slot order must match the JNI signature: View, String, WebViewClient. A null
                // parent or client is sent as a null reference.
                __llrefargs [0] = new JniArgumentValue ((parent == null) ? IntPtr.Zero : ((global::Java.Lang.Object) parent).Handle);
                __llrefargs [1] = new JniArgumentValue (native_markup);
                __llrefargs [2] = new JniArgumentValue ((webViewClient == null) ? IntPtr.Zero : ((global::Java.Lang.Object) webViewClient).Handle);
                _members.InstanceMethods.InvokeVirtualVoidMethod ("showPopupWithMarkup.(Landroid/view/View;Ljava/lang/String;Landroid/webkit/WebViewClient;)V", this, __llrefargs);
            } finally {
                JNIEnv.DeleteLocalRef (native_markup);
                // Keeps parent and client reachable until the Java call returns, so their handles
                // stay valid.
                GC.KeepAlive (parent);
                GC.KeepAlive (webViewClient);
            }
        }

        /// <summary>
        /// Delegate cache for Java calls to showPopupWithUrl.
        /// </summary>
        static Delegate cb_showPopupWithUrl_Landroid_view_View_Ljava_lang_String_Landroid_webkit_WebViewClient_;
#pragma warning disable 0169
        static Delegate GetShowPopupWithUrl_Landroid_view_View_Ljava_lang_String_Landroid_webkit_WebViewClient_Handler ()
        {
            if (cb_showPopupWithUrl_Landroid_view_View_Ljava_lang_String_Landroid_webkit_WebViewClient_ == null)
                cb_showPopupWithUrl_Landroid_view_View_Ljava_lang_String_Landroid_webkit_WebViewClient_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLLL_V) n_ShowPopupWithUrl_Landroid_view_View_Ljava_lang_String_Landroid_webkit_WebViewClient_);
            return cb_showPopupWithUrl_Landroid_view_View_Ljava_lang_String_Landroid_webkit_WebViewClient_;
        }

        /// <summary>
        /// Same conversion as the markup handler, except that the string is the url and it goes to
        /// the managed ShowPopupWithUrl.
        /// </summary>
        static void n_ShowPopupWithUrl_Landroid_view_View_Ljava_lang_String_Landroid_webkit_WebViewClient_ (IntPtr jnienv, IntPtr native__this, IntPtr native_parent, IntPtr native_url, IntPtr native_webViewClient)
        {
            global::Com.Zalvetix.Sdk.PopupWebView __this = global::Java.Lang.Object.GetObject<global::Com.Zalvetix.Sdk.PopupWebView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            global::Android.Views.View? parent = global::Java.Lang.Object.GetObject<global::Android.Views.View> (native_parent, JniHandleOwnership.DoNotTransfer);
            string? url = JNIEnv.GetString (native_url, JniHandleOwnership.DoNotTransfer)!;
            global::Android.Webkit.WebViewClient? webViewClient = global::Java.Lang.Object.GetObject<global::Android.Webkit.WebViewClient> (native_webViewClient, JniHandleOwnership.DoNotTransfer);
            __this.ShowPopupWithUrl (parent!, url!, webViewClient!);
        }
#pragma warning restore 0169

        // Metadata.xml XPath method reference: path="/api/package[@name='com.zalvetix.sdk']/class[@name='PopupWebView']/method[@name='showPopupWithUrl' and count(parameter)=3 and parameter[1][@type='android.view.View'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='android.webkit.WebViewClient']]"
        [global::Android.Runtime.Register ("showPopupWithUrl", "(Landroid/view/View;Ljava/lang/String;Landroid/webkit/WebViewClient;)V", "GetShowPopupWithUrl_Landroid_view_View_Ljava_lang_String_Landroid_webkit_WebViewClient_Handler")]
        public virtual unsafe void ShowPopupWithUrl (global::Android.Views.View? parent, string? url, global::Android.Webkit.WebViewClient? webViewClient)
        {
            // The url becomes a local reference before the try and is released in the finally.
            var native_url = JNIEnv.NewString (url);
            try {
                JniArgumentValue* __llrefargs = stackalloc JniArgumentValue [3];
                // Same slot order as the markup variant: View, String, WebViewClient.
                __llrefargs [0] = new JniArgumentValue ((parent == null) ? IntPtr.Zero : ((global::Java.Lang.Object) parent).Handle);
                __llrefargs [1] = new JniArgumentValue (native_url);
                __llrefargs [2] = new JniArgumentValue ((webViewClient == null) ? IntPtr.Zero : ((global::Java.Lang.Object) webViewClient).Handle);
                _members.InstanceMethods.InvokeVirtualVoidMethod ("showPopupWithUrl.(Landroid/view/View;Ljava/lang/String;Landroid/webkit/WebViewClient;)V", this, __llrefargs);
            } finally {
                JNIEnv.DeleteLocalRef (native_url);
                GC.KeepAlive (parent);
                GC.KeepAlive (webViewClient);
            }
        }

        /// <summary>
        /// Member table for the popup class, used by the factory and all three instance methods.
        /// </summary>
        static readonly JniPeerMembers _members = new XAPeerMembers ("com/zalvetix/sdk/PopupWebView", typeof (global::Com.Zalvetix.Sdk.PopupWebView));
    }
}
