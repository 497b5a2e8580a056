/*
 * Binds the Java Callback interface. The parameter T is erased on the managed side, so Success
 * receives a Java.Lang.Object, and Error receives a Java Throwable.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Zalvetix.Sdk;

[Register("com/zalvetix/sdk/Callback", "", "Com.Zalvetix.Sdk.ICallbackInvoker")]
[JavaTypeParameters(new string[] { "T" })]
public interface ICallback : IJavaObject, IDisposable, IJavaPeerable
{
	[Register("error", "(Ljava/lang/Throwable;)V", "GetError_Ljava_lang_Throwable_Handler:Com.Zalvetix.Sdk.ICallbackInvoker, GalroVia")]
	void Error(Java.Lang.Throwable p0);

	[Register("success", "(Ljava/lang/Object;)V", "GetSuccess_Ljava_lang_Object_Handler:Com.Zalvetix.Sdk.ICallbackInvoker, GalroVia")]
	void Success(Java.Lang.Object p0);
}
