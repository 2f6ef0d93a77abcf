/*
 * Drives the example track through Track.Ride and checks the board rows, the rider's position, the
 * console text and what the Python server prints for posted forms. The constructor clears the
 * scene, starts the server script with port 0, reads the port from the last word of its first
 * output line and then lays the track; Dispose kills the server. Server output read in a test thus
 * starts after that first line.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

// The engine's scene, time and log are static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test lays the example's track anew, against a stand-in server of its own on a free port.
public class JobTests : IDisposable
{
    private readonly string address;
    private readonly Process server;

    public JobTests()
    {
        // Clear runs OnDisable on the previous test's components before dropping them and sets
        // Time.time back to 0.
        PlayerLoop.Clear();
        string script = AppContext.BaseDirectory + "../../../../stubs/leaderboard_server.py";
        server = Process.Start(new ProcessStartInfo("python3", script + " 0") { RedirectStandardOutput = true });
        address = "http://127.0.0.1:" + server.StandardOutput.ReadLine().Split(' ').Last();
        Track.Lay(address, "Ann", "765");
    }

    public void Dispose()
    {
        server.Kill();
    }

    private Vector3 RiderPosition => GameObject.Find("Player_Human").transform.position;

    [Fact]
    public async Task BoardShowsServerTimesFastestFirstWhenMapStarts()
    {
        foreach (string ride in new[] { "time=6000&name=Slow", "time=65.4&name=Ann" })
        {
            await new HttpClient().PostAsync(address + "/submit_descenders_leaderboard_time", new StringContent(ride));
        }
        // With no steps Ride still runs two frames, so these rows come from the board's start-up
        // alone.
        Track.Ride();
        Assert.Equal(new[] { "1.\tAnn\t\t01:05:400", "2.\tSlow\t\terror:00:000" }, Track.Rows());
    }

    [Fact]
    public async Task RideIsPostedWithRiderAndMap()
    {
        Track.Ride("start", "65.4", "end");
        // Waits at most five seconds for the next server line; if none comes, WaitAsync throws a
        // TimeoutException and the test fails.
        string posted = await server.StandardOutput.ReadLineAsync().WaitAsync(TimeSpan.FromSeconds(5));
        Assert.Equal("""posted {"Map Identity": ["Example Hill"], "date": ["65.4"], "key": ["YOUR_LEADERBOARD_KEY"], "name": ["Ann"], "passcode": ["example-passcode"], "steam_id": ["765"], "time": ["65.4"]}""", posted);
    }

    [Fact]
    public void InvalidatedRideIsNotPosted()
    {
        Track.Ride("start", "5", "invalidate", "end", "refresh");
        Assert.Empty(Track.Rows());
    }

    [Fact]
    public void RefreshShowsRidePostedOnce()
    {
        // Under this culture the comma is the decimal mark, so "65,4" in the next line is ridden
        // as 65.4 seconds.
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        Track.Ride("start", "65,4", "end", "1", "refresh");
        Assert.Equal(new[] { "1.\tAnn\t\t01:05:400" }, Track.Rows());
    }

    [Fact]
    public void TeleportPutsRiderAtTarget()
    {
        Track.Ride("teleport");
        Assert.Equal(GameObject.Find("Target").transform.position, RiderPosition);
    }

    [Fact]
    public void ConsoleShowsNewestLineFirst()
    {
        UnityEngine.Debug.Log("first");
        UnityEngine.Debug.Log("second");
        PlayerLoop.Frame(0f);
        Assert.StartsWith("second\nfirst\n", GUI.shownText);
    }

    [Fact]
    public void GatesIgnoreAnythingButThePlayer()
    {
        Track.Ride("5");
        Collider stone = new GameObject("Stone").AddComponent<Collider>();
        foreach (string gate in new[] { "start", "end", "invalidate", "refresh", "teleport" })
        {
            GameObject.Find(gate).SendMessage("OnTriggerEnter", stone);
        }
        Leaderboard board = GameObject.Find("Handler").GetComponent<Leaderboard>();
        Assert.Equal((0f, 0f, false, true), (board.startTime, board.endTime, board.sent, board.refreshed));
        Assert.Equal(default(Vector3), RiderPosition);
    }

    [Fact]
    public void UnreachableServerIsLoggedAndRideGoesOn()
    {
        // With the server gone, connections to its address are refused, so requests sent during
        // the ride fail.
        server.Kill();
        server.WaitForExit();
        Track.Ride("start", "5", "end", "teleport");
        // Console text is newest first, so taking lines until "Started timer." keeps what was
        // logged after the timer began, each cut at its first colon.
        string[] log = GUI.shownText.Split('\n').TakeWhile(line => line != "Started timer.").Select(line => line.Split(':')[0]).ToArray();
        Assert.Equal(new[] { "Error While Sending", "Writing to leaderboard", "Timer Ended.", "Error While Sending" }, log);
        Assert.Equal(GameObject.Find("Target").transform.position, RiderPosition);
    }
}
