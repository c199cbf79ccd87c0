using UnityEngine;

public class IAPScript {

	public IAPScript () {
	}

	public void SetGameObjectNameForIAP(string gameObjectName){
		#if UNITY_ANDROID||UNITY_IPHONE
		if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android) {
			IapAdapter.getInstance ().setGameObjectName (gameObjectName);
		}

		#endif
	}

	public void GetIAPInfoById(string productId){
		if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android) {

		}
	}

	public void CheckIAP(){
		#if UNITY_ANDROID||UNITY_IPHONE
		if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android) {
			IapAdapter.getInstance ().checkIAP();
		}
		#endif
	}

	public void UseRedemptionCode(string code){
		#if UNITY_ANDROID||UNITY_IPHONE
		if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android) {
			IapAdapter.getInstance ().UseRedemptionCode (code);
		}
		#endif
	}

	public void CopyToClip(string msg){
		#if UNITY_ANDROID||UNITY_IPHONE
		if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android) {
			IapAdapter.getInstance ().CopyToClip (msg);
		}
		#endif
	}

	public bool SwitchState(string switchName){
		bool res = false;

		#if UNITY_ANDROID||UNITY_IPHONE
		if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android) {
			res = IapAdapter.getInstance ().SwitchState (switchName);
		}
		#endif

		return res;
	}

	public bool GoWechat(){
		bool res = false;

		#if UNITY_ANDROID||UNITY_IPHONE
		if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android) {
			res = IapAdapter.getInstance ().GoWechat ();
		}
		#endif

		return res;
	}

	public void PurchaseById(string productId,SkuType skuType,int price=1,string productName="",string productDesc=""){
		
		#if UNITY_ANDROID||UNITY_IPHONE
		if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android) {
			string skuTypeStr = skuType == SkuType.Managed?"Managed":"Unmanaged";
			IapAdapter.getInstance ().purchase (productId, skuTypeStr, price, productName, productDesc);

		}
		#endif
	}

	public void RestorePurchaseById(string productId){
		#if UNITY_ANDROID
		if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android) {
			IapAdapter.getInstance ().restore ();
		}
		#endif
	}


	public void RestoreAllPurchases(){
		#if UNITY_ANDROID
		if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android) {
			IapAdapter.getInstance ().restore ();
		}
		#endif
	}

	public void query(){
		#if UNITY_ANDROID
		if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android) {
			IapAdapter.getInstance ().query ();
		}
		#endif
	}
}
