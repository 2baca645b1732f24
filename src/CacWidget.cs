/*
 * Attaches an empty Unity behaviour with no startup or per-frame work.
 */
using UnityEngine;

public class CacWidget : MonoBehaviour {
	void Start () {
	
	}

	void Update () {
	
	}
}
