/*
 * Link data for Pathfinding; JumpValues matches JumpableLinks by index, with -1 meaning a drop.
 */
using UnityEngine;

public class Waypoint : MonoBehaviour {
	public GameObject[] WalkableLinks;
	public GameObject[] JumpableLinks;
	public float[] JumpValues;
	public Waypoint[] UnreachableLinks;


	void Start () {
	
	}
	
	void Update () {
	}
}
