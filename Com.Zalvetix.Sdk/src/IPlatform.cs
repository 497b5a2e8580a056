/*
 * Binds the Java Platform interface, which supplies device and app details as string getters and
 * an ActivityEventSource. It also holds methods that read and write records about fired events,
 * landers and rewards. Every member maps to a Java method through the invoker type named in the
 * Register attribute, so managed code calls an implementation that lives on the Java side.
 */
using System;
using System.Collections.Generic;
using Android.Runtime;
using Java.Interop;

namespace Com.Zalvetix.Sdk;

[Register("com/zalvetix/sdk/Platform", "", "Com.Zalvetix.Sdk.IPlatformInvoker")]
public interface IPlatform : IJavaObject, IDisposable, IJavaPeerable
{
	/// <summary>
	/// The returned ActivityEventSource is the base type of ActivityCallbacks, but the shown code
	/// does not fix which subclass an implementation returns.
	/// </summary>
	ActivityEventSource ActivityEventSource
	{
		[Register("getActivityEventSource", "()Lcom/zalvetix/sdk/ActivityEventSource;", "GetGetActivityEventSourceHandler:Com.Zalvetix.Sdk.IPlatformInvoker, GalroVia")]
		get;
	}

	/// <summary>
	/// The ad ID fetcher is returned as a java.util.concurrent.Callable, so its result is produced
	/// only when the caller invokes it.
	/// </summary>
	Java.Util.Concurrent.ICallable AdIdFetcher
	{
		[Register("getAdIdFetcher", "()Ljava/util/concurrent/Callable;", "GetGetAdIdFetcherHandler:Com.Zalvetix.Sdk.IPlatformInvoker, GalroVia")]
		get;
	}

	string AppName
	{
		[Register("getAppName", "()Ljava/lang/String;", "GetGetAppNameHandler:Com.Zalvetix.Sdk.IPlatformInvoker, GalroVia")]
		get;
	}

	string AppVersion
	{
		[Register("getAppVersion", "()Ljava/lang/String;", "GetGetAppVersionHandler:Com.Zalvetix.Sdk.IPlatformInvoker, GalroVia")]
		get;
	}

	string Locale
	{
		[Register("getLocale", "()Ljava/lang/String;", "GetGetLocaleHandler:Com.Zalvetix.Sdk.IPlatformInvoker, GalroVia")]
		get;
	}

	string Manufacturer
	{
		[Register("getManufacturer", "()Ljava/lang/String;", "GetGetManufacturerHandler:Com.Zalvetix.Sdk.IPlatformInvoker, GalroVia")]
		get;
	}

	string Model
	{
		[Register("getModel", "()Ljava/lang/String;", "GetGetModelHandler:Com.Zalvetix.Sdk.IPlatformInvoker, GalroVia")]
		get;
	}

	string Os
	{
		[Register("getOs", "()Ljava/lang/String;", "GetGetOsHandler:Com.Zalvetix.Sdk.IPlatformInvoker, GalroVia")]
		get;
	}

	string PackageName
	{
		[Register("getPackageName", "()Ljava/lang/String;", "GetGetPackageNameHandler:Com.Zalvetix.Sdk.IPlatformInvoker, GalroVia")]
		get;
	}

	string Referrer
	{
		[Register("getReferrer", "()Ljava/lang/String;", "GetGetReferrerHandler:Com.Zalvetix.Sdk.IPlatformInvoker, GalroVia")]
		get;
	}

	string Resolution
	{
		[Register("getResolution", "()Ljava/lang/String;", "GetGetResolutionHandler:Com.Zalvetix.Sdk.IPlatformInvoker, GalroVia")]
		get;
	}

	/// <summary>
	/// ConsumeReward and IsConsumed both take a Reward, with isConsumed returning a Java boolean
	/// (Z).
	/// </summary>
	[Register("consumeReward", "(Lcom/zalvetix/sdk/wordofmouth/Reward;)V", "GetConsumeReward_Lcom_zalvetix_sdk_wordofmouth_Reward_Handler:Com.Zalvetix.Sdk.IPlatformInvoker, GalroVia")]
	void ConsumeReward(Wordofmouth.Reward p0);

	/// <summary>
	/// HasShown and RegisterLanderShown both take a Lander, with hasShown returning a Java boolean.
	/// </summary>
	[Register("hasShown", "(Lcom/zalvetix/sdk/landers/Lander;)Z", "GetHasShown_Lcom_zalvetix_sdk_landers_Lander_Handler:Com.Zalvetix.Sdk.IPlatformInvoker, GalroVia")]
	bool HasShown(Landers.Lander p0);

	[Register("isConsumed", "(Lcom/zalvetix/sdk/wordofmouth/Reward;)Z", "GetIsConsumed_Lcom_zalvetix_sdk_wordofmouth_Reward_Handler:Com.Zalvetix.Sdk.IPlatformInvoker, GalroVia")]
	bool IsConsumed(Wordofmouth.Reward p0);

	/// <summary>
	/// The Java return type is java.util.Set, which the binding presents as
	/// ICollection&lt;string&gt;, so the managed type does not promise the absence of duplicates
	/// that a Set gives.
	/// </summary>
	[Register("loadFiredEvents", "()Ljava/util/Set;", "GetLoadFiredEventsHandler:Com.Zalvetix.Sdk.IPlatformInvoker, GalroVia")]
	ICollection<string> LoadFiredEvents();

	/// <summary>
	/// The session ID is returned as a Java String.
	/// </summary>
	[Register("loadSessionId", "()Ljava/lang/String;", "GetLoadSessionIdHandler:Com.Zalvetix.Sdk.IPlatformInvoker, GalroVia")]
	string LoadSessionId();

	[Register("registerLanderShown", "(Lcom/zalvetix/sdk/landers/Lander;)V", "GetRegisterLanderShown_Lcom_zalvetix_sdk_landers_Lander_Handler:Com.Zalvetix.Sdk.IPlatformInvoker, GalroVia")]
	void RegisterLanderShown(Landers.Lander p0);

	/// <summary>
	/// The ICollection&lt;string&gt; argument is passed to Java as a java.util.Set. Duplicate
	/// strings in the managed collection therefore cannot appear more than once on the Java side.
	/// </summary>
	[Register("saveFiredEvents", "(Ljava/util/Set;)V", "GetSaveFiredEvents_Ljava_util_Set_Handler:Com.Zalvetix.Sdk.IPlatformInvoker, GalroVia")]
	void SaveFiredEvents(ICollection<string> p0);
}
