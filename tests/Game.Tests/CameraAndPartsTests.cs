/*
 * Drives flights through the Flight and Host helpers and checks the camera's modes, the
 * first-person shake, the drift after a crash, smaller scene objects and the sound switch. Each
 * test starts from a fresh boot, since Launch and ToCalibration both call Host.Boot, and the frame
 * counts set how far the game has run before each check.
 */
using UnityEngine;
using Xunit;

public class CameraAndPartsTests
{
	static Transform Camera { get { return GameObject.Find("Camera").transform; } }

	[Fact]
	public void CameraChasesThenWatchesTheLaunchFromAboveThenFollows()
	{
		Flight.ToCalibration();
		// The calibration screen sits just in front of the camera.
		RaycastHit hit;
		Assert.True(Physics.Raycast(Camera.position, Camera.forward, out hit, 1));
		Assert.Equal("CalibrateButton", hit.collider.name);
		// This is the calibrating tap, held 55 frames, and 80 frames after it the camera is
		// expected at the fixed point 8 up and 6 behind the origin.
		Flight.Tap(55, 80);
		Assert.Equal(new Vector3(0, 8, -6), Camera.position);
		// The jump tap switches to camera mode 1, which puts the camera between that point and the
		// origin on z.
		Flight.Tap(3, 20);
		Assert.Equal(1, WingCamera.cameraMode);
		Assert.True(Camera.position.z > -6 && Camera.position.z < 0);
		Host.Frames(60);
		Assert.Equal(2, WingCamera.cameraMode);
		Assert.True(Vector3.Distance(Camera.position, Flight.Flyer.position) < 10);
	}

	[Fact]
	public void FirstPersonShakesNearTheGroundAndTurnsWithFlips()
	{
		Flight.Launch();
		OverController.firstPerson = true;
		Flight.Flyer.eulerAngles = Vector3.zero;
		// Eight units above the ground is low enough to start the shake, and child 1 of the flyer
		// is the point the first-person camera is expected to sit near.
		Flight.PlaceAbove(8);
		Host.Frames(8);
		Assert.True(WingCamera.shakeAmmount > 0);
		Vector3 head = GameObject.Find("wingsuit_animated").transform.GetChild(1).position;
		Assert.True(Vector3.Distance(Camera.position, head) < 2);
		Flight.Swipe(0, 200);
		Host.Frames(10);
		Assert.True(Quaternion.Dot(Camera.rotation, Flight.Flyer.rotation) < 0.99f);
	}

	[Fact]
	public void CrashedCameraDriftsWithDyingMomentum()
	{
		Flight.Launch();
		Host.Frames(300);
		Flight.Flyer.eulerAngles = new Vector3(60, 0, 0);
		// Pitched 60 degrees nose down only 2.5 units up, the flyer crashes within three frames,
		// which stops the camera.
		Flight.PlaceAbove(2.5f);
		Host.Frames(3);
		Assert.True(WingCamera.stopCamera);
		Vector3 momentum = WingCamera.cameraMomentum;
		Vector3 before = Camera.position;
		Host.Frames(1);
		// After the crash the camera moves each frame by exactly the stored momentum, which then
		// shrinks.
		Assert.Equal(before + momentum, Camera.position);
		Assert.True(WingCamera.cameraMomentum.magnitude < momentum.magnitude);
	}

	[Fact]
	public void SmallPartsOfTheFlightScene()
	{
		Flight.Launch();
		Assert.Null(GameObject.Find("StartFlash"));
		Assert.NotNull(GameObject.Find("Ambience"));
		Assert.Equal(Flight.Flyer.position + new Vector3(0, 3, 0), GameObject.Find("WingShadow").transform.position);
		Assert.True(GameObject.Find("GoldBalloon").transform.eulerAngles.z > 10);
		Assert.True(GameObject.Find("Water").renderer.material.GetTextureOffset("_MainTex").x < 0);
		Assert.InRange(GameObject.Find("SpeedBar").transform.localScale.x, 0.025f, 0.92f);

		Host.Frames(90);
		GameObject bonus = GameObject.Find("BonusText");
		Assert.NotNull(bonus);
		Host.Frames(60);
		Assert.InRange(bonus.GetComponent<GUIText>().material.color.a, 0.3f, 0.7f);
		Host.Frames(100);
		// About 250 frames after it appeared, the bonus text object is gone.
		Assert.True(bonus == null);

		ReplayText replayText = GameObject.Find("Camera").GetComponent<WingCamera>().textPrefab;
		Assert.False(replayText.gameObject.active);
		replayText.StartBonusText("SLOW MOTION");
		Assert.Equal("SLOW MOTION", replayText.scoreText.text);
		Host.Frames(13);
		// Thirteen frames in, the replay text is about half faded, and fifteen frames later it has
		// stopped.
		Assert.InRange(replayText.scoreText.material.color.a, 0.4f, 0.6f);
		Host.Frames(15);
		Assert.False(replayText.started);

		// Pixel offsets on both axes, on the 960 x 640 screen.
		SwipeScreenLayout layout = new SwipeScreenLayout();
		// Right gives x = 960 - 10 - 100 = 850, and both give y 315, which matches 320 - 50 / 2 +
		// 20.
		Assert.Equal(new Rect(10, 315, 100, 50), layout.Left(10, 20, 100, 50));
		Assert.Equal(new Rect(850, 315, 100, 50), layout.Right(10, 20, 100, 50));
	}

	[Fact]
	public void SoundObjectsGoWhenSoundEffectsAreOff()
	{
		Host.Boot();
		// Host.Boot saves PlayerPrefs before restarting and, with keepPrefs, reloads the same
		// file, so the second start sees sfxOff set.
		PlayerPrefs.SetInt("sfxOff", 1);
		Flight.Launch(keepPrefs: true);
		Assert.False(OverController.sfxOn);
		Assert.Null(GameObject.Find("Ambience"));
	}
}
