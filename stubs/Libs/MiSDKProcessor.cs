// Stand-in for the Xiaomi store SDK billing script (MiSDKProcessor): no store here, so a purchase answers unpaid. Not the real SDK.
using UnityEngine;

public class MiSDKProcessor : MonoBehaviour {
	static bool answerPaid;

	// For tests only: no game code calls this. It makes the next Billing call answer paid (one purchase per call).
	public static void AnswerPaidForTest(bool paid) { answerPaid = paid; }

	public void Billing(int chapter) {
		if (!answerPaid) {
			Debug.Log("MiSDK: billing chapter " + chapter + ": unpaid");
			return;
		}
		answerPaid = false;
		Debug.Log("MiSDK: billing chapter " + chapter + ": paid");
		// The SDK's success callback, received by the game's GameManager.
		GameObject.Find("Manager_Game").SendMessage("OnBillingSuccess", chapter.ToString());
	}
}
