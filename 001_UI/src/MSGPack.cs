/*
 * Bundles a message, its display text and a UI priority into one value.
 */
using UnityEngine;

public struct MSGPack {
    public string msg;
    public string dispText;
    public UIMSGPriority priority;

    public MSGPack(string msg, UIMSGPriority p, string dispText) {
        this.msg = msg;
        priority = p;
        this.dispText = dispText;
    }
}
