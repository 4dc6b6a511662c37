/*
 * Starts one scores server process per test class through xUnit's class fixture, and tests reach
 * it by booting with its address as proxy. The fixture finds a free loopback port, starts the
 * server DLL with that port and a news line, and polls until it answers before any test runs. Get
 * reads the server's state directly, and the process is killed when the class is done. Each test
 * also boots without the proxy to compare the offline menu.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

// The scores server stand-in, started on a free loopback port for these tests.
public sealed class ScoresServerProcess : IDisposable
{
	/// <summary>
	/// Base URL of the running server, passed to Host.Boot as proxy.
	/// </summary>
	public readonly string Proxy;
	readonly Process server;

	public ScoresServerProcess()
	{
		// Port 0 lets the OS pick a free port; the listener is stopped so the server can bind it.
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		// Climbs from the test output folder to the server's build folder and reuses this output's
		// configuration folder name.
		string dll = Path.Combine(AppContext.BaseDirectory, "..", "..", "..", "..", "..", "stubs", "ScoresServer", "bin",
			new DirectoryInfo(AppContext.BaseDirectory).Parent.Name, "net10.0", "ScoresServer.dll");
		// The news text given here is what the menu test expects, upper-cased.
		server = Process.Start(new ProcessStartInfo("dotnet") { ArgumentList = { dll, "--port", port.ToString(), "--news", "Fresh snow on the pass" }, RedirectStandardOutput = true });
		Proxy = "http://127.0.0.1:" + port;
		// UseProxy is off so system proxy settings don't route the loopback calls.
		using (HttpClient client = new HttpClient(new HttpClientHandler { UseProxy = false }))
			for (int i = 0; i < 100; i++)
			{
				try { client.GetStringAsync(Proxy + "/getnews.php").Wait(); return; }
				catch (AggregateException) { System.Threading.Thread.Sleep(100); }
			}
		throw new Exception("scores server did not start");
	}

	public string Get(string path)
	{
		// Blocks until the whole response is read.
		using (HttpClient client = new HttpClient(new HttpClientHandler { UseProxy = false })) return client.GetStringAsync(Proxy + "/" + path).Result;
	}

	/// <summary>
	/// Runs after every test in the class has finished.
	/// </summary>
	public void Dispose() { server.Kill(); }
}

public class OnlineTests : IClassFixture<ScoresServerProcess>
{
	readonly ScoresServerProcess server;
	public OnlineTests(ScoresServerProcess server) { this.server = server; }

	[Fact]
	public void NewsScrollsOnTheMainMenuAndWithoutTheServerTheWelcomeShows()
	{
		Host.Boot(proxy: server.Proxy);
		// The server's news is shown upper-cased as a label and newsDownloaded is set.
		Host.Expect("Label: FRESH SNOW ON THE PASS");
		Assert.True(OverController.newsDownloaded);
		// Without the proxy no news arrives and the welcome label shows instead.
		Host.Boot();
		Host.Expect("Label: Welcome to Wingsuit!");
	}

	[Fact]
	public void BestScoresAreSentAtStartAndShownInTheHighScores()
	{
		Host.Boot();
		PlayerPrefs.SetString("playerName", "Ace");
		EPP.SetInt("bestScores0", 5000);
		// A send flag of 1 marks the level-0 best as waiting to be sent; careerSend does the same
		// for the career score.
		PlayerPrefs.SetInt("scoresSend0", 1);
		EPP.SetInt("bestCareerScore", 700);
		PlayerPrefs.SetInt("careerSend", 1);
		Host.Boot(keepPrefs: true, proxy: server.Proxy);
		// Boot sends the waiting scores and clears both flags to 0.
		Assert.Equal(0, PlayerPrefs.GetInt("scoresSend0"));
		Assert.Equal(0, PlayerPrefs.GetInt("careerSend"));
		// The career score is read back from the server directly.
		Assert.Contains(",Ace,700,", server.Get("getscoresworldcareer.php"));

		Host.Click("icon_highscores");
		// The high scores list shows Ace first with 5000.
		Host.Expect("Label: 1: ACE");
		Host.Expect("Label: 5000");
		Host.Click("YOUR HIGH SCORE /");
		Host.Expect("Label: 1: ACE");
		Host.Click("arrowTexture");
		// The next level has no scores yet.
		Host.Expect("Label: CANYON RUN");
		Host.Expect("NO SCORE");
	}
}
