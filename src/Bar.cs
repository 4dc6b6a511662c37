/*
 * Builds a textured quad sized from the screen resolution and keeps it fixed in front of the main
 * camera. Start derives the size and a corner offset chosen by top and right, then builds the
 * mesh. Update places the quad each frame along the camera's forward, right and up axes, and
 * SetBar stretches it horizontally. Loading level 4, 5, 31 or 32 hides its renderer.
 */
using UnityEngine;
#pragma warning disable 618
public class Bar : MonoBehaviour {
	
    public float xOffset;
 	public float yOffset;
	public float zOffset = -0.11f;
	
	public float width = 0.02f;
	public float height = 0.02f;
	public bool top = true;
	public bool right = true;
	public bool horizontal = true;
	public float border = 15f;
	
	Vector3[] verts;
	Vector3[] normals;
	Vector2[] uv;
	int[] tri;
	MeshFilter mf;
	MeshRenderer mr;
	
	public Texture buttonTexture;
	
	public float currentValue;
	Transform thisTransform;
	Camera mainCam;
	
	// Use this for initialization
	void Start () {
		
		thisTransform= gameObject.transform;
		
		// store the screen width and height
        float screenWidth = Screen.width;
		float screenHeight = Screen.height;
		
		// hScale turns a pixel count into world units: on a 1024-pixel-wide screen it is 0.09/512
		// ≈ 0.000176, so the 307.2-pixel width (30% of 1024) becomes about 0.054.
		float hScale = 0.09f / (screenWidth/2);	// scale
		float vScale = 0.064f / (screenHeight/2);

        

		Debug.Log("Screen width "+screenWidth+"  Screen height "+screenHeight+
			"hScale = "+hScale+" vScale = "+vScale);
		
		float newWidth = screenWidth*.3f;
		float newHeight = screenHeight*.05f;	
		Debug.Log("Button size "+newHeight);
		width = newWidth*hScale;
		// Height is scaled by hScale as well, so both sides use the horizontal factor.
		height = newHeight*hScale;
			
		border = border*hScale;
		
		if(top)
		{
			yOffset = 0.076f-(height+border);
			
		}
		else
		{
			yOffset = -0.064f;
			yOffset += border;
		}
		
		if(right)
		{
			xOffset = screenWidth/2*hScale;
			xOffset -= width;
			xOffset -= border;
			xOffset -= 57f*hScale;
		}
		else
		{	
			xOffset = -(screenWidth/2*hScale)-100f*hScale;
			xOffset += border;
			xOffset += 50f*hScale;
		}
		
		verts = new Vector3[4];
		normals = new Vector3[4];
		uv = new Vector2[4];
		tri = new int[6];
		
		mf = gameObject.GetComponent<MeshFilter>();
		mr = gameObject.GetComponent<MeshRenderer>();
		
		// Vertex 0 sits at the origin, so the quad grows right and up from the transform's
		// position, and SetBar's x scale stretches it from its left edge.
		verts[0] = new Vector3(0,0,0);
		verts[1] = new Vector3(0+width,0,0);
		verts[2] = new Vector3(0,0+height,0);
		verts[3] = new Vector3(0+width,0+height,0);
		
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
			
			mr.material.mainTexture = buttonTexture;

	}
	
	void OnLevelWasLoaded(int level)
	{
		
		if((level == 4)||(level == 5)||(level == 31)|| (level == 32))
		{
			Deactivate();
		}else{
			Activate();
		}
		
	}
	
	// Update is called once per frame
	void Update () {
		if(mainCam == null)
		{
			mainCam = Camera.main;
		}else{
			// With the default zOffset of -0.11, subtracting forward*zOffset puts the quad 0.11
			// units in front of the camera.
			thisTransform.position = mainCam.transform.position - mainCam.transform.forward * zOffset+(mainCam.transform.right*xOffset)+(mainCam.transform.up*yOffset);
			thisTransform.rotation = mainCam.transform.rotation;
		}
	}
	
	public void Activate()
	{

	}
	public void Deactivate()
	{
		Debug.Log("Button Deatcivated");
		gameObject.GetComponent<MeshRenderer>().enabled = false;
	}
	
	
	public void SetBar(float scale)
	{
		// The scale is clamped to 0.025..0.92 and then applied to x only.
		if(scale < .025f)
		{
			scale = .025f;
		}
		
		if(scale > .92f)
		{
			scale = .92f;
		}
		gameObject.transform.localScale = new Vector3(scale,1,1);
	}
	
	public void SetColor(string color)
	{
	}
}
