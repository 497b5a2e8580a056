using Android.Runtime;


namespace Com.Zalvetix.Sdk.Landers
{
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.zalvetix.sdk.landers']/interface[@name='ILanderDelegate']"
	[Register ("com/zalvetix/sdk/landers/ILanderDelegate", "", "Com.Zalvetix.Sdk.Landers.ILanderDelegateInvoker")]
	public partial interface ILanderDelegate : IJavaObject
	{
		// Metadata.xml XPath method reference: path="/api/package[@name='com.zalvetix.sdk.landers']/interface[@name='ILanderDelegate']/method[@name='dismissedLander' and count(parameter)=0]"
		[Register ("dismissedLander", "()V", "GetDismissedLanderHandler:Com.Zalvetix.Sdk.Landers.ILanderDelegateInvoker, GalroVia")]
		void DismissedLander ();

		// Metadata.xml XPath method reference: path="/api/package[@name='com.zalvetix.sdk.landers']/interface[@name='ILanderDelegate']/method[@name='showedLander' and count(parameter)=1 and parameter[1][@type='com.zalvetix.sdk.landers.Lander']]"
		[Register ("showedLander", "(Lcom/zalvetix/sdk/landers/Lander;)V", "GetShowedLander_Lcom_zalvetix_sdk_landers_Lander_Handler:Com.Zalvetix.Sdk.Landers.ILanderDelegateInvoker, GalroVia")]
		void ShowedLander (Com.Zalvetix.Sdk.Landers.Lander p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.zalvetix.sdk.landers']/interface[@name='ILanderDelegate']/method[@name='submittedLander' and count(parameter)=0]"
		[Register ("submittedLander", "()V", "GetSubmittedLanderHandler:Com.Zalvetix.Sdk.Landers.ILanderDelegateInvoker, GalroVia")]
		void SubmittedLander ();

	}
}
