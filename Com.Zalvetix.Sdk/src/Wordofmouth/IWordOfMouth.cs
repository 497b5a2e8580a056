using Android.Runtime;


namespace Com.Zalvetix.Sdk.Wordofmouth
{
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.zalvetix.sdk.wordofmouth']/interface[@name='WordOfMouth']"
	[Register ("com/zalvetix/sdk/wordofmouth/WordOfMouth", "", "Com.Zalvetix.Sdk.Wordofmouth.IWordOfMouthInvoker")]
	public partial interface IWordOfMouth : IJavaObject
	{
		// Metadata.xml XPath method reference: path="/api/package[@name='com.zalvetix.sdk.wordofmouth']/interface[@name='WordOfMouth']/method[@name='consumeReward' and count(parameter)=1 and parameter[1][@type='com.zalvetix.sdk.wordofmouth.Reward']]"
		[Register ("consumeReward", "(Lcom/zalvetix/sdk/wordofmouth/Reward;)V", "GetConsumeReward_Lcom_zalvetix_sdk_wordofmouth_Reward_Handler:Com.Zalvetix.Sdk.Wordofmouth.IWordOfMouthInvoker, GalroVia")]
		void ConsumeReward (Com.Zalvetix.Sdk.Wordofmouth.Reward p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.zalvetix.sdk.wordofmouth']/interface[@name='WordOfMouth']/method[@name='isConsumed' and count(parameter)=1 and parameter[1][@type='com.zalvetix.sdk.wordofmouth.Reward']]"
		[Register ("isConsumed", "(Lcom/zalvetix/sdk/wordofmouth/Reward;)Z", "GetIsConsumed_Lcom_zalvetix_sdk_wordofmouth_Reward_Handler:Com.Zalvetix.Sdk.Wordofmouth.IWordOfMouthInvoker, GalroVia")]
		bool IsConsumed (Com.Zalvetix.Sdk.Wordofmouth.Reward p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.zalvetix.sdk.wordofmouth']/interface[@name='WordOfMouth']/method[@name='showOffer' and count(parameter)=3 and parameter[1][@type='android.app.Activity'] and parameter[2][@type='android.view.View'] and parameter[3][@type='com.zalvetix.sdk.wordofmouth.Offer']]"
		[Register ("showOffer", "(Landroid/app/Activity;Landroid/view/View;Lcom/zalvetix/sdk/wordofmouth/Offer;)V", "GetShowOffer_Landroid_app_Activity_Landroid_view_View_Lcom_zalvetix_sdk_wordofmouth_Offer_Handler:Com.Zalvetix.Sdk.Wordofmouth.IWordOfMouthInvoker, GalroVia")]
		void ShowOffer (global::Android.App.Activity p0, global::Android.Views.View p1, Com.Zalvetix.Sdk.Wordofmouth.Offer p2);

	}
}
