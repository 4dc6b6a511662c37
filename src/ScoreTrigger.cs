using UnityEngine;

public class ScoreTrigger : MonoBehaviour {

	public Wingsuit wingsuitRef;

	public float scoreBonus;
	
	public BonusText bonusText;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}
	
	void OnTriggerEnter (Collider other) 
	{
		
		// Only the referenced flyer collects. Destroying the object pays the bonus once. The int
		// cast drops any fraction from the shown text.
		if(other.gameObject == wingsuitRef.gameObject){
		wingsuitRef.ScoreBonus(scoreBonus);
		bonusText.StartBonusText((int)scoreBonus);
		// make a star disappear immediately on contact
		Destroy( gameObject );
		}
		
	}


}
