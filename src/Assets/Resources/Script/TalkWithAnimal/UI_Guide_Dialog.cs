/*
 * Holds the name and content labels that the conversation UI fills in.
 */
using UnityEngine;

public class UI_Guide_Dialog : MonoBehaviour {
	public UILabel Name;
	public UILabel Content;

	void Start () {
	
	}

	void Update () {
	
	}
}
