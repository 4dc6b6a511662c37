using UnityEngine;

public class ProceduralTerrain3D_2 : MonoBehaviour {
	 
	public Material MeshMaterial;
	public int meshWidth =20;
	public int meshLength =100;
	public float TerrainSize = 3000.0f;
	private float[][] pointArray;
		
	/// <summary>
	/// Every point of the meshWidth × meshLength grid starts at height zero.
	/// </summary>
	void Start () {
		pointArray = new float[meshWidth][];
		
		for(int n = 0; n < meshWidth; n++){
			pointArray[n] = new float[meshLength];
			
			for(int val = 0; val < meshLength; val++){
				pointArray[n][val] = 0;	
			}
		}

		GenerateMesh(pointArray);
		
		gameObject.isStatic = true;

	}
	
	private void GenerateMesh (float[][] TerrainArray){										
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
				meshVertices[y * meshWidth + x] = new Vector3(x * Ratio, TerrainArray[x][y], y*Ratio2);
			}
		}
		
		//indices.
		int index = 0;
		for (int x = 0; x < meshWidth - 1; x++) {
			for (int y = 0; y < meshLength - 1; y++){
				
				// TerrainArray.Length equals meshWidth here, so these indices match the y * meshWidth
				// + x vertex layout; two triangles are built per grid cell.
				meshIndices[index++] = y * TerrainArray.Length + x;
				meshIndices[index++] = (y + 1) * TerrainArray.Length + x;
				meshIndices[index++] = y * TerrainArray.Length + x + 1;
				meshIndices[index++] = (y + 1) * TerrainArray.Length + x;
				meshIndices[index++] = (y + 1) * TerrainArray.Length + x + 1;
				meshIndices[index++] = y * TerrainArray.Length + x + 1;
			}
		}
		
		//texturing
		//Create UV Map
		float uvStep = 1.0f / (TerrainArray.Length - 1);		
		// As with the vertices, the length gets its own step so the UVs run 0 to 1 on both axes.
		float uvStep2 = 1.0f / (meshLength - 1);
		for (int x = 0; x < TerrainArray.Length; x++) {
			for (int y = 0; y < meshLength; y++) {
				//match UV with vertex
				meshUVs[y * TerrainArray.Length + x] = new Vector3(x * uvStep, y * uvStep2, 0);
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
