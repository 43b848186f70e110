// Stands in for the in-app billing plugin (IABAndroid and its event listener): a purchase answers cancelled, unpaid.
using System;
using UnityEngine;

public static class IABAndroid
{
	// For tests only: when a test sets it, the next purchase (here or on the store bridge) answers paid with this value, once.
	// Null, the default, answers cancelled. Nothing in the game or the start sets it.
	public static string TestPurchaseResult;
	internal static string TakePaid() { string paid = TestPurchaseResult; TestPurchaseResult = null; return paid; }

	public static void init(string publicKey) { }

	// Answers at once through the scene's object named IABAndroidEventListener, as the plugin's messages do.
	public static void purchaseProduct(string productId)
	{
		GameObject go = GameObject.Find("IABAndroidEventListener");
		IABAndroidEventListener listener = go == null ? null : go.GetComponent<IABAndroidEventListener>();
		if (listener == null) return;
		string paid = TakePaid();
		Action<string> receiver = paid != null ? listener.m_success : listener.m_cancel;
		if (receiver != null) receiver(paid ?? productId);
	}
}

public class IABAndroidEventListener : MonoBehaviour
{
	internal Action<string> m_success, m_cancel;

	public void setReceiver_success(Action<string> receiver) { m_success = receiver; }
	public void setReceiver_error(Action<string> receiver) { } // never called: a purchase answers paid or cancelled
	public void setReceiver_cancel(Action<string> receiver) { m_cancel = receiver; }
}
