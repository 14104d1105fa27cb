// Stand-in for the Migu store SDK wrapper (MiguSDKBilling): logs which store screen it would show. Not the real SDK.
using UnityEngine;

public class MiguSDKBilling {
	public static readonly MiguSDKBilling instance = new MiguSDKBilling();

	public void ExitWithUI() { Debug.Log("MiguSDK: exit dialog"); }

	public void ShowAboutUs() { Debug.Log("MiguSDK: about us page"); }

	public void ShowMoreGames() { Debug.Log("MiguSDK: more games page"); }
}
