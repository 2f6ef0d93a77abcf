/*
 * Times a run and talks to a leaderboard server. Trigger scripts write startTime, endTime, sent
 * and refreshed, and Update polls these fields. When endTime is set and sent is false, Update
 * posts the elapsed time once. When refreshed is cleared, it fetches the board again and writes
 * ranks, names and times into child text objects named "0" to "49".
 */
using UnityEngine;
using System.Collections;
using ModTool.Interface;
using System.Collections.Generic;
using System.Globalization;

public class Leaderboard : ModBehaviour
{
    [Tooltip("This is the name of your map, it will be displayed on the leaderboard")]
    public string mapIdentity;
    [Tooltip("This is the passcode of your map, please do not forget this. If you get this incorrect, you will not be able to submit new scores.")]
    public string passcode;
    [Tooltip("The address of the leaderboard server")]
    public string server = "https://www.leaderboards.example";
    [Tooltip("The GameObject that contains text to modify")]
    public GameObject text;
    [Tooltip("For Debugging only")]
    public float startTime = 0.0f;
    [Tooltip("For Debugging only")]
    public float endTime = 0.0f;
    [Tooltip("For Debugging only")]
    public bool sent = false;
    [Tooltip("For Debugging only")]
    public bool refreshed = false;

    /// <summary>
    /// Makes GetRequest send the request only once; RefreshLeaderboard clears it before each fetch.
    /// </summary>
    private bool requestSent;
    
    void Start()
    {
        this.RefreshLeaderboard();
    }

    void Update()
    {
        // An endTime of zero means the run is not finished; setting sent at once stops later
        // frames from posting the same time.
        if (this.endTime != 0.0f && !sent)
        {
            sent = true;
            Debug.Log("Writing to leaderboard");
            WWWForm data = new WWWForm();

            data.AddField("key", "YOUR_LEADERBOARD_KEY");
            data.AddField("Map Identity", this.mapIdentity);
            // The invariant culture keeps '.' as the decimal mark, e.g. a run from 10 to 93.25
            // sends "83.25".
            data.AddField("time", (this.endTime - this.startTime).ToString(CultureInfo.InvariantCulture));
            // This holds Time.time, the seconds since the game started, not a calendar date.
            data.AddField("date", Time.time.ToString(CultureInfo.InvariantCulture));
            data.AddField("steam_id", this.getPlayerInfo().steamID);
            data.AddField("name", this.getPlayerInfo().playerName);
            data.AddField("passcode", this.passcode);
            StartCoroutine(SendTime(this.server + "/submit_descenders_leaderboard_time", data));
        }
        if (!refreshed)
        {
            this.RefreshLeaderboard();
        }
    }

    void RefreshLeaderboard()
    {
        requestSent = false;
        StartCoroutine(GetRequest(this.server + "/descenders_leaderboards"));
        // Set right away, so Update starts one fetch for each reset instead of one per frame.
        this.refreshed = true;
    }

    IEnumerator GetRequest(string uri)
    {
        using (UnityEngine.Networking.UnityWebRequest webRequest = UnityEngine.Networking.UnityWebRequest.Get(uri))
        {
            if (!requestSent)
            {
                this.requestSent = true;
                yield return webRequest.SendWebRequest();
            }
            else
            {
                yield return null;
            }
            while (webRequest.isDone != true)
            {
                yield return new WaitForSeconds(1f);
            }
                if (webRequest.isNetworkError)
                {
                    Debug.Log("Error While Sending: " + webRequest.error);
                }
                else
                {
                    Debug.Log("Received: " + webRequest.downloadHandler.text);

                    Debug.Log(text);
                
                    this.requestSent = false;
                    LeaderboardData d = JsonUtility.FromJson<LeaderboardData>(webRequest.downloadHandler.text);
                    // Every row is first reset to its rank label, so rows past the returned
                    // entries keep no old names.
                    for (int i = 0; i < 50; i++) {
                        text.transform.Find(""+i).GetComponent<UnityEngine.UI.Text>().text = (i+1) + ".	";
                    }                
                    // times and names are read as parallel lists; each time is parsed as seconds
                    // and added after its name.
                    for (int i = 0; i < d.times.Count; i++) {
                        text.transform.Find(""+i).GetComponent<UnityEngine.UI.Text>().text += d.names[i]+"		";
                        text.transform.Find(""+i).GetComponent<UnityEngine.UI.Text>().text +=   convertToDescendersTiming(float.Parse(d.times[i], CultureInfo.InvariantCulture));
                    }                
                }

        }
    }

    /// <summary>
    /// Pads with zeros on the left, one recursion per zero: "7" with size 3 gives "007". A string
    /// already longer than size returns "error".
    /// </summary>
    private string makeNums(string time, int size) {
        if (time.Length < size) {
            return this.makeNums("0" + time, size);
        } else if (time.Length == size) {
            return time;
        } else {
            return "error";
        }
    }

    private string convertToDescendersTiming(float time) {
        // The cast happens before the division. For example, 125.5 gives minute 2, which leaves
        // 5.5, then second 5 and millisecond 500, so the result is "02:05:500". At 100 minutes or
        // more the minute part becomes "error".
        int minute = (int) time / 60;
        time -= minute * 60;
        
        int second = (int) time;
        time -= second;
        
        int millisecond = (int) (time*1000f);

        string minuteStr = minute + "";
        string secondStr = second + "";
        string millisecondStr = millisecond + "";

        minuteStr = this.makeNums(minuteStr, 2);
        secondStr = this.makeNums(secondStr, 2);
        millisecondStr = this.makeNums(millisecondStr, 3);

        return minuteStr + ":" + secondStr + ":" + millisecondStr;
    }

    /// <summary>
    /// JsonUtility maps fields by name, so these names must match the JSON keys; times arrive as
    /// strings.
    /// </summary>
    private class LeaderboardData
    {
        public List<string> times;
        public List<string> names;
    }

    private class Identification
    {
        public string playerName;
        public string steamID;
    }

    /// <summary>
    /// The response is only logged; the shown board changes only at the next refresh.
    /// </summary>
    IEnumerator SendTime(string uri, WWWForm data)
    {
        using (UnityEngine.Networking.UnityWebRequest webRequest = UnityEngine.Networking.UnityWebRequest.Post(uri, data))
        {
            yield return webRequest.SendWebRequest();
            while (webRequest.isDone != true)
            {
                yield return new WaitForSeconds(1f);
            }

            if (webRequest.isNetworkError)
            {
                Debug.Log("Error While Sending: " + webRequest.error);
            }
            else
            {
                Debug.Log("Received: " + webRequest.downloadHandler.text);
            }
        }
    }

    /// <summary>
    /// Gets the name and Steam ID by turning the PlayerInfoImpact component on PlayerInfo_Human
    /// into JSON, renaming two keys to playerName and steamID, and reading the result into
    /// Identification.
    /// </summary>
    private Identification getPlayerInfo()
    {
        GameObject playerInfo = GameObject.Find("PlayerInfo_Human");
        Component pl = playerInfo.GetComponent("PlayerInfoImpact");
        string badJSON = JsonUtility.ToJson(pl);
        badJSON = badJSON.Replace("a^sXf\u0083Y", "playerName");
        badJSON = badJSON.Replace("r~x\x007fs{n", "steamID");
        return JsonUtility.FromJson<Identification>(badJSON);

    }
}
