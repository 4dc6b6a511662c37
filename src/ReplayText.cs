/*
 * Shows a text that fades from opaque white to transparent over half a second; StartBonusText
 * starts it and Update steps it each frame.
 */
using UnityEngine;

public class ReplayText : MonoBehaviour
{
	public GUIText scoreText;
	public bool started;
	private float scoreTimer = 0.5f;
	private Color scoreColor = Color.white;
	
	// Use this for initialization
	void Start ()
	{
		gameObject.active = false;
	}
	
	// Update is called once per frame
	void Update ()
	{

		if (started)
		{
			// Dividing by timeScale undoes time scaling, so at timeScale 0.5 the fade still takes
			// about half a real second.
			scoreTimer -= Time.deltaTime / Time.timeScale;
			scoreColor.a = (scoreTimer / 0.5f);
			scoreText.material.color = scoreColor;
			if (scoreTimer <= 0)
				started = false;
		}
	
	}
	
	public void StartBonusText(string textString)
    {
		scoreText.text = textString;
		
		 gameObject.active = true;
			started = true;
			scoreText.material.color = Color.white;
		scoreTimer = 0.5f;

    }
	
	
}
