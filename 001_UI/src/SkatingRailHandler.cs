/*
 * Builds collision, achievement, respawn and rail data from scene objects, then moves the skater
 * along rails. Init must run first to find raildata, restart, proxy_node_follow and the profile.
 * apply_colliders and init_achievement prepare colliders and triggers, while init_rails and
 * init_points copy child positions into lists and destroy their source objects. find_point chooses
 * the nearest respawn, find_node snaps onto the nearest rail node and starts a grind, and
 * follow_nodes, called each frame, advances along railList until the grind ends. The grind methods
 * share iCount, nodeProgression and isOnSlider, and read and write many gScript fields.
 */
using System;
using System.Collections;
using UnityEngine;

public class SkatingRailHandler : MonoBehaviour {
    public SkatingEngine gScript;

    private GameObject railObj;
    public Transform vObj;

    private GameObject respawnObj;  
    private ArrayList respawnPoints;
    private ArrayList respawnEuler;
    private Transform rail_trans;
    private Transform spawn_trans;
    /// <summary>
    /// Current index into railList while grinding; init_rails and init_points also count into it
    /// but reset it to 0 afterwards.
    /// </summary>
    private int iCount;
    public Vector3 lastPos;

    /// <summary>
    /// Rail node positions in raildata's child order; nodes at neighbouring indices are treated as
    /// adjacent along the rail.
    /// </summary>
    private ArrayList railList;
    private Transform r_trans;
    private Transform ptr_trans;
    private Vector3 nearestNode;
    /// <summary>
    /// "forward" steps the index up, "backward" down; any other value leaves the target index at 0.
    /// </summary>
    private string nodeProgression;
    public bool isNode;
    public bool isOnSlider;
    public bool isSliding;
    /// <summary>
    /// Compared with 50 when a grind ends and reset to 0 afterwards.
    /// </summary>
    private float balance;
    public string grindTrick;
    /// <summary>
    /// When true, ending a grind with balance under 50 releases it and checks the "perfect" trick.
    /// </summary>
    public bool resetTrick;
    private string lastDir;
    private Vector3 lastGrindPos;
    private ArrayList switchModList;
    private ArrayList nearNodes;
    private bool hasDonePickpAchiev;

    private PlayerProfile profile;
    /// <summary>
    /// Sequential index sent to the GUI for each item already picked up, starting at 0.
    /// </summary>
    private int pickedItem;

    public void Init() {
        railObj = GameObject.Find("raildata");
        rail_trans = railObj.transform;

        respawnObj = GameObject.Find("restart");
        spawn_trans = respawnObj.transform;

        r_trans = gScript.transform;
        ptr_trans = GameObject.Find("proxy_node_follow").transform;

        iCount = 0;
        isNode = false;
        resetTrick = true;
        lastPos = Vector3.zero;

        railList = new ArrayList();

        switchModList = new ArrayList();
        nearNodes = new ArrayList();

        respawnEuler = new ArrayList();
        respawnPoints = new ArrayList();

        profile = PlayerProfileManager.GetCurrentProfile();
    }

    public void apply_colliders() {
        GameObject v_parent;
        v_parent = new GameObject("v_parent");
        vObj = v_parent.transform;
        vObj.position = new Vector3(0.0f, 0.0f, 0.0f);
        // v_parent sits at the origin under col_trans and collects the switch_ and vert_ pieces.
        vObj.parent = gScript.col_trans;

        foreach (Transform child in gScript.col_trans) {
            string p = child.gameObject.name;
            // Names containing "_mesh" get a MeshCollider, every other child a BoxCollider.
            if (p.IndexOf("_mesh") > -1) {
                child.gameObject.AddComponent<MeshCollider>();
            }
            else {
                child.gameObject.AddComponent<BoxCollider>();
            }
            if (p.IndexOf("switch_") > -1 || p.IndexOf("vert_") > -1) {
                switchModList.Add(p);
            }
        }

        // Reparenting is done in a second pass so col_trans's child list does not change while the
        // foreach walks it.
        for (int i = 0; i < switchModList.Count; i++) {
            string a = switchModList[i] as string;
            Transform t = gScript.col_trans.Find(a);
            t.parent = vObj;   
        }
    }

    /// <summary>
    /// Only direct children of "environment" are checked, in the order pickup_, secret_,
    /// special_trick_; a name matching several goes to the first matching branch.
    /// </summary>
    public void init_achievement() {
        GameObject achieveObj;
        achieveObj = GameObject.Find("environment");
        
        foreach (Transform child in achieveObj.transform) {
            if (child.name.IndexOf("pickup_") > -1) {
                pickup_item(child);
            }
            else if (child.name.IndexOf("secret_") > -1) {
                config_secret(child);
            }
            else if (child.name.IndexOf("special_trick_") > -1) {
                special_trick(child);
            }
        }
    } 

    private void config_secret(Transform t) {
        // The trigger and tag exist only in Career mode; the renderer is hidden in every mode.
        if (CONST.GAME_MODE == GameMode.Career) { // add secret achievement
            BoxCollider boxCol = t.gameObject.AddComponent(typeof(BoxCollider)) as BoxCollider;
            boxCol.isTrigger = true;
            t.gameObject.tag = AchievementTag.SecretArea.ToString();
        }
        t.gameObject.GetComponent<Renderer>().enabled = false;
    }

    private void pickup_item(Transform t) {
        bool isPickedUp = profile.HasPickedup(t.name);

        // Unpicked items in Career spin and become triggers; all others are hidden, and in Career
        // the already-picked ones are reported to the GUI with a running index.
        if (CONST.GAME_MODE == GameMode.Career && !isPickedUp) {
            t.gameObject.AddComponent(typeof(AutoSpin));
            BoxCollider boxCol = t.gameObject.AddComponent(typeof(BoxCollider)) as BoxCollider;
            boxCol.isTrigger = true;
            t.gameObject.tag = AchievementTag.PickupItem.ToString();
        }
        else {
            t.gameObject.GetComponent<Renderer>().enabled = false;
            if (CONST.GAME_MODE == GameMode.Career && isPickedUp) {
                SkatingGUIHandler.INSTANCE.pickup_item(pickedItem);
                pickedItem++;
            }
        }
    }

    private void special_trick(Transform t) {
        // Same pattern as config_secret: Career adds a tagged trigger, every mode hides the
        // renderer.
        if (CONST.GAME_MODE == GameMode.Career) {
            BoxCollider boxCol = t.gameObject.AddComponent(typeof(BoxCollider)) as BoxCollider;
            boxCol.isTrigger = true;
            t.gameObject.tag = AchievementTag.SpecialTrick.ToString();
        }
        t.gameObject.GetComponent<Renderer>().enabled = false;
    }

    public void init_rails() {
        foreach(Transform child in rail_trans){
            iCount += 1;
            railList.Add(child.position);
        }
        iCount = 0;
        // Destroying raildata leaves railList as the only copy of the node positions.
        UnityEngine.Object.Destroy(railObj);
    }

    public void init_points() {
        foreach (Transform child in spawn_trans) {
            iCount += 1;
            respawnPoints.Add(child.position);
            respawnEuler.Add(child.eulerAngles);
        }
        iCount = 0;
        // Rotations are stored in respawnEuler at the same index as their position in
        // respawnPoints.
        UnityEngine.Object.Destroy(respawnObj);
    }

    public void find_point() {
        // Points 100000 or more away are never chosen; if none is closer, restartPos and
        // restartRot keep their old values, and on a tie the earlier point wins.
        float shortestDist = 100000.0f;
        Vector3 temp = gScript.m_trans.position;
        for (int j = 0; j < respawnPoints.Count; j++) {
            Vector3 a = (Vector3) respawnPoints[j];
            float dist = Vector3.Distance(temp, a);
            if (dist < shortestDist) {
                shortestDist = dist;
                gScript.restartPos = a;
                gScript.restartRot = (Vector3) respawnEuler[j];
            }
        }
    }

    public void find_node() {
        
        isNode = false;
        iCount = 0;

        Vector3 temp = gScript.bf_trans.position;
        // Only nodes within 8 units of bf_trans can start a grind.
        float shortestDist = 8.0f;
        for (int i = 0; i < railList.Count; i++) {
            Vector3 p = (Vector3) railList[i];
            float dist = Vector3.Distance(temp, p);

            // The radius shrinks to each accepted distance and accepted indices go to the front,
            // so nearNodes[0] is the closest. Example: distances 6, 7, 3 insert index 0, skip
            // index 1, then insert index 2, giving [2, 0].
            if (dist <= shortestDist) {
                shortestDist = dist;
                nearNodes.Insert(0, i);
            }
        }

        if (nearNodes.Count > 0) {
            int nn = (int) nearNodes[0];
            Vector3 cachedPt = (Vector3) railList[nn];
            iCount = nn;
            nearestNode = cachedPt;
            isNode = true;

            // isGrind is true only for the switch_transition call here and is set true again near
            // the end of the method.
            gScript.isGrind = true;
            gScript.switch_transition(0);
            gScript.isGrind = false;
            gScript.inAir = false;
            gScript.isOkToInterrupt = true;
            gScript.animOverride = 0;

            gScript.m_trans.position = cachedPt;
            gScript.sCommand = grindTrick;
            gScript.push_command();
            gScript.hold_2 = true;   
        }
        // Cleared so the next call starts with an empty list.
        nearNodes.Clear();

        if (isNode == true) {
            // Neighbours are clamped to the list, so at index 0 the "before" node is the node
            // itself.
            int before_i = Mathf.Max(iCount - 1, 0);
            int after_i = Mathf.Min(iCount + 1, railList.Count - 1);

            Vector3 minusPt = (Vector3) railList[before_i];
            Vector3 plusPt = (Vector3) railList[after_i];

            string tempDir = "backward";
            float distTest1 = Vector3.Distance(gScript.bf_trans.position, minusPt);
            float distTest2 = Vector3.Distance(gScript.bf_trans.position, plusPt);

            Vector3 forwardPt = minusPt;
            tempDir = "backward";
            // tempDir names whichever neighbour is nearer to bf_trans, with ties going to the next
            // index.
            if (distTest1 >= distTest2) {
                forwardPt = plusPt;
                tempDir = "forward";
            }

            ptr_trans.position = gScript.m_trans.position;
            ptr_trans.rotation = gScript.m_trans.rotation;
            ptr_trans.LookAt(forwardPt, Vector3.up);

            // Heading within 50 degrees of the nearer neighbour keeps that direction, otherwise it
            // is reversed. Example: plus is nearer but the skater faces 120 degrees away, so
            // progression is "backward".
            float angleDivergence = Vector3.Angle(gScript.m_trans.forward, ptr_trans.forward);

            switch (tempDir) {
                case "forward":
                    if (angleDivergence < 50.0f) {
                        nodeProgression = "forward";
                    }
                    else {
                        nodeProgression = "backward";
                    }
                    break;

                case "backward":
                    if (angleDivergence < 50.0f) {
                        nodeProgression = "backward";
                    }
                    else {
                        nodeProgression = "forward";
                    }
                    break;
            }
            
            gScript.balance_ptr.position = gScript.m_trans.position;
            gScript.balance_ptr.rotation = gScript.m_trans.rotation;
            isSliding = true;
            gScript.toggle_shadow(false);
            gScript.sound_script.play_audio("rHit");

            // Only trick2L and trick2R keep isSliding true and use the slide sound; every other
            // trick uses the grind sound.
            switch (grindTrick) {
                case "trick2L":
                    gScript.sound_script.play_grind_sound("slide_fx");
                    break;
                case "trick2R":
                    gScript.sound_script.play_grind_sound("slide_fx");
                    break;
                default:
                    isSliding = false;
                    gScript.sound_script.play_grind_sound("grind_fx");
                    break;
            }

            Debug.Log(nodeProgression);
            gScript.isGrind = true;
            gScript.isOkToCast = false;
            isOnSlider = true;
        }
    }

    /// <summary>
    /// Expected to run each frame after find_node has set nodeProgression and iCount; it uses
    /// Time.deltaTime for its smoothing.
    /// </summary>
    public void follow_nodes() {
        int aIndex = 0;

        switch (nodeProgression) {
            case "forward":
                aIndex = Mathf.Min(iCount + 1, railList.Count - 1);
                break;

            case "backward":
                aIndex = Mathf.Max(iCount - 1, 0);
                break;
        }

        Vector3 cachedPt = gScript.m_trans.position;
        Vector3 tPt = (Vector3) railList[aIndex];
        float tDist = Vector3.Distance(cachedPt, tPt);
        // The skater covers about 4.8 × deltaTime of the remaining gap each frame; at 60 fps that
        // is about 0.08 of it.
        Vector3 followPathPt_ = Vector3.Lerp(cachedPt, tPt, 4.7999997f * Time.deltaTime);

        // Aiming at the first or last index ends the slide, so the end nodes are never reached
        // while grinding.
        if (!((aIndex < railList.Count - 1) & (aIndex > 0))) {
            isOnSlider = false;
        }

        // A target over 40 units away, a "bail" state or gTime at or below 0 also ends the slide.
        if ((tDist > 40.0f) | (gScript.myStat == "bail") | (gScript.gTime <= 0)) {
            isOnSlider = false;
        }

        Quaternion toFollowRot;

        if (!isOnSlider) {
            // The isGrind check makes the end-of-grind cleanup run once, since it sets isGrind
            // false.
            if (gScript.isGrind == true) {
                if (balance < 50.0f) {
                    gScript.isOkToInterrupt = true;
                    if (resetTrick == true) {
                        gScript.release_balance_grind("grind", 0);
                        gScript.score_script.check_tricklist("perfect");
                    }
                }
                lastPos = gScript.m_trans.position;
                isNode = false;
                gScript.toggle_shadow(true);
                balance = 0.0f;
                gScript.isGrind = false;
                gScript.isOkToCast = true;   
            }
        }
        else {
            ptr_trans.position = gScript.m_trans.position;
            ptr_trans.rotation = gScript.m_trans.rotation;
            ptr_trans.LookAt(tPt, Vector3.up);

            // Rotation eases toward the direction of the target node at 18 × deltaTime per frame.
            toFollowRot = Quaternion.Slerp(gScript.m_trans.rotation, ptr_trans.rotation, 18.0f * Time.deltaTime);

            gScript.m_trans.position = followPathPt_;
            gScript.m_trans.rotation = toFollowRot;

            // Within 10 units, the index steps on, so the target moves to the next node before the
            // current one is reached.
            if (tDist <= 10.0f) {
                switch (nodeProgression) {
                    case "forward":
                        iCount = Mathf.Min(iCount + 1, railList.Count - 1);
                        break;

                    case "backward":
                        iCount = Mathf.Max(iCount - 1, 0);
                        break;
                }
            }

            // This moves the logic vector close to the displayed objects pos + rot
            gScript.balance_ptr.position = gScript.m_trans.position;
        }
    }
}
