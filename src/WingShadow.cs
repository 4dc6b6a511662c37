using UnityEngine;

public class WingShadow : MonoBehaviour {

   public Transform wingSuitTransform;
   
   public float shadowOffset = 3;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update ()
   {
      // Follows the flyer every frame, offset on world Y only by shadowOffset.
      Vector3 shadowPos = wingSuitTransform.position;
      shadowPos.y += shadowOffset;
      transform.position = shadowPos;
	}
}
