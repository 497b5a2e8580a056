/*
 * Binds the Java ApiFuture interface, which extends java.util.concurrent.Future. SetCallback can
 * also deliver its result to an ICallback, and the Java parameter T is erased on the managed side.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Zalvetix.Sdk;

[Register("com/zalvetix/sdk/ApiFuture", "", "Com.Zalvetix.Sdk.IApiFutureInvoker")]
[JavaTypeParameters(new string[] { "T" })]
public interface IApiFuture : Java.Util.Concurrent.IFuture, IJavaObject, IDisposable, IJavaPeerable
{
	[Register("setCallback", "(Lcom/zalvetix/sdk/Callback;)V", "GetSetCallback_Lcom_zalvetix_sdk_Callback_Handler:Com.Zalvetix.Sdk.IApiFutureInvoker, GalroVia")]
	void SetCallback(ICallback p0);
}
