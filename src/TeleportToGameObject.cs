/*
 * When anything under the Player_Human root enters this trigger, the object named Player_Human is
 * moved to teleportTo's position.
 */
using UnityEngine;
using ModTool.Interface;

public class TeleportToGameObject : ModBehaviour
{

    public GameObject teleportTo;

    void OnTriggerEnter(Collider other)
    {
        if (other.transform.root.name == "Player_Human")
        {
            GameObject player = GameObject.Find("Player_Human");
            player.transform.position = teleportTo.transform.position;
        }
    }

}
