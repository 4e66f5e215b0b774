/*
 * Static helpers for finding objects by name in a hierarchy, analytics logging that is skipped
 * when the analytics service is unavailable, checking and cleaning player names, converting frames
 * to seconds, loading textures and building a device identifier. TrySetChildActive builds on
 * FindChildByName, and the other helpers stand alone.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using DorbeBex;


public class Utils {

    /// <summary>
    /// Returns the first match in GetComponentsInChildren order, which includes parentGO itself, or
    /// null if nothing matches.
    /// </summary>
    public static GameObject FindChildByName(GameObject parentGO, string childName, bool includeInactive = false) {
        GameObject childGO = null;
        foreach (Transform child in parentGO.GetComponentsInChildren(typeof(Transform), includeInactive)) {
            if(child.gameObject.name == childName) {
                childGO = child.gameObject;
                break;
            }
        }

        return childGO;
    }

    /// <summary>
    /// Collects every match instead of the first, and returns an empty array rather than null when
    /// there is none.
    /// </summary>
    public static GameObject[] FindChildrenByName(GameObject parentGO, string childName, bool includeInactive = false) {
        List<GameObject> childGOs = new List<GameObject>();
        foreach (Transform child in parentGO.GetComponentsInChildren(typeof(Transform), includeInactive)) {
            if (child.gameObject.name == childName) {
                childGOs.Add(child.gameObject);
            }
        }

        return childGOs.ToArray();
    }

    /// <summary>
    /// A missing child is ignored, so callers need no null check.
    /// </summary>
    public static void TrySetChildActive(GameObject parentGO, string childName, bool isActive, bool includeInactive = false) {
        GameObject child = Utils.FindChildByName(parentGO, childName, includeInactive);
        if(child != null) {
            child.SetActive(isActive);
        }
    }

    public static void LogEvent(string aEventName){
        // Each step of the chain is checked first, so the event is silently dropped when analytics
        // is absent or not implemented.
        if(DorbeBexs.GetInstance() != null && DorbeBexs.GetInstance().Analytics != null && DorbeBexs.GetInstance().Analytics.IsImplemented() ){
            DorbeBexs.GetInstance().Analytics.LogEvent(aEventName);
        }
    }

    public static void LogEventWithParameter(string aEventName, string aParameterName, string aParameterValue){
        if(DorbeBexs.GetInstance() != null && DorbeBexs.GetInstance().Analytics != null && DorbeBexs.GetInstance().Analytics.IsImplemented() ){
            Dictionary<string, string> parameters = new Dictionary<string, string>();
            parameters.Add(aParameterName, aParameterValue);
            DorbeBexs.GetInstance().Analytics.LogEventWithParameters(aEventName, parameters);
        }
    }

    public static bool ContainsOnlyASCIICharacter(string input){
        // True when no character falls outside U+0000 to U+007F, so an empty string also passes.
        return !Regex.IsMatch(input, @"[^\u0000-\u007F]+");
    }

    //converts frame to real time based on frame's total count and total length of animation
    public static float TimeLengthFromFrame(int frameNum, int totalFrame, float timeLength) {
        // Example: frame 15 of 30 in a 2-second animation gives 15 * 2 / 30 = 1 second.
        return (float)(((float)frameNum * timeLength) / (float)totalFrame);
    }

    public static Texture LoadTexture(string path) {
        Debug.Log("Loading texture/Image path: " + path);
        // A null result is logged as an error but still returned to the caller.
        Texture tx = Resources.Load(path, typeof(Texture)) as Texture;
        if (tx == null) {
            Debug.LogError("Can't load texture:" + path);
        }
        return tx;
    }

    public static string ValidateName(string name) {
        string validateName = string.Empty;
        // Spaces are removed, then splitting on runs of non-word characters and rejoining drops
        // punctuation, so "Jo hn!" becomes "John".
        name = name.Replace(" ", string.Empty);
        string[] nameToken = Regex.Split(name, @"\W+");
        foreach (string str in nameToken) {
            if (str.Length > 0) {
                validateName += str;
            }
        }

        //limit the size to max character length
        name = validateName.Substring(0, Mathf.Min(CONST.MAX_PLAYER_NAME_LENGTH, validateName.Length));

        return name;
    }

    public static bool IsValidPlayerName(string name) {
        string[] invalidNameValue = { "PLAYER", "JOUEUR", "SPIELER", "JUGADOR", "GIOCATORE", "JOGADOR" };
        foreach (string value in invalidNameValue) {
            // Rejects the default name in several languages, compared through ToUpper, so "player"
            // is also invalid.
            if (value.Equals(name.ToUpper()))
                return false;
        }

        return true;
    }

    public static string GetUUID() {
        // Mobile platforms use Unity's device identifier, and other platforms build one from
        // network adapters.
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android) {
            return SystemInfo.deviceUniqueIdentifier;
        }

        int tries = 0;
        string mac = string.Empty;
        try {
            System.Net.NetworkInformation.NetworkInterface[] nice = System.Net.NetworkInformation.NetworkInterface.GetAllNetworkInterfaces();
            foreach (System.Net.NetworkInformation.NetworkInterface adapter in nice) {
                // Joins the physical addresses of at most two adapters that report a non-empty
                // address.
                if (tries >= 2) break;
                System.Net.NetworkInformation.IPInterfaceProperties properties = adapter.GetIPProperties();
                if (adapter.GetPhysicalAddress().ToString() != string.Empty) {
                    mac += adapter.GetPhysicalAddress().ToString();
                    tries++;
                }
            }
        } catch (System.Exception e) {
            // A failure is only logged, and whatever was gathered so far is returned, possibly an
            // empty string.
            Debug.Log(e.Message);
        }

        return mac;
    }
}
