using System;
using Android.Runtime;


namespace Com.Zalvetix.Sdk.Http
{

	// Metadata.xml XPath interface reference: path="/api/package[@name='com.zalvetix.sdk.http']/interface[@name='RequestBody']"
	[Register ("com/zalvetix/sdk/http/RequestBody", "", "Com.Zalvetix.Sdk.Http.IRequestBodyInvoker")]
	public partial interface IRequestBody : IJavaObject
	{
		// Metadata.xml XPath method reference: path="/api/package[@name='com.zalvetix.sdk.http']/interface[@name='RequestBody']/method[@name='contentType' and count(parameter)=0]"
		[Register ("contentType", "()Ljava/lang/String;", "GetContentTypeHandler:Com.Zalvetix.Sdk.Http.IRequestBodyInvoker, GalroVia")]
		string ContentType ();

		// Metadata.xml XPath method reference: path="/api/package[@name='com.zalvetix.sdk.http']/interface[@name='RequestBody']/method[@name='toBytes' and count(parameter)=0]"
		[Register ("toBytes", "()[B", "GetToBytesHandler:Com.Zalvetix.Sdk.Http.IRequestBodyInvoker, GalroVia")]
		byte[] ToBytes ();

	}
}
