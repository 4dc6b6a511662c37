/*
 * Calls Kamcord.CaptureFrame just before the attached camera renders each frame.
 */
using UnityEngine;

public class CaptureFrame : MonoBehaviour {
	void OnPreRender() {
		Kamcord.CaptureFrame();
	}
}
