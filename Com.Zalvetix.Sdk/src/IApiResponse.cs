/*
 * Binds the Java ApiResponse interface, whose single getter returns the underlying
 * Http.HttpResponse.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Zalvetix.Sdk;

[Register("com/zalvetix/sdk/ApiResponse", "", "Com.Zalvetix.Sdk.IApiResponseInvoker")]
public interface IApiResponse : IJavaObject, IDisposable, IJavaPeerable
{
	Http.HttpResponse HttpResponse
	{
		[Register("getHttpResponse", "()Lcom/zalvetix/sdk/http/HttpResponse;", "GetGetHttpResponseHandler:Com.Zalvetix.Sdk.IApiResponseInvoker, GalroVia")]
		get;
	}
}
