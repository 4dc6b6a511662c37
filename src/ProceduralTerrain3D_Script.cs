using UnityEngine;
using System;
using System.IO;
using Random = UnityEngine.Random;

[RequireComponent (typeof (MeshFilter))]								//A component dependancy
[RequireComponent (typeof (MeshRenderer))]							//dependancy
public class ProceduralTerrain3D_Script : MonoBehaviour {

	//textures
	public Material MeshMaterial;
	public Material ShadowProjectorMaterial;
	public Projector ShadowProjectorProjector;
	public Texture2D grassTex;
	public Texture2D stoneTex;
	public Texture2D snowTex;
	public Texture2D blankTex;
	
	//Random walk vars
	private float vStep;
	private float vWander;
	private int lastSeed;

	//create base array for world
	public int BaseMeshResolution = 3;
	public int TerrainSubdivisions = 5;
	public float TerrainSize = 100.0f;
	public float TerrainAmplitude = 1.0f;
	public float NoiseAmplitude = .1f;
	
	//light mapping vars
	public Vector3 LightmapSunAngle = new Vector3(500,-200,0);

	//water vars
	private Vector3 lowestPoint = new Vector3(0.0f,0.0f,8000.0f);
		
	//terrain sizes
	private int minValleyWidth = 5;
	private int maxValleyWidth = 30;
	private float minStep = 5;
	private float maxStep = 25;
	private float minWander = .5f;
	private float maxWander = 4;
	private int vWidth = 1;
	private int randomSeed = 1232;
	private float[][] PointArray;

	//terrain adornments
	public GameObject treePrefab;
	private GameObject firstTree;
	private float treeChance = 0.6f;
	
	//water components
	public GameObject waterPlane;
	
	//texture vars
	private float minHeight = 100000.0f;
	private float maxHeight= -100000.0f;
	
	/// <summary>
	/// Seeding from OverController.levelSeed makes every random call below repeat for the same
	/// level, so their order must stay fixed to keep a level's terrain the same.
	/// </summary>
	void Start(){
			
		Random.seed = OverController.levelSeed;
		lastSeed = PlayerPrefs.GetInt("lastSeed");		
		
		//randomise valley sizes
		vWidth = Random.Range(minValleyWidth, maxValleyWidth);

		vStep = Random.Range(minStep, maxStep);
		vWander = Random.Range(minWander, maxWander);
		Debug.Log("width = " + vWidth + " stepdown = " + vStep + " wander = " + vWander);
		
		// The array made here is replaced at once by Create2DArray.
		PointArray = new float[BaseMeshResolution][];							//first level of array containers	
		//must make new array after instatiating the Point array in this way!
		PointArray	 = Create2DArray(BaseMeshResolution);						//2d array

		PointArray = AddNoise(PointArray, TerrainAmplitude);					

		// Each pass turns an N-grid into 2N-1, so 3 with 5 subdivisions gives 5, 9, 17, 33, 65.
		// Noise shrinks per pass: NoiseAmplitude/2, /8, /18, and so on.
		for(int n = 0; n < TerrainSubdivisions; n++){
			PointArray = Subdivide(PointArray);
			PointArray = AddNoise(PointArray, NoiseAmplitude / (2 * (n + 1) * (n + 1)));
		}

		PointArray = AddValley(PointArray,vStep,vWander,vWidth);
		PointArray = AddSlope(PointArray, 2500.0f);
		
		// World units per array cell, for example 100/65 ≈ 1.54 with the defaults.
		float meshToArrayRatio = TerrainSize/PointArray.Length;					//creates error correction factor for difference in size between array and mesh
		// minHeight and maxHeight are still at their sentinel values here; BlendTexture replaces
		// them with the terrain's actual range.
		maxHeight *= meshToArrayRatio;											//error corrected for terrain height
		minHeight *= meshToArrayRatio;

		// These draw a red wireframe of the grid in the Scene view only; nothing in the game uses
		// them.
		for (int x=1; x < PointArray.Length; x++){								
			for (int y=0; y < PointArray.Length; y++){
				//generate debug array
				Vector3 start = new Vector3((x-1)*meshToArrayRatio, PointArray[x-1][y], y*meshToArrayRatio);
				Vector3 end = new Vector3(x*meshToArrayRatio, PointArray[x][y], y*meshToArrayRatio);
				Debug.DrawLine(start, end, Color.red);
			}
		}	
		for (int x=0; x < PointArray.Length; x++){
			for (int y=1; y < PointArray.Length; y++){
				Vector3 start = new Vector3(x*meshToArrayRatio, PointArray[x][y-1], (y-1)*meshToArrayRatio);
				Vector3 end = new Vector3(x*meshToArrayRatio, PointArray[x][y], y*meshToArrayRatio);
		
				Debug.DrawLine(start, end, Color.red);
			}
		}			
		GenerateMesh(PointArray);
		BlendTexture(PointArray);
		Debug.Log("generating texture");

		//store value of current seed for later use
		PlayerPrefs.SetInt("lastSeed", OverController.levelSeed);
		gameObject.isStatic = true;
	}
	
	/// <summary>
	/// Builds a square jagged array of zeros with Dimensions × Dimensions cells.
	/// </summary>
	private float[][] Create2DArray(int Dimensions){						
				float[][] newArray = new float[Dimensions][];
				
				for ( int n = 0; n < Dimensions; n++){
					newArray[n] = new float[Dimensions];
			
					for(int val = 0; val < Dimensions; val++){
							newArray[n][val] = 0;	
					}
				}
		
			return newArray;
		} 

	
	/// <summary>
	/// Makes the grid 2N-1 in size: the old points go on even indices, edge midpoints come from
	/// averaging two neighbours, and cell centres from averaging four.
	/// </summary>
	private float[][] Subdivide(float[][] TerrainArray){
    
        int Dimensions = TerrainArray.Length * 2 - 1;
        float[][] tempArray = Create2DArray (Dimensions);				//create array of double size
        
        for(int n = 0; n < Dimensions; n+=2){
        	for(int i = 0; i < Dimensions; i+=2){
        		tempArray[n][i] = TerrainArray[n/2][i/2];						//pour old array into new one
        	}
        }
        
        // Even rows, the last included, fill the odd columns between known points. Odd rows average
        // the rows above and below on every even column, the last included.
        for(int n = 0; n < Dimensions; n++){
        
        	for(int i = 0; i < Dimensions; i+=2){

        		if(n % 2 == 0 && i < Dimensions - 1){
        			float up = tempArray[n][i];
        			float down = tempArray[n][i+2];
        			float avg = (up + down) / 2;
        			
        			tempArray[n][i+1] = avg;
        		}
        		 
        		else if(n % 2 == 1){
        			float left = tempArray[n-1][i];
        			float right = tempArray[n+1][i];
        			float avg = (left + right) / 2;
        			
        			tempArray[n][i] = avg;
        		}
        	}
        }
        
        // Run last, because it reads midpoints written by the pass above.
        for(int n = 1; n < Dimensions - 1; n+=2){
        	for(int i = 1; i < Dimensions - 1; i+=2){
        		float n1 = tempArray[n-1][i];
        		float n2 = tempArray[n+1][i];
        		float n3 = tempArray[n][i-1];
        		float n4 = tempArray[n][i+1];
        		
        		float avg = (n1 + n2 + n3 + n4) / 4;
        		
        		tempArray[n][i] = avg;
        	}
        }
        return tempArray;
        }
	
	/// <summary>
	/// Cuts a channel along y. Its centre follows a random walk of ±xStep/2 per row, and its depth
	/// grows as depthStep * y, falling off linearly to zero at the valley width either side of the
	/// centre.
	/// </summary>
	private float[][] AddValley(float[][] TerrainArray, float depthStep, float xStep, int valleyWidth){
		
		float [] valleyCenters = new float[TerrainArray.Length];
		
		float startZoff = 1;
		float Zoff = (depthStep*10);
		float center = TerrainArray.Length/2f;
		
		for(int n = 0; n < TerrainArray.Length; n++){			//generate valley center random walk
			// The walk has no clamp, so the centre may move off the grid; cells outside the width
			// are then simply left unchanged.
			center += Random.Range(-(xStep*.5f),(xStep*.5f));
			valleyCenters[n] = center;
		}
		
		for(int Xnum = 0; Xnum < TerrainArray.Length; Xnum++){
									
			for(int Ynum = 0; Ynum < TerrainArray.Length; Ynum ++){
						
				float modifierY = 0.0f;
				
				
				
				Zoff = depthStep*Ynum;
				// The int overload of Range excludes the upper bound, so width is valleyWidth or
				// valleyWidth+1.
				int width = Random.Range(valleyWidth, valleyWidth+2);
				
				
				if(Xnum < valleyCenters[Ynum] - width ){				
					modifierY = 0.0f;
				}
				else if(Xnum > valleyCenters[Ynum] + width ){
					modifierY = 0.0f;
				}
				else{
										
					float distFromCenter = Mathf.Abs(Xnum - valleyCenters[Ynum]);
					modifierY = 1-(distFromCenter/width);
				}
				
				// Row 0 is never lowered, so the valley's near edge stays level with the
				// surrounding terrain.
				if(Ynum >= startZoff){
					TerrainArray[Xnum][Ynum] -= Zoff*modifierY ;
				}
				
				
				}
			}
		
		return TerrainArray;
	}
	
	/// <summary>
	/// Tilts the whole map down along y by up to depth, e.g. at y = half the length it is lowered
	/// by depth/2.
	/// </summary>
	private float[][] AddSlope(float[][] TerrainArray, float depth){
	
		float[][] mapArray = TerrainArray;
		
		for(int Xnum = 0; Xnum < mapArray.Length; Xnum++){
									
			for(int Ynum = 0; Ynum < mapArray.Length; Ynum ++){
				
				float zOffset = (((float)Ynum/(float)mapArray.Length)*depth);
				
				mapArray[Xnum][Ynum] -=  zOffset;

				
				}
			}
		
		return mapArray;	
	}
	
	/// <summary>
	/// Adds uniform noise in ±NoiseValue plus a fixed lift at some edges. Later checks override
	/// earlier ones: a cell where Ynum is 1 gets modifier 1.0 even on an edge column.
	/// </summary>
	private float[][] AddNoise(float[][] TerrainArray, float NoiseValue){
    	
   		float[][] mapArray = TerrainArray;
		Debug.Log ("Temp array size = " + mapArray.Length);	
		
    	for(int Xnum = 0; Xnum < mapArray.Length; Xnum++){
								
			for(int Ynum = 0; Ynum < mapArray.Length; Ynum ++){
		
   				float randFac = Random.Range(-NoiseValue,NoiseValue);
   				float modifier = 0.0f;
   				
   				if(Ynum == 0){
   					modifier = 1.6f;
				}
				
   				if((Xnum <= 0) || (Xnum == mapArray.Length-2)) {
   					modifier = 1.8f;
   					randFac += NoiseValue*0.5f;
				}

   				if(Ynum == 1){
   					modifier = 1.0f;
				}
							
				mapArray[Xnum][Ynum] += randFac + NoiseValue*modifier;
			}
		}
		
   		
	    return mapArray;	
   }
   /// <summary>
   /// Reseeds the global generator with a fixed value, which changes every later random result in
   /// the scene.
   /// </summary>
   private float[][] AddNoiseValley(float[][] TerrainArray, float NoiseValue){
    	
   		Random.seed = 40;
   		float[][] mapArray = TerrainArray;
		Debug.Log ("Temp array size = " + mapArray.Length);	
		
    	for(int Xnum = 0; Xnum < mapArray.Length; Xnum++){
								
			for(int Ynum = 0; Ynum < mapArray.Length; Ynum ++){
		
			
	 			float fYnum = Ynum;
	 			float fXnum = Xnum;
				   				
	   			float lMapArray = mapArray.Length;
				float distance = Mathf.Abs(fYnum - lMapArray);
				float distance2 = Mathf.Abs(fXnum - lMapArray);
				
				float noiseVariance = distance / lMapArray;
				float center	 = mapArray.Length * 0.5f;
				distance2 = Mathf.Abs(fXnum - center);
				float noiseVarianceX = distance2/center;				//noise becomes bigger over x, normalised by distance to the center of the mesh
				float randFac = Random.Range(-NoiseValue,NoiseValue);
				
				if(Ynum <= 1){
					noiseVariance = 1.0f;
					noiseVarianceX = 1.0f;
					randFac = Random.Range(-(NoiseValue*0.25f),NoiseValue);
					}
				else if(Ynum <= 3){
					noiseVariance = 0.8f;
					noiseVarianceX = 0.8f;
					randFac = Random.Range(-(NoiseValue*0.5f),NoiseValue);					
					}
				
			
				float valley = (float)Ynum / (float) mapArray.Length;
				valley *= (1.0f - noiseVarianceX);
				
				TerrainArray[Xnum][Ynum] += (randFac ) * (noiseVariance + noiseVarianceX) - ( NoiseValue * (1.0f - (noiseVariance + noiseVarianceX)) );
				TerrainArray[Xnum][Ynum] -= 200.0f * valley;
				TerrainArray[Xnum][Ynum] += randFac * valley;
			


				if(Ynum >= mapArray.Length-1){
					Debug.Log(" Xnum = " + Xnum + " Ynum = " + Ynum + " valley = " + valley + " modifierY = " + noiseVariance + " modifierX = " + noiseVarianceX);	
				}
			}
		}
		
   		
	    return mapArray;	
   }
 

	/// <summary>
	/// Uses the y * Length + x vertex layout with two triangles per cell; the vertex count is
	/// Length², so a grid of 65 gives 4225 vertices.
	/// </summary>
	private void GenerateMesh (float[][] TerrainArray){
											//to add mesh filter, a component dependancy
		gameObject.AddComponent<MeshFilter>();
		gameObject.AddComponent("MeshRenderer");
		MeshCollider meshCol = gameObject.AddComponent<MeshCollider>();	//Add Mesh collider

		Mesh mesh = GetComponent<MeshFilter>().mesh;

		Vector3[] meshVertices = new Vector3[TerrainArray.Length	* TerrainArray.Length];
		int[] meshIndices = new int[(TerrainArray.Length - 1) * (TerrainArray.Length - 1) * 6];
		Vector2[] meshUVs = new Vector2[TerrainArray.Length * TerrainArray.Length];
		
		//Array containing multiplication factor to account for difference in size of depth map array and size of terrain mesh.  
		float Ratio = TerrainSize / PointArray.Length;
	
		//add vertices to the vertex array by looping over length and width, multiply by ratio to maintain size differences
		for (int x = 0; x < TerrainArray.Length; x++) {
			for (int y = 0; y < TerrainArray.Length; y++){
				meshVertices[y * TerrainArray.Length + x] = new Vector3(x * Ratio, TerrainArray[x][y], y*Ratio);
			}
		}
		
		//indices.
		int index = 0;
		for (int x = 0; x < TerrainArray.Length - 1; x++) {
			for (int y = 0; y < TerrainArray.Length - 1; y++){
				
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
		for (int x = 0; x < TerrainArray.Length; x++) {
			for (int y = 0; y < TerrainArray.Length; y++) {
				//match UV with vertex
				meshUVs[y * TerrainArray.Length + x] = new Vector3(x * uvStep, y * uvStep, 0);
			}
		}
		
		//To the mesh add the arrays created up top!
		mesh.vertices = meshVertices;
		mesh.triangles = meshIndices;
		mesh.uv = meshUVs;
		
		//Also important the mesh collider!
		meshCol.mesh = mesh;	

		
		renderer.material = MeshMaterial;								//Yeah, you need a material wiseguy
		
		mesh.RecalculateNormals();
		mesh.RecalculateBounds();										//don't forget recalcing the normals.. or your nothing mesh w/ no collider!
		// Called after the vertices are final, so trees sit on the finished surface.
		AddTrees(meshVertices);											//add vertex data to create things on surface of mesh
		}
		
	/// <summary>
	/// Places trees on low vertices, where y &lt; -2000, at about a 40% rate. The first tree is
	/// moved to this object's position and becomes the parent; later trees are scaled and attached
	/// under it so they can be merged.
	/// </summary>
	private void AddTrees(Vector3[] MeshVertices){						
		for(int i=0; i < MeshVertices.Length; i++){						
			
			float rand = Random.Range(0.0f,1.0f);
			
			if( (MeshVertices[i].y < -2000)  && (rand >= treeChance)){	//only on the low parts of the map and at a random spread!
				
				GameObject treeClone = Instantiate(treePrefab,MeshVertices[i], Quaternion.identity) as GameObject;
				
				if(firstTree == null){
					firstTree = treeClone;
					firstTree.transform.position = transform.position;
				}					
				else{
					treeClone.transform.localScale *= Random.Range(0.25f,1.0f);
					treeClone.transform.parent = firstTree.transform;
				}
			}
		}
		
		// firstTree must have been set above, which needs at least one vertex below -2000.
		MeshFilter[] meshFilters = firstTree.GetComponentsInChildren<MeshFilter>();
		CombineInstance[] combine = new CombineInstance[meshFilters.Length];
		
		for (int i = 0 ; i < meshFilters.Length ; i++) {
			combine[i].mesh = meshFilters[i].sharedMesh;
			combine[i].transform = meshFilters[i].transform.localToWorldMatrix;			//combine tree child objects into 1 mesh
	       	// The source objects are hidden once combined; the parent is turned back on below to
	       	// show the merged mesh.
	       	meshFilters[i].gameObject.active = false;
		}
		
		firstTree.transform.GetComponent<MeshFilter>().mesh = new Mesh();
		firstTree.transform.GetComponent<MeshFilter>().mesh.CombineMeshes(combine);
		firstTree.transform.GetComponent<MeshCollider>().sharedMesh = firstTree.transform.GetComponent<MeshFilter>().mesh;
        firstTree.transform.gameObject.active = true;

	}
	
	/// <summary>
	/// Paints blankTex pixel by pixel from the three source textures, weighted by terrain height.
	/// It also records the lowest point to place the water plane 700 below it.
	/// </summary>
	private void BlendTexture(float[][] TerrainArray){						
		int landscapeSize = TerrainArray.Length;
		int textsize = blankTex.width;
		Debug.Log("textsize = " + textsize + " landscapeSize = " + landscapeSize);
			
		//texture vars
		float grassAmt = 0f;			//texture variables
		float stoneAmt = 0f;
		float snowAmt = 0f;
		Color grassColor = Color.green;
		Color stoneColor = Color.red;
		Color snowColor = Color.grey;
		Color mixedColor = Color.white;
		
		// Maps texture pixels to grid cells. For example, a grid of 65 and a 256 texture give
		// 0.254, so about four pixels share each cell.
		float resolutionFactor = landscapeSize/((float)textsize);							//resolution of the texture file vs the mesh
		Debug.Log("resolutionfactor = " + resolutionFactor);	
			
		
		for(int i = 0; i<landscapeSize;i++){										
			for(int j = 0; j<landscapeSize;j++){
				if(TerrainArray[i][j] < minHeight){				//find max and min height
					minHeight = TerrainArray[i][j];
					lowestPoint.y = minHeight-700;
				}
				if(TerrainArray[i][j] > maxHeight){
					maxHeight = TerrainArray[i][j];
				}
			}
		}
						
		for(int i = 0; i < textsize; i++){
			for(int j = 0; j < textsize; j++){

				//grab textures from file
				grassColor = grassTex.GetPixel(i,j);
				stoneColor = stoneTex.GetPixel(i,j);
				snowColor = snowTex.GetPixel(i,j);
                
                float ii = ((float)i * resolutionFactor);						//float for division of integers
				float jj = ((float)j * resolutionFactor);
				
				float yHeight = TerrainArray[(int)ii][(int)jj];					//landscape height (under whatever x, z point, convert to float to avoid input float)
				// Shifts heights so the lowest point is 0; the range then runs from 0 to maxHeight
				// + |minHeight|, assuming minHeight ≤ 0.
				float height = Mathf.Abs(minHeight);							//make height positive
				float yminLevel = 0 + ((maxHeight + height) * 0.5f);			//normalise to landscape height
				float ymaxLevel = 0 + ((maxHeight + height) * 0.6f); 
				yHeight += height;
				
				grassAmt = (yHeight/(maxHeight + height));						//normalise over possible height of mesh of whole map
				
				if(yHeight < yminLevel){
					stoneAmt = 1 - (yHeight/yminLevel);
				}
				else{
					stoneAmt = 0;
				}

				// Above 60% of the range, snow rises and grass falls linearly to the top.
				if( yHeight >= ymaxLevel){
					snowAmt =  (yHeight-ymaxLevel)/(maxHeight + height - ymaxLevel);
					grassAmt =  1- (yHeight-ymaxLevel)/(maxHeight + height - ymaxLevel);
				}
				else{
					snowAmt = 0;
				}
				
				// Grass texture is weighted by stoneAmt and stone texture by grassAmt, so each
				// layer appears where the other's amount is high.
				mixedColor =  (grassColor*stoneAmt  + (stoneColor*grassAmt)) + (snowColor*snowAmt);  //combine color
				blankTex.SetPixel(i,j,mixedColor);
			}
			
			waterPlane.transform.position = lowestPoint;	
		}
			
			
		blankTex.Apply();												//apply edits to texture

        // Encode texture into PNG
        byte[] bytes = blankTex.EncodeToPNG();

       	// The texture is written under Application.dataPath. Where that folder has no Resources/
       	// or can't be written, the copy is skipped and the terrain still gets its texture.
       	try {
       		System.IO.File.WriteAllBytes(Application.dataPath + "/Resources/savedTex.png", bytes);	//store texture as PNG
       	} catch (Exception e) {
       		Debug.Log("savedTex.png not written: " + e.Message);
       	}

		MeshMaterial.mainTexture = blankTex;													//apply texture to material

	}	
	
	private void GenerateTexture(float[][] TerrainArray, float TextureResolution){
		Texture2D splatMap = new Texture2D(TerrainArray.Length, TerrainArray.Length);
		
		//split mesh array
		for(int i=0;i<TerrainArray.Length;i++){
			for(int j=0;j<TerrainArray.Length;j++){
				float LvlHeight = TerrainArray[i][j]/TerrainAmplitude;
				Color splat = new Color(1,1,1,LvlHeight);
				
				splatMap.SetPixel(i,j,splat);
			}
		}
		
		splatMap.Apply();

		renderer.material.SetTexture("_BlendMap",splatMap);
		}
	
	/// <summary>
	/// Casts a ray along LightAngle for each texel, marks the hit UV white, then box-blurs the map
	/// SmoothPasses times.
	/// </summary>
	private void GenerateLightmap(int LightmapResolution, Vector3 LightAngle, int SmoothPasses){
		Texture2D lightmap = new Texture2D(LightmapResolution, LightmapResolution);					//create 2D texture map the size of resolution you want
		//Array containing multiplication factor to account for difference in size of target array and initial size of terrain mesh.  
		float Ratio = TerrainSize / LightmapResolution;
		for(int i=0;i<LightmapResolution;i++){
			for(int j=0;j<LightmapResolution;j++){
				Vector3 terrainPoint = new Vector3((i*Ratio), 0, (j*Ratio));					//create a point over each point in lightmap array
				RaycastHit hit;	
		        //start raytrace from infinity (looking down, to get shadow maps          
		        if(Physics.Raycast(terrainPoint-LightAngle*1000, LightAngle, out hit, 5000000.0f))							//check if anything is in the way, if so then draw shadow
				lightmap.SetPixel((int)(hit.textureCoord.x*LightmapResolution),
				 (int)(hit.textureCoord.y*LightmapResolution), Color.white);					//draw lightmap based on raycast hit	
					
				Debug.DrawLine(terrainPoint-LightAngle,hit.point,Color.yellow);					//for creation checking
				
			}
		}
	
		lightmap.Apply();																	//apply changes to texture
	
		renderer.material.SetTexture("_LightMap",lightmap);									//apply lightmap to terrain material

		for(int k=0;k<SmoothPasses;k++){													//the more passes the smoother the image
			for (int x=0;x<LightmapResolution;x++){ 										//smooth map, tripling the number of passes makes a great difference
			for(int y=0;y<LightmapResolution;y++){
				float c = lightmap.GetPixel(x,y).r;											//get color of terrain
				int count = 1;																//count variable 
	
				if (x+1 < LightmapResolution){												//check x index +1 and below LightmapResolution
					c += lightmap.GetPixel(x+1,y).r;										//add pixels x+1 to color (position is an input variable d'uh)
					count++;																//add to counter
					}
					
				if (x-1 >= 0){																//check x index >= 0
					c += lightmap.GetPixel(x-1,y).r;
					count++;
					}
								
				if (y+1 < LightmapResolution){
					c += lightmap.GetPixel(x,y+1).r;
					count++;
					}
								
				if (y-1 >= 0){
					c += lightmap.GetPixel(x,y-1).r;
					count++;
					}
								
				c /= count;																	//normalise by number of colors gathered
				lightmap.SetPixel(x,y,new Color(c,c,c,1));									//apply color changes to lightmap
					
				}
			}
		}
		lightmap.Apply();																	//apply changes again
		renderer.material.SetTexture("_LightMap",lightmap);									//apply to material

	}
	
	private void SaveAsset(Mesh meshToSave, string lName){
		Mesh meshAsset = meshToSave;
		
		}
	}
