/*
 * Shows a "+N" score label that fades from opaque to invisible over three seconds and then
 * destroys its object; StartBonusText sets the text and starts the countdown.
 */
using UnityEngine;

public class BonusText : MonoBehaviour {
	public GUIText scoreText;
	
	float scoreTimer = 3;
	
	Color scoreColor = Color.red;
	public bool started = false;
	// Use this for initialization
	void Start () {
		gameObject.active = false;
	}
	
	// Update is called once per frame
	void Update () {
		if(started == true)
		{
			scoreTimer -= Time.deltaTime;
			
			// Alpha is timer/3, e.g. 0.5 after 1.5 s.
			scoreColor.a = (scoreTimer/3);
			
			scoreText.material.color = scoreColor;
			
			if(scoreTimer <= 0)
			{
				Destroy(gameObject);
			}
		}
	}
	
	public void StartBonusText(int scoreBonus)
	{
		scoreText.text = "+"+scoreBonus;
		gameObject.active = true;
		started = true;
		
		scoreText.material.color = Color.red;
		
	}
}
