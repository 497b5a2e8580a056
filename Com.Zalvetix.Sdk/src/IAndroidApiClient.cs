/*
 * Exposes the Java interface com/zalvetix/sdk/AndroidApiClient to managed code. It extends
 * IApiClient with a WordOfMouth getter and two showLanderIfUnseen overloads. Calls on Java objects
 * that implement it go through the invoker type named in the Register attribute.
 */
using System;
using Android.App;
using Android.Runtime;
using Android.Views;
using Java.Interop;

namespace Com.Zalvetix.Sdk;

/// <summary>
/// The third string names the managed invoker type that the runtime uses when a Java object of this
/// interface is returned to managed code.
/// </summary>
[Register("com/zalvetix/sdk/AndroidApiClient", "", "Com.Zalvetix.Sdk.IAndroidApiClientInvoker")]
public interface IAndroidApiClient : IApiClient, Java.IO.ICloseable, IJavaObject, IDisposable, IJavaPeerable
{
	Wordofmouth.IWordOfMouth WordOfMouth
	{
		[Register("getWordOfMouth", "()Lcom/zalvetix/sdk/wordofmouth/WordOfMouth;", "GetGetWordOfMouthHandler:Com.Zalvetix.Sdk.IAndroidApiClientInvoker, GalroVia")]
		get;
	}

	[Register("showLanderIfUnseen", "(Landroid/app/Activity;Landroid/view/View;Lcom/zalvetix/sdk/landers/Lander;)V", "GetShowLanderIfUnseen_Landroid_app_Activity_Landroid_view_View_Lcom_zalvetix_sdk_landers_Lander_Handler:Com.Zalvetix.Sdk.IAndroidApiClientInvoker, GalroVia")]
	void ShowLanderIfUnseen(Activity p0, View p1, Landers.Lander p2);

	/// <summary>
	/// This overload differs from the previous one only by a trailing ILanderDelegate argument,
	/// matching the Java overload with four parameters.
	/// </summary>
	[Register("showLanderIfUnseen", "(Landroid/app/Activity;Landroid/view/View;Lcom/zalvetix/sdk/landers/Lander;Lcom/zalvetix/sdk/landers/ILanderDelegate;)V", "GetShowLanderIfUnseen_Landroid_app_Activity_Landroid_view_View_Lcom_zalvetix_sdk_landers_Lander_Lcom_zalvetix_sdk_landers_ILanderDelegate_Handler:Com.Zalvetix.Sdk.IAndroidApiClientInvoker, GalroVia")]
	void ShowLanderIfUnseen(Activity p0, View p1, Landers.Lander p2, Landers.ILanderDelegate p3);
}
