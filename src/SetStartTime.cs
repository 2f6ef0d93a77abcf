/*
 * Starts a run when the player's root object enters: it stores Time.time as startTime, clears
 * endTime and resets sent so that the next finish gets posted.
 */
using UnityEngine;
using ModTool.Interface;

public class SetStartTime : ModBehaviour
{

    public GameObject leaderboardHandler;

    void OnTriggerEnter(Collider other)
    {
        if (other.transform.root.name == "Player_Human")
        {
            Debug.Log("Started timer.");
            leaderboardHandler.GetComponent<Leaderboard>().startTime = Time.time;
            leaderboardHandler.GetComponent<Leaderboard>().endTime = 0.0f;
            leaderboardHandler.GetComponent<Leaderboard>().sent = false;
        }
    }

}
