/*
 * When the player enters this trigger, refreshed is cleared, so Leaderboard's next Update fetches
 * and redraws the board.
 */
using UnityEngine;
using ModTool.Interface;

public class LeaderboardTrigger : ModBehaviour
{
    public GameObject leaderboardHandler;

    void OnTriggerEnter(Collider other)
    {
        if (other.transform.root.name == "Player_Human")
        {
            leaderboardHandler.GetComponent<Leaderboard>().refreshed = false;
        }
    }

}
