/*
 * Sets every label to one random entry from RandomNamesArray at Start, re-rolling once per array
 * entry.
 */
using UnityEngine;

public class RandomNames : MonoBehaviour {
	
	[SerializeField] UILabel[] Labels;
	[SerializeField] string[] RandomNamesArray;
	
	void Start () {
		RandomizeLabel ();
	}
	
	void RandomizeLabel() {
		for (int i = 0; i < RandomNamesArray.Length ; i++) {
			string text = RandomNamesArray[Random.Range(0, RandomNamesArray.Length)];
			for (int j = 0; j < Labels.Length; j++) {
				Labels[j].text = text;
			}
		}
	}
}
