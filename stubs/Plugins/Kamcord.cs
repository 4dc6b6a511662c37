// Stand-in of the Kamcord video-capture SDK: no video here. A recording counts the frames it is
// handed, and the view reports how many frames the last recording holds.
using System;

public static class Kamcord
{
	static bool recording;
	public static int framesCaptured;
	public static int lastRecordingFrames;
	public static string twitterDescription = string.Empty;

	public static bool IsRecording() { return recording; }

	public static void StartRecording()
	{
		recording = true;
		framesCaptured = 0;
	}

	public static void StopRecording()
	{
		if (!recording) return;
		recording = false;
		lastRecordingFrames = framesCaptured;
	}

	public static void CaptureFrame()
	{
		if (recording) framesCaptured++;
	}

	public static void ShowView()
	{
		Console.WriteLine("Kamcord view: last recording holds " + lastRecordingFrames + " frames");
	}

	public static void SetTwitterDescription(string description)
	{
		twitterDescription = description;
	}
}

// Stand-in of Kamcord's custom UI callback interface; the scripts implement it with no members.
public interface KamcordCustomUICallbackInterface
{
}
