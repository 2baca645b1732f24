/*
 * Flies collected-tile icons from a world position to the target panel's first count label. The
 * icons come from a pool of 100 inactive copies built in Start. Each AnimateCollectionTile call
 * lowers GameManager's AnimatingTargetCounter exactly once, whether it skips because the target is
 * complete, finds the pool exhausted, or finishes the flight and adds 1 to the panel count.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CollectionFX : MonoBehaviour {

	public static CollectionFX Instance { get; private set; }

	void Awake() {
		Instance = this;
	}
	[SerializeField]
	private GameObject CollectionObj;
	private List<GameObject> CollectionPool;
	private int PoolSize = 100;
	[SerializeField]
	private AnimationCurve FlyingScaleCurve;
	[SerializeField]
	private AnimationCurve AlphaCurve;
	
	// Use this for initialization
	void Start () {
		CreatePool();
	}
	
	void CreatePool(){
		CollectionPool = new List<GameObject>();
		for (int i = 0; i < PoolSize; i++) {
			GameObject tGO = (GameObject)Instantiate(CollectionObj);
			tGO.transform.parent = this.gameObject.transform;
			tGO.transform.localScale = Vector3.one;
			tGO.SetActive(false);
			CollectionPool.Add(tGO);
		}
	}

	/// <summary>
	/// Returns the first inactive pooled object, or null when all 100 are active.
	/// </summary>
	GameObject FindFXObj(){
		for(int i=0;i<CollectionPool.Count;i++){
			if(!CollectionPool[i].activeInHierarchy){
				return CollectionPool[i];
			}
		}
		Core.Debug.LogWarning("POOL IS FULL");
		return null;
	}

	public IEnumerator AnimateCollectionTile(int cValue, Vector3 from, float delay){
		TargetPanel panel = LevelManager.Instance.TargetPanel;
		if(!panel.TargetCompleted){
			GameObject FXobj = FindFXObj();
			if(FXobj==null){
				Core.Debug.LogWarning("COLLECTION POOL IS EMPTY!");
				GameManager.Instance.AnimatingTargetCounter--;
				yield break;
			}
			float t=0;
			// The delay causes no wait here; it lengthens the flight, so a delay of 0.4 gives 1.2
			// s.
			float seconds = 1f+delay/2;
			Vector3 to = panel.TargetCountLabel[0].transform.position;
			Vector3 savedScale = FXobj.transform.localScale;
			FXobj.SetActive(true);
			// Values outside 0–3 keep whatever sprite the pooled object last showed.
			switch(cValue){
			case 0:
				FXobj.GetComponent<UISprite>().spriteName = "TargetIcon01";
				break;
			case 1:
				FXobj.GetComponent<UISprite>().spriteName = "TargetIcon02";
				break;
			case 2:
				FXobj.GetComponent<UISprite>().spriteName = "TargetIcon03";
				break;
			case 3:
				FXobj.GetComponent<UISprite>().spriteName = "TargetIcon04";
				break;
			}
			UISprite icon = FXobj.GetComponent<UISprite>();
			AnimationCurve curve = AnimationCurvesList.Instance.FlyingCollectionFXPos;
			while(t<=1){
				t+=Time.deltaTime/seconds;
				FXobj.transform.position = Vector3.Lerp(from,to,curve.Evaluate(t));
				FXobj.transform.localScale =  Vector3.Lerp(savedScale,savedScale*1.5f,FlyingScaleCurve.Evaluate(t));
				icon.alpha =  AlphaCurve.Evaluate(t);
				yield return null;
			}

			// Deactivating the object returns it to the pool before the count is updated.
			FXobj.SetActive(false);
			panel.UpdateTargetCount(1);
			SoundManager.Instance.PlaySfx(SoundManager.Clips.TileCollection, false, SoundManager.Sources.SFX);
		}
		GameManager.Instance.AnimatingTargetCounter--;
	}
}
