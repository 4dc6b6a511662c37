/*
 * Loads level scenes and checks their procedural terrain: the same seed gives the same heights,
 * the mesh and trees have colliders, water sits below the lowest point, the blended texture is
 * saved as a PNG, and the flat grid builds its mesh. LoadLevelTerrain sets currentLevel before
 * loading, waits two frames, and returns the terrain's vertices. Private members are reached by
 * reflection where a test calls the terrain's internals.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class TerrainTests
{
	static Vector3[] LoadLevelTerrain(int level)
	{
		// Set before loading so the scene builds this level's terrain.
		OverController.currentLevel = level;
		Application.LoadLevel(OverController.levels[level].name);
		Host.Frames(2);
		return GameObject.Find("Terrain").GetComponent<MeshFilter>().mesh.vertices;
	}

	[Fact]
	public void TheSameLevelGivesTheSameTerrainAndAnotherLevelAnother()
	{
		Host.Boot();
		Vector3[] first = LoadLevelTerrain(0);
		// A 65 by 65 grid gives 4225 vertices.
		Assert.Equal(65 * 65, first.Length);
		// The seed in use is stored as lastSeed.
		Assert.Equal(OverController.levelSeed, PlayerPrefs.GetInt("lastSeed"));
		Vector3[] again = LoadLevelTerrain(0);
		// Only heights are compared; loading level 0 twice gives the same ones.
		Assert.Equal(first.Select(v => v.y), again.Select(v => v.y));
		Vector3[] other = LoadLevelTerrain(1);
		Assert.NotEqual(first.Select(v => v.y), other.Select(v => v.y));
	}

	[Fact]
	public void ValleyHasACollidingMeshMergedTreesAndWaterBelowItsLowestPoint()
	{
		Host.Boot();
		Vector3[] vertices = LoadLevelTerrain(0);
		RaycastHit hit;
		// A ray straight down from 500 units hits the terrain's own collider.
		Assert.True(Physics.Raycast(new Vector3(0, 500, 1000), -Vector3.up, out hit));
		Assert.Equal("Terrain", hit.collider.name);
		// Water sits 700 below the lowest vertex, checked to two decimals.
		Assert.Equal(vertices.Min(v => v.y) - 700, GameObject.Find("Water").transform.position.y, 2);

		GameObject trees = GameObject.Find("tree(Clone)");
		Mesh merged = trees.GetComponent<MeshCollider>().sharedMesh;
		// The merged collider holds 4 vertices for each child tree plus the parent.
		Assert.Equal((trees.transform.childCount + 1) * 4, merged.vertexCount);
		Assert.True(trees.transform.childCount > 10);
		// Child trees are inactive; only the merged collider remains.
		Assert.All(trees.transform.Cast<Transform>(), t => Assert.False(t.gameObject.active));
		Vector3 planted = trees.transform.GetChild(0).position;
		Assert.True(planted.y < -2000);
		// Child positions serve as offsets from the parent, and a ray just above one hits the
		// merged collider.
		Assert.True(Physics.Raycast(trees.transform.position + planted + new Vector3(0, 100, 0), -Vector3.up, out hit));
		Assert.Equal("tree(Clone)", hit.collider.name);
	}

	[Fact]
	public void BlendedTextureIsWrittenAsAPngOfItsSize()
	{
		Host.Boot();
		LoadLevelTerrain(0);
		string file = Path.Combine(Application.dataPath, "Resources", "savedTex.png");
		// The saved file is read back with the PNG reader.
		BigGustave.Png png = BigGustave.Png.Open(File.ReadAllBytes(file));
		Assert.Equal(128, png.Width);
		Assert.Equal(128, png.Height);
		Texture2D blended = (Texture2D)GameObject.Find("Terrain").GetComponent<MeshRenderer>().material.mainTexture;
		// Texture row 127 is the top in Unity, matching PNG row 0.
		Color corner = blended.GetPixel(0, 127);
		BigGustave.Pixel top = png.GetPixel(0, 0);
		// The red channel is clamped to 0–1 and scaled to a byte before comparing.
		Assert.Equal((byte)System.Math.Round(Mathf.Clamp01(corner.r) * 255), top.R);
		// With no Resources folder to write to, the terrain still gets its texture and the seed.
		Directory.Delete(Path.Combine(Application.dataPath, "Resources"), true);
		// lastSeed is zeroed so the check shows it is written again.
		PlayerPrefs.SetInt("lastSeed", 0);
		LoadLevelTerrain(0);
		GameObject terrain = GameObject.Find("Terrain");
		Assert.Same(terrain.GetComponent<ProceduralTerrain3D_Script>().blankTex, terrain.GetComponent<MeshRenderer>().material.mainTexture);
		Assert.Equal(OverController.levelSeed, PlayerPrefs.GetInt("lastSeed"));
	}

	[Fact]
	public void SubdividingFillsEveryPointUpToTheEdges()
	{
		Host.Boot();
		LoadLevelTerrain(0);
		ProceduralTerrain3D_Script terrain = GameObject.Find("Terrain").GetComponent<ProceduralTerrain3D_Script>();
		float[][] flat = { new float[] { 1, 1, 1 }, new float[] { 1, 1, 1 }, new float[] { 1, 1, 1 } };
		// Subdivide is private, so it is called by reflection.
		float[][] finer = (float[][])typeof(ProceduralTerrain3D_Script).GetMethod("Subdivide", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(terrain, new object[] { flat });
		// A flat 3 by 3 grid stays all ones, edges included.
		Assert.All(finer, row => Assert.All(row, h => Assert.Equal(1f, h)));
	}

	[Fact]
	public void FlatGridTerrainHasItsMeshAndCollider()
	{
		Host.Boot();
		LoadLevelTerrain(0);
		GameObject flat = GameObject.Find("FlatGround");
		ProceduralTerrain3D_2 grid = flat.GetComponent<ProceduralTerrain3D_2>();
		// The grid has one vertex per width-by-length point.
		Assert.Equal(grid.meshWidth * grid.meshLength, flat.GetComponent<MeshFilter>().mesh.vertexCount);
		RaycastHit hit;
		Assert.True(Physics.Raycast(flat.transform.position + new Vector3(100, 50, 100), -Vector3.up, out hit));
		Assert.Equal("FlatGround", hit.collider.name);

		// The default grid, longer than it is wide, and one wider than it is long.
		ProceduralTerrain3D_2 longGrid = new GameObject("LongGround").AddComponent<ProceduralTerrain3D_2>();
		ProceduralTerrain3D_2 wideGrid = new GameObject("WideGround").AddComponent<ProceduralTerrain3D_2>();
		wideGrid.meshWidth = 30;
		wideGrid.meshLength = 10;
		// One frame lets both new grids build their meshes.
		Host.Frames(1);
		Vector2[] uv = longGrid.GetComponent<MeshFilter>().mesh.uv;
		// The default grid's last UV is (1, 1).
		Assert.Equal(new Vector2(1, 1), uv[uv.Length - 1]);
		// A 30 by 10 grid gives 300 vertices.
		Assert.Equal(300, wideGrid.GetComponent<MeshFilter>().mesh.vertexCount);
	}
}
