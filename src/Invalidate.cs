/*
 * When the player's root object enters this trigger, it zeroes the Leaderboard timer and marks it
 * sent, so Update posts nothing until SetStartTime clears sent again.
 */
using UnityEngine;
using ModTool.Interface;

public class Invalidate : ModBehaviour
{

    public GameObject leaderboardHandler;

    void OnTriggerEnter(Collider other)
    {
        if (other.transform.root.name == "Player_Human")
        {
            Debug.Log("Invalidated Timer.");
            leaderboardHandler.GetComponent<Leaderboard>().startTime = 0.0f;
            leaderboardHandler.GetComponent<Leaderboard>().endTime = 0.0f;
            leaderboardHandler.GetComponent<Leaderboard>().sent = true;
        }
    }

}
