using Android.Runtime;


namespace Com.Zalvetix.Sdk.Http
{
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.zalvetix.sdk.http']/interface[@name='HttpClient']"
	[Register ("com/zalvetix/sdk/http/HttpClient", "", "Com.Zalvetix.Sdk.Http.IHttpClientInvoker")]
	public partial interface IHttpClient : global::Java.IO.ICloseable
	{
		// Metadata.xml XPath method reference: path="/api/package[@name='com.zalvetix.sdk.http']/interface[@name='HttpClient']/method[@name='sendRequest' and count(parameter)=1 and parameter[1][@type='com.zalvetix.sdk.http.HttpRequest']]"
		[Register ("sendRequest", "(Lcom/zalvetix/sdk/http/HttpRequest;)Lcom/zalvetix/sdk/http/HttpResponse;", "GetSendRequest_Lcom_zalvetix_sdk_http_HttpRequest_Handler:Com.Zalvetix.Sdk.Http.IHttpClientInvoker, GalroVia")]
		Com.Zalvetix.Sdk.Http.HttpResponse SendRequest (Com.Zalvetix.Sdk.Http.HttpRequest p0);

	}
}
