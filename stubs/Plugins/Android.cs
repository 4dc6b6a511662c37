// Stand-ins of the Flurry analytics and Etcetera native-alert Android plug-ins: they print what
// they were given.
using System;

public static class FlurryAndroid
{
	public static void logEvent(string eventName)
	{
		Console.WriteLine("Flurry event: " + eventName);
	}
}

public static class EtceteraAndroid
{
	public static void showAlert(string title, string message, string positiveButton)
	{
		Console.WriteLine("Alert: " + title + " - " + message + " [" + positiveButton + "]");
	}
}
