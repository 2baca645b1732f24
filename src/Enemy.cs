/*
 * Holds per-target goals, each limited to 0–100 in the inspector.
 */
using UnityEngine;

public class Enemy : MonoBehaviour
{
	[System.Serializable]
	public class Target{
		[Range(0,100)]public int TargetGoal;
	}
	public Target[] TargetArray = new Target[3];

}
