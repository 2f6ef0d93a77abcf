// The game's part: lays the map's objects out in code, rides the player through the gates and runs the frames.
using System;
using System.Linq;
using UnityEngine;

public static class Track
{
    /// <summary>
    /// Takes server address, rider name and steam id first; further arguments are ride steps, so
    /// server, Ann, 765, start, 65.4, end rides the start gate, 65.4 seconds, then the end gate.
    /// </summary>
    public static void Main(string[] args)
    {
        Lay(args[0], args[1], args[2]);
        Ride(args.Skip(3).ToArray());
        Console.WriteLine(string.Join("\n", Rows()));
        Vector3 p = GameObject.Find("Player_Human").transform.position;
        Console.WriteLine("Rider at " + p.x + " " + p.y + " " + p.z);
        Console.WriteLine("Console shows:\n" + GUI.shownText);
    }

    /// <summary>
    /// AddComponent runs Awake and OnEnable at once, so fields set after it, such as server or
    /// leaderboardHandler, are first seen by Start in Ride's first frame.
    /// </summary>
    public static void Lay(string server, string rider, string steamId)
    {
        new GameObject("Console").AddComponent<DebugStuff.ConsoleToGUI>();
        new GameObject("Player_Human").AddComponent<Collider>();
        PlayerInfoImpact info = new GameObject("PlayerInfo_Human").AddComponent<PlayerInfoImpact>();
        info.rider = rider;
        info.steamId = steamId;
        GameObject board = new GameObject("Board");
        // Rows reads back these same 50 children named 0 to 49, so both counts must stay equal.
        for (int i = 0; i < 50; i++)
        {
            GameObject row = new GameObject("" + i);
            row.AddComponent<UnityEngine.UI.Text>();
            row.transform.parent = board.transform;
        }
        GameObject handler = new GameObject("Handler");
        Leaderboard leaderboard = handler.AddComponent<Leaderboard>();
        leaderboard.mapIdentity = "Example Hill";
        leaderboard.passcode = "example-passcode";
        leaderboard.text = board;
        leaderboard.server = server;
        new GameObject("start").AddComponent<SetStartTime>().leaderboardHandler = handler;
        new GameObject("end").AddComponent<setEndTime>().leaderboardHandler = handler;
        new GameObject("invalidate").AddComponent<Invalidate>().leaderboardHandler = handler;
        new GameObject("refresh").AddComponent<LeaderboardTrigger>().leaderboardHandler = handler;
        GameObject target = new GameObject("Target");
        target.transform.position = new Vector3 { x = 10, y = 20, z = 30 };
        new GameObject("teleport").AddComponent<TeleportToGameObject>().teleportTo = target;
    }

    // A gate's name sends the rider into that gate; a number is that many seconds ridden.
    public static void Ride(params string[] steps)
    {
        Collider rider = GameObject.Find("Player_Human").GetComponent<Collider>();
        PlayerLoop.Frame(0f);
        foreach (string step in steps)
        {
            float seconds;
            // TryParse follows the current culture, so under de-DE "65,4" means 65.4 seconds.
            if (float.TryParse(step, out seconds))
            {
                PlayerLoop.Frame(seconds);
            }
            else
            {
                // Each component of the named object gets OnTriggerEnter with the player's
                // collider; a step naming no object throws here, as Find gives null.
                GameObject.Find(step).SendMessage("OnTriggerEnter", rider);
                // A frame after each gate lets any coroutine it started take its next step.
                PlayerLoop.Frame(0f);
            }
        }
        PlayerLoop.Frame(0f);
    }

    // The board's rows that hold a name.
    public static string[] Rows()
    {
        Transform board = GameObject.Find("Board").transform;
        // Unwritten rows keep null text, and a row ending in ".\t" has a rank but no name; both
        // drop out, while "1.\tAnn\t\t01:05:400" stays.
        return Enumerable.Range(0, 50).Select(i => board.Find("" + i).GetComponent<UnityEngine.UI.Text>().text)
            .Where(row => row != null && !row.EndsWith(".\t")).ToArray();
    }
}
