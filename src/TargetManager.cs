/*
 * In target mode, spawns targets at the position set picked by the shared difficulty and registers
 * itself with each one. As targets report hits, it counts them, updates a score label and plays a
 * sound if effects are on.
 */
using UnityEngine;

public class TargetManager : MonoBehaviour
{
	public static int noofTargets = 8;
	
	public int noofTargetsHit = 0;
	public Target targetPrefab;
	public Vector3[] targetPositionsEasy;
	public Vector3[] targetPositionsMedium;
	public Vector3[] targetPositionsHard;
	public GUIText scoreText;
	public AudioSource pop;

    // Use this for initialization
	void Start()
    {
		Vector3[] targetPositions = null;
		
		if(OverController.targetMode)
		{
			if(OverController.targetDifficulty == 0)
				targetPositions = targetPositionsEasy;
			else if(OverController.targetDifficulty == 1)
				targetPositions = targetPositionsMedium;
			else
				targetPositions = targetPositionsHard;
			
			// Reads the first noofTargets entries, so the chosen array needs at least that many
			// positions.
			for(int i=0;i<noofTargets;i++)
			{
				Target newTarget = Instantiate(targetPrefab, targetPositions[i],Quaternion.identity) as Target;
				newTarget.SetManager(this);
				
				
				// Easy targets are doubled in size, medium ones grown by half, and hard ones kept
				// at prefab scale.
				if(OverController.targetDifficulty == 0)
					newTarget.GetComponent<Transform>().localScale *= 2;
				else if(OverController.targetDifficulty == 1)
					newTarget.transform.localScale *= 1.5f;
				
			}
		}

    }
	
	// Update is called once per frame
	void Update ()
	{
	}
	
	public void TargetHit()
	{
		noofTargetsHit++;
		scoreText.text = noofTargetsHit + "/" + noofTargets + " TARGETS";
		if(OverController.sfxOn)
			pop.Play();
	}
}
