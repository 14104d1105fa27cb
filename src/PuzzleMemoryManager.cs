/*
 * Runs the memory puzzle: lays out a 4 by 4 board of distinct pictures, picks a sequence of target
 * pictures from that board, and checks each card the player turns up against the next target.
 * Cards call CheckSussess. A right pick moves the highlight along, and either finishing the
 * sequence or running out of retries builds a new board through Reset.
 */
using UnityEngine;

public class PuzzleMemoryManager : MonoBehaviour {

	static private PuzzleMemoryManager _instance;

	public GameObject objMemory;
	public GameObject objCollect;

	public UILabel labelRetry;

	private SpriteCollection spriteCollection;

	private string spritepath = "Atlas/png/";
	private string spriteCollectionName = "puzzle_memory";

	private readonly int MaxSuffleNum = 20;

	private int screenWidth;
	private int screenBoder = 40;

	private int memoryNum;
	private int retryNum;

	private int[] suffleNumberArray;
	private int[] collectNumberArray;

	private int[,] boardArray;
	private float viewTime;

	private GameObject[] collectGameObjectArray;

	private int checkCount;

	static public PuzzleMemoryManager instance {
		get {
			if(_instance == null)
				_instance = FindObjectOfType(typeof(PuzzleMemoryManager)) as PuzzleMemoryManager;
			
			return _instance;       
		}
	}

	// Use this for initialization
	void Start () {
		spriteCollection = new SpriteCollection(spritepath + spriteCollectionName);

		UIRoot root = NGUITools.FindInParents<UIRoot>(gameObject);
		// Converts the screen width to NGUI units: with activeHeight 1280 on a 720 by 1280 screen
		// the ratio is 1 and screenWidth is 720.
		float pixelSizeAdjustment = (float)root.activeHeight / Screen.height;
		screenWidth = (int)Mathf.Ceil(Screen.width * pixelSizeAdjustment);
		
		suffleNumberArray = new int[MaxSuffleNum];
		
		for (int i = 0; i < MaxSuffleNum; i++) {
			suffleNumberArray[i] = i;
		}

		Reset(4, 2, 4, 4);
	}

	void Reset(int size, int num, int retrynum, int time) {
		int total = size * size;

		// Only logs; the board is still built.
		if(total < num) {
			Debug.LogError("찾을려 하는 그림의 갯수가 더 많습니다.");
		}

		ClearChild();

		SuffleNumber();

		boardArray = new int[size, size];
		viewTime = time;
		retryNum = retrynum;

		checkCount = 0;

		int count = 0;
		for(int y = 0; y < size; y++) {
			for(int x = 0; x < size; x++) {
				// The board takes the first size*size of the 20 shuffled numbers, so no picture
				// repeats; sprite number 20 is the shared card back.
				boardArray[x, y] = suffleNumberArray[count++];
			
				GameObject memory = NGUITools.AddChild(gameObject, objMemory);
				memory.GetComponent<PuzzleMemory>().SetSprite(x, y, boardArray[x,y], size, viewTime, screenWidth, screenBoder,
				                                              spriteCollection.GetSprite (spriteCollectionName + "_" + boardArray[x,y]), spriteCollection.GetSprite (spriteCollectionName + "_" + MaxSuffleNum));
			}
		}

		MakeCollect(num, total);

		labelRetry.text = "X " + retryNum;
	}

	void ClearChild() {
		Transform[] myTransform = gameObject.GetComponentsInChildren<Transform> ();
		
		foreach (Transform tran in myTransform) {
			// IsChildOf is true for the transform itself, so every descendant is destroyed while
			// this object stays.
			if(gameObject.transform.IsChildOf(tran) == false) {
				Destroy(tran.gameObject);
			}
		}
	}

	void MakeCollect(int num, int total) {
		memoryNum = num;
		collectNumberArray = new int[memoryNum];
		collectGameObjectArray = new GameObject[memoryNum];

		int[] collectArray = new int[total];

		for (int i = 0; i < total; i++) {
			collectArray[i] = suffleNumberArray[i];
		}

		// Targets come from a reshuffled copy of the board's numbers, so each target is on the
		// board and none repeats.
		for (int i = 0; i < total * 4; i++) {
			int aIndex = Random.Range(0,total);
			int bIndex = Random.Range(0,total);
			
			int temp = collectArray[aIndex];
			collectArray[aIndex] = collectArray[bIndex];
			collectArray[bIndex] = temp;
		}

		for (int i = 0; i < memoryNum; i++) {
			collectNumberArray[i] = collectArray[i];

			GameObject collect = NGUITools.AddChild(gameObject, objCollect);

			collect.GetComponent<PuzzleMemoryCollect>().SetSprite(i, memoryNum, screenWidth, 
			                                    spriteCollection.GetSprite(spriteCollectionName + "_" + collectNumberArray[i]));

			collectGameObjectArray[i] = collect;
		}
		
		// The first target is enlarged to mark it as the next one to find.
		collectGameObjectArray[0].transform.localScale = new Vector3 (1.2f, 1.2f, 1);
	}

	private void SuffleNumber(int count = 100) {
		for (int i = 0; i < count; i++) {
			int aIndex = Random.Range(0,MaxSuffleNum);
			int bIndex = Random.Range(0,MaxSuffleNum);
			
			int temp = suffleNumberArray[aIndex];
			suffleNumberArray[aIndex] = suffleNumberArray[bIndex];
			suffleNumberArray[bIndex] = temp;
		}
	}

	public bool CheckSussess(int num) {
		Debug.Log ("Press Num : " + num);

		// Targets must be found in order; only the one at checkCount counts as correct.
		if(collectNumberArray[checkCount] == num) {
			Debug.Log ("Check OK");

			checkCount++;

			if(checkCount >= memoryNum) {
				Debug.LogError ("Success");
				Reset (4, 4, 1, 4);
			}
			else {
				collectGameObjectArray[checkCount - 1].transform.localScale = new Vector3 (1f, 1f, 1);
				collectGameObjectArray[checkCount].transform.localScale = new Vector3 (1.2f, 1.2f, 1);
			}

			return true;
		}

		Debug.Log ("Check Not OK");

		// With retrynum 4 the fifth miss drives retryNum to -1 and rebuilds the board.
		retryNum--;

		labelRetry.text = "X " + retryNum;

		if(retryNum < 0) {
			Debug.LogError ("Fail");
			Reset (4, 4, 1, 4);
		}

		return false;
	}
}
