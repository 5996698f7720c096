/*
 * Holds a completion flag that setFinished raises, reset clears and getFlag reads.
 */
using UnityEngine;
using GallaNix;

public class CardDeckAnimationEvent : MonoBehaviour {

	private bool flag;

	public void reset(){
		flag = false;
	}

	public void setFinished(){
		flag = true;
	}

	public bool getFlag(){ 
		return flag; 
	} 
}
