using UnityEngine;

public class ProceduralTerrain3D_2 : MonoBehaviour {
	 
	public Material MeshMaterial;
	public int meshWidth =20;
	public int meshLength =100;
	public float TerrainSize = 3000.0f;
	private float[][] pointArray;
		
	/// <summary>
	/// The inner fill runs to meshWidth, not meshLength, so only the first meshWidth entries are
	/// set; the rest keep the default zero anyway.
	/// </summary>
	void Start () {
		pointArray = new float[meshWidth][];
		
		for(int n = 0; n < meshWidth; n++){
			pointArray[n] = new float[meshLength];
			
			for(int val = 0; val < meshWidth; val++){
				pointArray[n][val] = 0;	
			}
		}

		GenerateMesh(pointArray);
		
		gameObject.isStatic = true;

	}
	
	private void GenerateMesh (float[][] ArrayName){										
		gameObject.AddComponent<MeshFilter>();
		gameObject.AddComponent("MeshRenderer");
		MeshCollider meshCol = gameObject.AddComponent<MeshCollider>();							//Add Mesh collider

		Mesh mesh = GetComponent<MeshFilter>().mesh;

		// Vertices are laid out row by row along y: index = y * meshWidth + x.
		Vector3[] meshVertices = new Vector3[meshWidth	* meshLength];
		int[] meshIndices = new int[(meshWidth-1) * (meshLength-1) * 6];
		Vector2[] meshUVs = new Vector2[meshWidth * meshLength];
		
		//Array containing multiplication factor to account for difference in size of depth map array and size of terrain mesh.  
		float Ratio = TerrainSize / meshWidth;
		// Separate ratios let the grid stretch to TerrainSize on both axes even when width and
		// length differ.
		float Ratio2 = TerrainSize / meshLength;
		
		//add vertices to the vertex array by looping over length and width, multiply by ratio to maintain size differences
		for (int x = 0; x < meshWidth; x++) {
			for (int y = 0; y < meshLength; y++){
				Debug.Log("Mesh count = " + x + " " + y);
				meshVertices[y * meshWidth + x] = new Vector3(x * Ratio, ArrayName[x][y], y*Ratio2);
			}
		}
		
		//indices.
		int index = 0;
		for (int x = 0; x < meshWidth - 1; x++) {
			for (int y = 0; y < meshLength - 1; y++){
				
				// ArrayName.Length equals meshWidth here, so these indices match the y * meshWidth
				// + x vertex layout; two triangles are built per grid cell.
				meshIndices[index++] = y * ArrayName.Length + x;
				meshIndices[index++] = (y + 1) * ArrayName.Length + x;
				meshIndices[index++] = y * ArrayName.Length + x + 1;
				meshIndices[index++] = (y + 1) * ArrayName.Length + x;
				meshIndices[index++] = (y + 1) * ArrayName.Length + x + 1;
				meshIndices[index++] = y * ArrayName.Length + x + 1;
			}
		}
		
		//texturing
		//Create UV Map
		float uvStep = 1.0f / (ArrayName.Length - 1);		
		// Both UV loops run to ArrayName.Length (meshWidth) on each axis.
		for (int x = 0; x < ArrayName.Length; x++) {
			for (int y = 0; y < ArrayName.Length; y++) {
				//match UV with vertex
				meshUVs[y * ArrayName.Length + x] = new Vector3(x * uvStep, y * uvStep, 0);
			}
		}
		
		//To the mesh add the arrays created up top!
		mesh.vertices = meshVertices;
		mesh.triangles = meshIndices;
		mesh.uv = meshUVs;
		
		//Also important the mesh collider!
		meshCol.sharedMesh = mesh;	

		
		renderer.material = MeshMaterial;								//apply terrain material
		
		// Normals and bounds are recalculated after the vertices and triangles are assigned,
		// because they are derived from them.
		mesh.RecalculateNormals();
		mesh.RecalculateBounds();
	}
}
