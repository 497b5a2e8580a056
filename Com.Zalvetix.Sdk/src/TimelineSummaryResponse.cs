/*
 * Wraps a Java response class that carries, beside its HTTP response, the latest deeplink and its
 * timestamp, two string lists (deeplinks, campaigns) and two string-to-string maps (hit and event
 * params). Managed reads call the Java getters through the static _members table by
 * "name.signature" keys and turn lists and maps into JavaList and JavaDictionary wrappers. Java
 * calls into managed overrides arrive through the cached delegates and n_ methods, which convert
 * the same values back to local JNI references. Objects can be built from an HTTP response alone
 * or from all seven values, whose JNI signature fixes their order.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Zalvetix.Sdk
{
	// Metadata.xml XPath class reference: path="/api/package[@name='com.zalvetix.sdk']/class[@name='TimelineSummaryResponse']"
	[global::Android.Runtime.Register ("com/zalvetix/sdk/TimelineSummaryResponse", DoNotGenerateAcw=true)]
	public partial class TimelineSummaryResponse : global::Java.Lang.Object, global::Com.Zalvetix.Sdk.IApiResponse {
		/// <summary>
		/// JNI class reference for com/zalvetix/sdk/TimelineSummaryResponse, shared with every
		/// invoke made by this type.
		/// </summary>
		internal new static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// The base class takes its method lookups for this instance from the table returned here.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get {
				return _members;
			}
		}

		/// <summary>
		/// The Java class reported here and the managed type in ThresholdType come from the one
		/// _members table, so they always describe this same wrapper.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps an existing Java object; transfer says whether this wrapper takes over the given
		/// reference.
		/// </summary>
		protected TimelineSummaryResponse (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// Created once for the type; the getters and both constructors resolve their Java members
		/// by "name.signature" in this table.
		/// </summary>
		static readonly JniPeerMembers _members =  new XAPeerMembers ("com/zalvetix/sdk/TimelineSummaryResponse", typeof (TimelineSummaryResponse));

		/// <summary>
		/// Cached delegate for Java calls into getCampaigns; each cb_ field below pairs with its
		/// Get...Handler in the same way and stays null until that handler first runs.
		/// </summary>
		static Delegate cb_getCampaigns;
#pragma warning disable 0169
		/// <summary>
		/// Named as the connector in the Register attribute on Campaigns; creates the delegate on
		/// first call and returns it afterwards.
		/// </summary>
		static Delegate GetGetCampaignsHandler ()
		{
			if (cb_getCampaigns == null)
				cb_getCampaigns = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetCampaigns);
			return cb_getCampaigns;
		}

		/// <summary>
		/// Java still owns native__this, hence DoNotTransfer; the managed list from the Campaigns
		/// override is turned into a Java List local reference for Java to own.
		/// </summary>
		static IntPtr n_GetCampaigns (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Zalvetix.Sdk.TimelineSummaryResponse __this = global::Java.Lang.Object.GetObject<global::Com.Zalvetix.Sdk.TimelineSummaryResponse> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return global::Android.Runtime.JavaList<string>.ToLocalJniHandle (__this.Campaigns);
		}
#pragma warning restore 0169

		static Delegate cb_getDeeplinks;
#pragma warning disable 0169
		static Delegate GetGetDeeplinksHandler ()
		{
			if (cb_getDeeplinks == null)
				cb_getDeeplinks = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetDeeplinks);
			return cb_getDeeplinks;
		}

		static IntPtr n_GetDeeplinks (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Zalvetix.Sdk.TimelineSummaryResponse __this = global::Java.Lang.Object.GetObject<global::Com.Zalvetix.Sdk.TimelineSummaryResponse> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Same path as n_GetCampaigns, for the Deeplinks list.
			return global::Android.Runtime.JavaList<string>.ToLocalJniHandle (__this.Deeplinks);
		}
#pragma warning restore 0169

		static Delegate cb_getEventParams;
#pragma warning disable 0169
		static Delegate GetGetEventParamsHandler ()
		{
			if (cb_getEventParams == null)
				cb_getEventParams = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetEventParams);
			return cb_getEventParams;
		}

		static IntPtr n_GetEventParams (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Zalvetix.Sdk.TimelineSummaryResponse __this = global::Java.Lang.Object.GetObject<global::Com.Zalvetix.Sdk.TimelineSummaryResponse> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Maps go the same way as lists, through JavaDictionary, with string keys and values.
			return global::Android.Runtime.JavaDictionary<string, string>.ToLocalJniHandle (__this.EventParams);
		}
#pragma warning restore 0169

		static Delegate cb_getHitParams;
#pragma warning disable 0169
		static Delegate GetGetHitParamsHandler ()
		{
			if (cb_getHitParams == null)
				cb_getHitParams = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetHitParams);
			return cb_getHitParams;
		}

		static IntPtr n_GetHitParams (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Zalvetix.Sdk.TimelineSummaryResponse __this = global::Java.Lang.Object.GetObject<global::Com.Zalvetix.Sdk.TimelineSummaryResponse> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return global::Android.Runtime.JavaDictionary<string, string>.ToLocalJniHandle (__this.HitParams);
		}
#pragma warning restore 0169

		static Delegate cb_getHttpResponse;
#pragma warning disable 0169
		static Delegate GetGetHttpResponseHandler ()
		{
			if (cb_getHttpResponse == null)
				cb_getHttpResponse = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetHttpResponse);
			return cb_getHttpResponse;
		}

		static IntPtr n_GetHttpResponse (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Zalvetix.Sdk.TimelineSummaryResponse __this = global::Java.Lang.Object.GetObject<global::Com.Zalvetix.Sdk.TimelineSummaryResponse> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// HttpResponse is already a Java object, so its handle is returned as a new local
			// reference without conversion.
			return JNIEnv.ToLocalJniHandle (__this.HttpResponse);
		}
#pragma warning restore 0169

		static Delegate cb_isEmpty;
#pragma warning disable 0169
		static Delegate GetIsEmptyHandler ()
		{
			if (cb_isEmpty == null)
				cb_isEmpty = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_Z) n_IsEmpty);
			return cb_isEmpty;
		}

		static bool n_IsEmpty (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Zalvetix.Sdk.TimelineSummaryResponse __this = global::Java.Lang.Object.GetObject<global::Com.Zalvetix.Sdk.TimelineSummaryResponse> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The bool needs no reference and is passed back unchanged.
			return __this.IsEmpty;
		}
#pragma warning restore 0169

		static Delegate cb_getLatestDeeplink;
#pragma warning disable 0169
		static Delegate GetGetLatestDeeplinkHandler ()
		{
			if (cb_getLatestDeeplink == null)
				cb_getLatestDeeplink = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetLatestDeeplink);
			return cb_getLatestDeeplink;
		}

		static IntPtr n_GetLatestDeeplink (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Zalvetix.Sdk.TimelineSummaryResponse __this = global::Java.Lang.Object.GetObject<global::Com.Zalvetix.Sdk.TimelineSummaryResponse> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// NewString gives Java a fresh string as a local reference, since a managed string has
			// no Java handle of its own.
			return JNIEnv.NewString (__this.LatestDeeplink);
		}
#pragma warning restore 0169

		static Delegate cb_getLatestDeeplinkTimestamp;
#pragma warning disable 0169
		static Delegate GetGetLatestDeeplinkTimestampHandler ()
		{
			if (cb_getLatestDeeplinkTimestamp == null)
				cb_getLatestDeeplinkTimestamp = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetLatestDeeplinkTimestamp);
			return cb_getLatestDeeplinkTimestamp;
		}

		static IntPtr n_GetLatestDeeplinkTimestamp (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Zalvetix.Sdk.TimelineSummaryResponse __this = global::Java.Lang.Object.GetObject<global::Com.Zalvetix.Sdk.TimelineSummaryResponse> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The timestamp is a boxed java.lang.Long object, not a primitive long, so it goes
			// back as an object reference like HttpResponse.
			return JNIEnv.ToLocalJniHandle (__this.LatestDeeplinkTimestamp);
		}
#pragma warning restore 0169

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.zalvetix.sdk']/class[@name='TimelineSummaryResponse']/constructor[@name='TimelineSummaryResponse' and count(parameter)=1 and parameter[1][@type='com.zalvetix.sdk.http.HttpResponse']]"
		[Register (".ctor", "(Lcom/zalvetix/sdk/http/HttpResponse;)V", "")]
		public unsafe TimelineSummaryResponse (global::Com.Zalvetix.Sdk.Http.HttpResponse httpResponse) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A non-zero handle means the object is already bound to a Java instance, so no second
			// one is created.
			if (Handle != IntPtr.Zero)
				return;

			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A null httpResponse is passed as IntPtr.Zero, a Java null.
				__args [0] = new JniArgumentValue ((httpResponse == null) ? IntPtr.Zero : ((global::Java.Lang.Object) httpResponse).Handle);
				var __r = _members.InstanceMethods.StartCreateInstance ("(Lcom/zalvetix/sdk/http/HttpResponse;)V", this.GetType (), __args);
				// Setting the handle between the two calls binds the wrapper to the new object
				// before FinishCreateInstance; TransferLocalRef hands it the local reference to
				// release.
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Lcom/zalvetix/sdk/http/HttpResponse;)V", this, __args);
			} finally {
				// Keeps httpResponse reachable until the Java call is done so its handle in __args
				// stays valid.
				global::System.GC.KeepAlive (httpResponse);
			}
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.zalvetix.sdk']/class[@name='TimelineSummaryResponse']/constructor[@name='TimelineSummaryResponse' and count(parameter)=7 and parameter[1][@type='com.zalvetix.sdk.http.HttpResponse'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='java.lang.Long'] and parameter[4][@type='java.util.List&lt;java.lang.String&gt;'] and parameter[5][@type='java.util.List&lt;java.lang.String&gt;'] and parameter[6][@type='java.util.Map&lt;java.lang.String, java.lang.String&gt;'] and parameter[7][@type='java.util.Map&lt;java.lang.String, java.lang.String&gt;']]"
		[Register (".ctor", "(Lcom/zalvetix/sdk/http/HttpResponse;Ljava/lang/String;Ljava/lang/Long;Ljava/util/List;Ljava/util/List;Ljava/util/Map;Ljava/util/Map;)V", "")]
		public unsafe TimelineSummaryResponse (global::Com.Zalvetix.Sdk.Http.HttpResponse httpResponse, string latestDeeplink, global::Java.Lang.Long latestDeeplinkTimestamp, global::System.Collections.Generic.IList<string>? deeplinks, global::System.Collections.Generic.IList<string>? campaigns, global::System.Collections.Generic.IDictionary<string, string>? hitParams, global::System.Collections.Generic.IDictionary<string, string>? eventParams) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Checked before any conversion, so an already bound object creates no local
			// references it would have to free.
			if (Handle != IntPtr.Zero)
				return;

			// These five values have no Java handle of their own, so each gets a new local
			// reference here, before the try; the finally block deletes every one of them.
			IntPtr native_latestDeeplink = JNIEnv.NewString (latestDeeplink);
			// Each list or map is converted into a Java collection local reference.
			IntPtr native_deeplinks = global::Android.Runtime.JavaList<string>.ToLocalJniHandle (deeplinks);
			IntPtr native_campaigns = global::Android.Runtime.JavaList<string>.ToLocalJniHandle (campaigns);
			IntPtr native_hitParams = global::Android.Runtime.JavaDictionary<string, string>.ToLocalJniHandle (hitParams);
			IntPtr native_eventParams = global::Android.Runtime.JavaDictionary<string, string>.ToLocalJniHandle (eventParams);
			try {
				// Seven slots follow the JNI signature order: slot 0 is httpResponse, 1 the
				// deeplink string, 2 the timestamp Long, 3 and 4 the deeplinks and campaigns
				// lists, 5 and 6 the hit and event maps. Swapping two same-typed arguments, such
				// as slots 3 and 4, would still match the signature but put each list in the
				// other's place.
				JniArgumentValue* __args = stackalloc JniArgumentValue [7];
				__args [0] = new JniArgumentValue ((httpResponse == null) ? IntPtr.Zero : ((global::Java.Lang.Object) httpResponse).Handle);
				__args [1] = new JniArgumentValue (native_latestDeeplink);
				// Like httpResponse, a Long already wraps a Java object, so its own handle is
				// passed and not converted; null goes as IntPtr.Zero.
				__args [2] = new JniArgumentValue ((latestDeeplinkTimestamp == null) ? IntPtr.Zero : ((global::Java.Lang.Object) latestDeeplinkTimestamp).Handle);
				__args [3] = new JniArgumentValue (native_deeplinks);
				__args [4] = new JniArgumentValue (native_campaigns);
				__args [5] = new JniArgumentValue (native_hitParams);
				__args [6] = new JniArgumentValue (native_eventParams);
				var __r = _members.InstanceMethods.StartCreateInstance ("(Lcom/zalvetix/sdk/http/HttpResponse;Ljava/lang/String;Ljava/lang/Long;Ljava/util/List;Ljava/util/List;Ljava/util/Map;Ljava/util/Map;)V", this.GetType (), __args);
				// Same order as the one-argument constructor: handle set between start and finish.
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Lcom/zalvetix/sdk/http/HttpResponse;Ljava/lang/String;Ljava/lang/Long;Ljava/util/List;Ljava/util/List;Ljava/util/Map;Ljava/util/Map;)V", this, __args);
			} finally {
				// Only the five references made above are deleted; httpResponse and
				// latestDeeplinkTimestamp keep their handles because this constructor did not
				// create them.
				JNIEnv.DeleteLocalRef (native_latestDeeplink);
				JNIEnv.DeleteLocalRef (native_deeplinks);
				JNIEnv.DeleteLocalRef (native_campaigns);
				JNIEnv.DeleteLocalRef (native_hitParams);
				JNIEnv.DeleteLocalRef (native_eventParams);
				// Keeps the managed arguments reachable until the Java constructor has returned.
				global::System.GC.KeepAlive (httpResponse);
				global::System.GC.KeepAlive (latestDeeplinkTimestamp);
				global::System.GC.KeepAlive (deeplinks);
				global::System.GC.KeepAlive (campaigns);
				global::System.GC.KeepAlive (hitParams);
				global::System.GC.KeepAlive (eventParams);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.zalvetix.sdk']/class[@name='TimelineSummaryResponse']/method[@name='getCampaigns' and count(parameter)=0]"
		public virtual unsafe global::System.Collections.Generic.IList<string> Campaigns {
			[Register ("getCampaigns", "()Ljava/util/List;", "GetGetCampaignsHandler")]
			get {
				// FromJniHandle wraps the returned Java List as an IList<string>; TransferLocalRef
				// makes the wrapper own the local reference.
				return global::Android.Runtime.JavaList<string>.FromJniHandle (_members.InstanceMethods.InvokeVirtualObjectMethod ("getCampaigns.()Ljava/util/List;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.zalvetix.sdk']/class[@name='TimelineSummaryResponse']/method[@name='getDeeplinks' and count(parameter)=0]"
		public virtual unsafe global::System.Collections.Generic.IList<string> Deeplinks {
			[Register ("getDeeplinks", "()Ljava/util/List;", "GetGetDeeplinksHandler")]
			get {
				// Same conversion as Campaigns, for getDeeplinks.
				return global::Android.Runtime.JavaList<string>.FromJniHandle (_members.InstanceMethods.InvokeVirtualObjectMethod ("getDeeplinks.()Ljava/util/List;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.zalvetix.sdk']/class[@name='TimelineSummaryResponse']/method[@name='getEventParams' and count(parameter)=0]"
		public virtual unsafe global::System.Collections.Generic.IDictionary<string, string> EventParams {
			[Register ("getEventParams", "()Ljava/util/Map;", "GetGetEventParamsHandler")]
			get {
				// The Java Map comes back as an IDictionary<string, string> wrapper that owns its
				// local reference.
				return global::Android.Runtime.JavaDictionary<string, string>.FromJniHandle (_members.InstanceMethods.InvokeVirtualObjectMethod ("getEventParams.()Ljava/util/Map;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.zalvetix.sdk']/class[@name='TimelineSummaryResponse']/method[@name='getHitParams' and count(parameter)=0]"
		public virtual unsafe global::System.Collections.Generic.IDictionary<string, string> HitParams {
			[Register ("getHitParams", "()Ljava/util/Map;", "GetGetHitParamsHandler")]
			get {
				// Same conversion as EventParams, for getHitParams.
				return global::Android.Runtime.JavaDictionary<string, string>.FromJniHandle (_members.InstanceMethods.InvokeVirtualObjectMethod ("getHitParams.()Ljava/util/Map;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.zalvetix.sdk']/class[@name='TimelineSummaryResponse']/method[@name='getHttpResponse' and count(parameter)=0]"
		public virtual unsafe global::Com.Zalvetix.Sdk.Http.HttpResponse HttpResponse {
			[Register ("getHttpResponse", "()Lcom/zalvetix/sdk/http/HttpResponse;", "GetGetHttpResponseHandler")]
			get {
				// Invoked virtually, so a Java-side override of getHttpResponse is the one called.
				return global::Java.Lang.Object.GetObject<global::Com.Zalvetix.Sdk.Http.HttpResponse> (_members.InstanceMethods.InvokeVirtualObjectMethod ("getHttpResponse.()Lcom/zalvetix/sdk/http/HttpResponse;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.zalvetix.sdk']/class[@name='TimelineSummaryResponse']/method[@name='isEmpty' and count(parameter)=0]"
		public virtual unsafe bool IsEmpty {
			[Register ("isEmpty", "()Z", "GetIsEmptyHandler")]
			get {
				// The boolean result maps straight to bool with nothing to release.
				var __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod ("isEmpty.()Z", this, null);
				return __rm;
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.zalvetix.sdk']/class[@name='TimelineSummaryResponse']/method[@name='getLatestDeeplink' and count(parameter)=0]"
		public virtual unsafe string LatestDeeplink {
			[Register ("getLatestDeeplink", "()Ljava/lang/String;", "GetGetLatestDeeplinkHandler")]
			get {
				// GetString copies the Java string into a managed one and releases the local
				// reference.
				return JNIEnv.GetString (_members.InstanceMethods.InvokeVirtualObjectMethod ("getLatestDeeplink.()Ljava/lang/String;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.zalvetix.sdk']/class[@name='TimelineSummaryResponse']/method[@name='getLatestDeeplinkTimestamp' and count(parameter)=0]"
		public virtual unsafe global::Java.Lang.Long LatestDeeplinkTimestamp {
			[Register ("getLatestDeeplinkTimestamp", "()Ljava/lang/Long;", "GetGetLatestDeeplinkTimestampHandler")]
			get {
				// Returned as a Java.Lang.Long wrapper, not a long; call LongValue on it to get
				// the number.
				return global::Java.Lang.Object.GetObject<global::Java.Lang.Long> (_members.InstanceMethods.InvokeVirtualObjectMethod ("getLatestDeeplinkTimestamp.()Ljava/lang/Long;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

	}
}
