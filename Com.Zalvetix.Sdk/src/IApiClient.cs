/*
 * Exposes the Java interface com/zalvetix/sdk/ApiClient, which is also Closeable, to managed code.
 * Every property and method returns an IApiFuture, so results arrive later through the future's
 * Get methods or through a callback passed to its SetCallback method.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Zalvetix.Sdk;

[Register("com/zalvetix/sdk/ApiClient", "", "Com.Zalvetix.Sdk.IApiClientInvoker")]
public interface IApiClient : Java.IO.ICloseable, IJavaObject, IDisposable, IJavaPeerable
{
	IApiFuture InAppLander
	{
		[Register("getInAppLander", "()Lcom/zalvetix/sdk/ApiFuture;", "GetGetInAppLanderHandler:Com.Zalvetix.Sdk.IApiClientInvoker, GalroVia")]
		get;
	}

	IApiFuture TimelineSummary
	{
		[Register("getTimelineSummary", "()Lcom/zalvetix/sdk/ApiFuture;", "GetGetTimelineSummaryHandler:Com.Zalvetix.Sdk.IApiClientInvoker, GalroVia")]
		get;
	}

	IApiFuture WordOfMouthRewardList
	{
		[Register("getWordOfMouthRewardList", "()Lcom/zalvetix/sdk/ApiFuture;", "GetGetWordOfMouthRewardListHandler:Com.Zalvetix.Sdk.IApiClientInvoker, GalroVia")]
		get;
	}

	/// <summary>
	/// This passes an Event to Java's fireEvent and returns the future produced by that call.
	/// </summary>
	[Register("fireEvent", "(Lcom/zalvetix/sdk/Event;)Lcom/zalvetix/sdk/ApiFuture;", "GetFireEvent_Lcom_zalvetix_sdk_Event_Handler:Com.Zalvetix.Sdk.IApiClientInvoker, GalroVia")]
	IApiFuture FireEvent(Event p0);

	/// <summary>
	/// The string argument reaches Java as a java.lang.String, and a null string is passed as null.
	/// </summary>
	[Register("getWordOfMouthOffer", "(Ljava/lang/String;)Lcom/zalvetix/sdk/ApiFuture;", "GetGetWordOfMouthOffer_Ljava_lang_String_Handler:Com.Zalvetix.Sdk.IApiClientInvoker, GalroVia")]
	IApiFuture GetWordOfMouthOffer(string p0);

	[Register("lookupTimeline", "()Lcom/zalvetix/sdk/ApiFuture;", "GetLookupTimelineHandler:Com.Zalvetix.Sdk.IApiClientInvoker, GalroVia")]
	IApiFuture LookupTimeline();
}
