/*
 * Stores Time.time as endTime when the player enters; Leaderboard's Update then posts the run
 * unless sent is already true.
 */
using UnityEngine;
using ModTool.Interface;

public class setEndTime : ModBehaviour
{

    public GameObject leaderboardHandler;

    void OnTriggerEnter(Collider other)
    {
        if (other.transform.root.name == "Player_Human")
        {
            Debug.Log("Timer Ended.");
            leaderboardHandler.GetComponent<Leaderboard>().endTime = Time.time;
        }
    }

}
