/*
 * Polls units each frame and fires a one-time action when they die: Victory for one unit, hiding
 * an object, or Victory after both of two units have died.
 */
using UnityEngine;

public class UnitDeath : MonoBehaviour {

	public Unit unit;
	public Unit[] units;
	public enum Type {Victory, SetActiveFalse, doubleBoss}
	public Type type;
	public GameObject goSetActiveFalse;

	/// <summary>
	/// A slot becomes 1 once the matching unit has died; if both die in the same frame, the second
	/// check triggers Victory.
	/// </summary>
	int[] doubleBossDeath = new int[2];

	private bool alreadyTriggered;

	void Update(){

		if (alreadyTriggered) {
			return;
		}

		switch(type){
			case Type.Victory:
				if(unit.death){
					alreadyTriggered = true;
					GameObject.Find("LevelManager").GetComponent<LevelManager>().Victory();
				}
				break;
			case Type.SetActiveFalse:
				if(unit.death){
					alreadyTriggered = true;
					goSetActiveFalse.SetActive(false);
				}
				break;
			case Type.doubleBoss:
				if (units[0].death){
					doubleBossDeath[0] = 1;
					if (doubleBossDeath[1] == 1){
						alreadyTriggered = true;
						GameObject.Find("LevelManager").GetComponent<LevelManager>().Victory();
					}
				}
				if (units[1].death){
					doubleBossDeath[1] = 1;
					if (doubleBossDeath[0] == 1) {
						alreadyTriggered = true;
						GameObject.Find("LevelManager").GetComponent<LevelManager>().Victory();
					}
				}
				break;
		}

	}

}
