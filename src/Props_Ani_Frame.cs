/*
 * Swaps a renderer's texture so the eyes look right or left and blink, looping until the object is
 * disabled. Each blink shows the open texture for 0.3 seconds and then the closed one for 0.3
 * seconds. One full pass is four 2-second holds plus 14 blinks, which comes to 16.4 seconds.
 */
using UnityEngine;
using System.Collections;

public class Props_Ani_Frame : MonoBehaviour {
	public Texture2D eyeRight;
	public Texture2D eyeLeft;
	public Texture2D eyeClose;

	/// <summary>
	/// Unity stops coroutines when the object is disabled, so each enable starts the cycle over
	/// from the right-looking pose.
	/// </summary>
	void OnEnable(){
		StartCoroutine(EyeAnimation());
	}

	IEnumerator EyeAnimation(){
		var mat = gameObject.GetComponent<Renderer>().material;

		while(true){
			mat.mainTexture = eyeRight;
			yield return new WaitForSeconds(2);
			for(int i=0;i<5;i++){
				mat.mainTexture = eyeRight;
				yield return new WaitForSeconds(0.3f);
				mat.mainTexture = eyeClose;
				yield return new WaitForSeconds(0.3f);
			}

			mat.mainTexture = eyeLeft;
			yield return new WaitForSeconds(2);
			for(int i=0;i<3;i++){
				mat.mainTexture = eyeLeft;
				yield return new WaitForSeconds(0.3f);
				mat.mainTexture = eyeClose;
				yield return new WaitForSeconds(0.3f);
			}

			mat.mainTexture = eyeRight;
			yield return new WaitForSeconds(2);
			for(int i=0;i<2;i++){
				mat.mainTexture = eyeRight;
				yield return new WaitForSeconds(0.3f);
				mat.mainTexture = eyeClose;
				yield return new WaitForSeconds(0.3f);
			}

			mat.mainTexture = eyeLeft;
			yield return new WaitForSeconds(2);
			for(int i=0;i<4;i++){
				mat.mainTexture = eyeLeft;
				yield return new WaitForSeconds(0.3f);
				mat.mainTexture = eyeClose;
				yield return new WaitForSeconds(0.3f);
			}
		}
	}
}
