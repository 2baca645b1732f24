/*
 * Builds a pool of ten inactive FeedbackNumber copies in Start and hands out a free one on
 * request.
 */
using UnityEngine;
using System.Collections.Generic;


public class FeedbackFX : MonoBehaviour {


	public FeedbackNumber FeedbackNumberOBJ;
	private List<GameObject> CollectionPool;
	private int PoolSize = 10;

	void Start () {
		CreatePool();
	}
	
	void CreatePool(){
		CollectionPool = new List<GameObject>();
		for (int i = 0; i < PoolSize; i++) {
			GameObject tGO = (GameObject)Instantiate(FeedbackNumberOBJ.gameObject);
			tGO.transform.parent = this.gameObject.transform;
			tGO.transform.localScale = Vector3.one;
			tGO.SetActive(false);
			CollectionPool.Add(tGO);
		}

	}
	
	/// <summary>
	/// An object counts as free only when its inUse flag is false and it is inactive; the method
	/// returns null when all ten are taken.
	/// </summary>
	public GameObject FindFXObj(){
		for(int i=0;i<CollectionPool.Count;i++){
			if(!CollectionPool[i].GetComponent<FeedbackNumber>().inUse && !CollectionPool[i].activeInHierarchy){
				return CollectionPool[i];
			}
		}
		Debug.LogWarning("POOL IS FULL");
		return null;
	}
}
