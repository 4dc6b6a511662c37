/*
 * Builds a textured quad with a matching MeshCollider, sized and placed as fractions of the
 * camera's view at depth zOffset, and keeps it at that depth in front of the camera each
 * LateUpdate. With no buttonTexture, Start deactivates it. Activate and Deactivate switch the
 * renderer, collider and script together, and ToggleTexture swaps between the normal and highlight
 * textures.
 */
using UnityEngine;

public class Button : MonoBehaviour {
	
	private float width = 0.02f;
	private float height = 0.02f;
	public float zOffset = 0.11f;
	private float xOffset;
	private float yOffset;
	
	public float xSize = 1;
	public float ySize = 1;
	
	public float xPos;
	public float yPos;
	
	public bool square = true;
	
	public float border = 15f;
	
	public bool fullscreen = false;
	
	
	Vector3[] verts;
	Vector3[] normals;
	Vector2[] uv;
	int[] tri;
	MeshFilter mf;
	MeshCollider mc;
	MeshRenderer mr;
	
	public Texture buttonTexture;
	public Texture buttonHighlightTexture;
	Transform mainCamTransform;
	Transform thisTransform;
	
	public bool toggleTexture;
	
	public float buttonTimer = 0;
	
	
	// Use this for initialization
	void Start () {
		
		mainCamTransform = Camera.main.transform;
		thisTransform = gameObject.transform;
		
		// store the screen width and height
        float screenWidth = Screen.width;
		float screenHeight = Screen.height;
		
		
		// Viewport (0,0) is the bottom-left corner and (1,1) the top-right corner at distance
		// zOffset. The differences of their world x and y give the view's size at that depth when
		// the camera's right and up lie along world x and y.
		Vector3 topLeft = Camera.main.ViewportToWorldPoint(new Vector3(0, 0, zOffset));
		Vector3 bottomRight = Camera.main.ViewportToWorldPoint(new Vector3(1, 1, zOffset));

		screenWidth = bottomRight[0]-topLeft[0];
        screenHeight = bottomRight[1]-topLeft[1];
		
		width = screenWidth*xSize;
		// With square set, height is a fraction of the view width, so equal xSize and ySize give a
		// square.
		if(square)
		{
			height = (screenWidth)*ySize;
		}else{
			height =  (screenHeight)*ySize;
		}
		
	
		
		// Starting from minus half the view puts xPos and yPos = 0 on the bottom-left edge. For
		// example, with a 0.1-wide view and xPos 0.5, the quad's left edge sits on the centre
		// line.
		xOffset  = (-screenWidth/2);
		yOffset = -(screenHeight/2);
		
		
		xOffset += screenWidth*xPos;
		yOffset += screenHeight*yPos;
		
		verts = new Vector3[4];
		normals = new Vector3[4];
		uv = new Vector2[4];
		tri = new int[6];
		
		mf = gameObject.GetComponent<MeshFilter>();
		mc = gameObject.GetComponent<MeshCollider>();
		mr = gameObject.GetComponent<MeshRenderer>();
		
		verts[0] = new Vector3(xOffset,yOffset,0);
		verts[1] = new Vector3(xOffset+width,yOffset,0);
		verts[2] = new Vector3(xOffset,(0+height)+yOffset,0);
		verts[3] = new Vector3(xOffset+width,(0+height)+yOffset,0);
		
		for(int i = 0; i < normals.Length; i++)
			{normals[i] = Vector3.up;}
		
		uv[0] = new Vector2(0,0);
		uv[1] = new Vector2(1,0);
		uv[2] = new Vector2(0,1);
		uv[3] = new Vector2(1,1);
		
		tri[0] = 0;
		tri[1] = 2;
		tri[2] = 3;
		tri[3] = 0;
		tri[4] = 3;
		tri[5] = 1;
		
		Mesh newMesh = new Mesh();
		
		newMesh.vertices = verts;
		newMesh.triangles = tri;
		newMesh.uv = uv;
		newMesh.normals = normals;
		
		mf.mesh = newMesh;
		// The collider shares the new mesh, so it matches the drawn quad.
		mc.sharedMesh = newMesh;
		
		if(buttonTexture == null)
		{
			Deactivate();
			return;
		}else{
			mr.material.mainTexture = buttonTexture;
		}
	}
	
	//Called whenever a new level is loaded
	public void OnLevelWasLoaded(int level)
	{
		thisTransform= gameObject.transform;
		mainCamTransform = Camera.main.transform;
	}
	

	
	// Update is called once per frame
	public void LateUpdate () {
		
		// Activate resets this, so it measures seconds since the last activation.
		buttonTimer += Time.deltaTime;
		
		
		thisTransform.position = mainCamTransform.position + mainCamTransform.forward * zOffset;
		thisTransform.rotation = mainCamTransform.rotation;
	}
	
	public void Activate()
	{
		buttonTimer = 0;
		enabled = true;
		gameObject.GetComponent<MeshRenderer>().enabled = true;
		gameObject.GetComponent<MeshCollider>().enabled = true;
		if(buttonTexture != null)
		{	 
		gameObject.GetComponent<MeshRenderer>().material.mainTexture = buttonTexture;
	}
	}
	
	public void Deactivate()
	{
		gameObject.GetComponent<MeshCollider>().enabled = false;
		gameObject.GetComponent<MeshRenderer>().enabled = false;
		enabled = false;
	}
	
	/// <summary>
	/// Uses mr, which Start assigns, so Start must have run first.
	/// </summary>
	public void ToggleTexture(bool on)
	{
		if(on)
		{
			mr.material.mainTexture = buttonHighlightTexture;
		}else{
			mr.material.mainTexture = buttonTexture;
		}
	}
	
}
