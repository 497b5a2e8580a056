/*
 * Wraps a Java object that implements the lander delegate interface so managed code can call its
 * three callbacks: dismissed, showed with a Lander, and submitted. The constructor first checks
 * that the handle is an instance of the Java interface, then holds the object's runtime class in a
 * global reference, which Dispose releases. Each managed call looks up its JNI method ID against
 * that class on first use, caches it on the instance, and invokes it with CallVoidMethod. The
 * static n_ methods, built by their Get...Handler factories, serve the other direction: Java calls
 * them, and they find the managed peer and forward the call to the interface method.
 */
using Android.Runtime;
using Java.Interop;
using System;

namespace Com.Zalvetix.Sdk.Landers
{
    [global::Android.Runtime.Register("com/zalvetix/sdk/landers/ILanderDelegate", DoNotGenerateAcw = true)]
    internal class ILanderDelegateInvoker : global::Java.Lang.Object, global::Com.Zalvetix.Sdk.Landers.ILanderDelegate
    {
        /// <summary>
        /// Global reference to the concrete Java class of the wrapped object, not to the interface
        /// class, so method IDs resolve against the actual implementation. It is set in the
        /// constructor and zeroed in Dispose.
        /// </summary>
        private IntPtr class_ref;

        public static global::Com.Zalvetix.Sdk.Landers.ILanderDelegate GetObject(IntPtr handle, JniHandleOwnership transfer)
        {
            return global::Java.Lang.Object.GetObject<global::Com.Zalvetix.Sdk.Landers.ILanderDelegate>(handle, transfer);
        }

        /// <summary>
        /// Runs inside the base constructor call, so an incompatible handle throws
        /// InvalidCastException before any peer is set up. The check is against the interface class
        /// from java_class_ref.
        /// </summary>
        private static IntPtr Validate(IntPtr handle)
        {
            if (!JNIEnv.IsInstanceOf(handle, java_class_ref))
                throw new InvalidCastException(string.Concat("Unable to convert instance of type '", JNIEnv.GetClassNameFromInstance(handle), "' to type 'com.zalvetix.sdk.landers.ILanderDelegate'."));
            return handle;
        }

        /// <summary>
        /// Zeroing the field after the delete means a second Dispose call skips DeleteGlobalRef, so
        /// the same reference is never deleted twice.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (this.class_ref != IntPtr.Zero)
                JNIEnv.DeleteGlobalRef(this.class_ref);
            this.class_ref = IntPtr.Zero;
            base.Dispose(disposing);
        }

        public ILanderDelegateInvoker(IntPtr handle, JniHandleOwnership transfer) : base(Validate(handle), transfer)
        {
            // GetObjectClass returns a local reference, which is only valid until the current
            // native frame returns. It is promoted to a global reference for later calls, and the
            // local one is then freed.
            IntPtr objectClass = JNIEnv.GetObjectClass(base.Handle);
            this.class_ref = JNIEnv.NewGlobalRef(objectClass);
            JNIEnv.DeleteLocalRef(objectClass);
        }

        /// <summary>
        /// Shared by all instances: it is created once by the factory below and then reused for
        /// every Java-to-managed dismissedLander call.
        /// </summary>
        static Delegate cb_dismissedLander;

#pragma warning disable 0169
        static Delegate GetDismissedLanderHandler()
        {
            if (cb_dismissedLander == null)
                cb_dismissedLander = JNINativeWrapper.CreateDelegate((Action<IntPtr, IntPtr>)n_DismissedLander);
            return cb_dismissedLander;
        }

        /// <summary>
        /// DoNotTransfer is used because the JNI runtime still owns native__this; the wrapper
        /// borrows it and does not release it.
        /// </summary>
        static void n_DismissedLander(IntPtr jnienv, IntPtr native__this)
        {
            global::Com.Zalvetix.Sdk.Landers.ILanderDelegate __this = global::Java.Lang.Object.GetObject<global::Com.Zalvetix.Sdk.Landers.ILanderDelegate>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            __this.DismissedLander();
        }
#pragma warning restore 0169

        /// <summary>
        /// The method ID is cached per instance because it is resolved against this instance's
        /// class_ref, which can differ between wrapped objects. "()V" means no arguments and a void
        /// return.
        /// </summary>
        private IntPtr id_dismissedLander;
        public void DismissedLander()
        {
            if (id_dismissedLander == IntPtr.Zero)
                id_dismissedLander = JNIEnv.GetMethodID(class_ref, "dismissedLander", "()V");
            JNIEnv.CallVoidMethod(base.Handle, id_dismissedLander);
        }

        static Delegate cb_showedLander_Lcom_zalvetix_sdk_landers_Lander_;

#pragma warning disable 0169
        static Delegate GetShowedLander_Lcom_zalvetix_sdk_landers_Lander_Handler()
        {
            if (cb_showedLander_Lcom_zalvetix_sdk_landers_Lander_ == null)
                cb_showedLander_Lcom_zalvetix_sdk_landers_Lander_ = JNINativeWrapper.CreateDelegate((Action<IntPtr, IntPtr, IntPtr>)n_ShowedLander_Lcom_zalvetix_sdk_landers_Lander_);
            return cb_showedLander_Lcom_zalvetix_sdk_landers_Lander_;
        }

        private static void n_ShowedLander_Lcom_zalvetix_sdk_landers_Lander_(IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
        {
            global::Com.Zalvetix.Sdk.Landers.ILanderDelegate __this = global::Java.Lang.Object.GetObject<global::Com.Zalvetix.Sdk.Landers.ILanderDelegate>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            // The Lander argument is wrapped without taking ownership, like __this; a zero handle
            // gives no object.
            global::Com.Zalvetix.Sdk.Landers.Lander p0 = global::Java.Lang.Object.GetObject<global::Com.Zalvetix.Sdk.Landers.Lander>(native_p0, JniHandleOwnership.DoNotTransfer);
            __this.ShowedLander(p0);
        }
#pragma warning restore 0169

        private IntPtr id_showedLander_Lcom_zalvetix_sdk_landers_Lander_;
        public unsafe void ShowedLander(global::Com.Zalvetix.Sdk.Landers.Lander p0)
        {
            if (id_showedLander_Lcom_zalvetix_sdk_landers_Lander_ == IntPtr.Zero)
                id_showedLander_Lcom_zalvetix_sdk_landers_Lander_ = JNIEnv.GetMethodID(class_ref, "showedLander", "(Lcom/zalvetix/sdk/landers/Lander;)V");
            // A one-slot JNI argument array on the stack; a null p0 is passed to Java as a null
            // reference.
            JValue* __args = stackalloc JValue[1];
            __args[0] = new JValue(p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object)p0).Handle);
            JNIEnv.CallVoidMethod(base.Handle, id_showedLander_Lcom_zalvetix_sdk_landers_Lander_, __args);
        }

        static Delegate cb_submittedLander;

#pragma warning disable 0169
        static Delegate GetSubmittedLanderHandler()
        {
            if (cb_submittedLander == null)
                cb_submittedLander = JNINativeWrapper.CreateDelegate((Action<IntPtr, IntPtr>)n_SubmittedLander);
            return cb_submittedLander;
        }

        static void n_SubmittedLander(IntPtr jnienv, IntPtr native__this)
        {
            global::Com.Zalvetix.Sdk.Landers.ILanderDelegate __this = global::Java.Lang.Object.GetObject<global::Com.Zalvetix.Sdk.Landers.ILanderDelegate>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            __this.SubmittedLander();
        }
#pragma warning restore 0169

        private IntPtr id_submittedLander;
        public void SubmittedLander()
        {
            if (id_submittedLander == IntPtr.Zero)
                id_submittedLander = JNIEnv.GetMethodID(class_ref, "submittedLander", "()V");
            JNIEnv.CallVoidMethod(base.Handle, id_submittedLander);
        }

        /// <summary>
        /// The member table is keyed on the interface's Java name; java_class_ref and ThresholdType
        /// both read from it.
        /// </summary>
        static readonly JniPeerMembers _members = new XAPeerMembers("com/zalvetix/sdk/landers/ILanderDelegate", typeof(ILanderDelegateInvoker));

        static IntPtr java_class_ref
        {
            get { return _members.JniPeerType.PeerReference.Handle; }
        }

        public override global::Java.Interop.JniPeerMembers JniPeerMembers
        {
            get { return _members; }
        }

        /// <summary>
        /// Returns the concrete class held in class_ref rather than the interface class from
        /// _members.
        /// </summary>
        protected override IntPtr ThresholdClass
        {
            get { return this.class_ref; }
        }

        protected override global::System.Type ThresholdType
        {
            get { return _members.ManagedPeerType; }
        }
    }
}
