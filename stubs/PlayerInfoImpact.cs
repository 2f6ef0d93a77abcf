// Stand-in for the game's player component, not the real one: its field names as Leaderboard spells them.
using Newtonsoft.Json;

public class PlayerInfoImpact : UnityEngine.MonoBehaviour
{
    [JsonProperty("a^sXf\u0083Y")]
    public string rider;
    [JsonProperty("r~x\x007fs{n")]
    public string steamId;
}
