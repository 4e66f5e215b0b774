/*
 * Keeps this object's SpriteText horizontally beside a reference label. Awake hooks the text-edit
 * callback of both labels and re-anchors this label on its left edge (After) or its right edge
 * (Before), keeping its row. After that, each edit of either label calls Reposition. Reposition
 * sets this object's x to the reference x, plus or minus the reference label's scaled width and
 * m_forcedOffset. Awake does not position the label, so nothing moves until the first edit.
 */
using UnityEngine;

public class AlignAfterLabel : MonoBehaviour
{
    public enum eDM2Align
    {
        Before = 0,
        After,
        /// <summary>
        /// qty is not an alignment. Neither switch handles it, so choosing it leaves the anchor and
        /// the position unchanged.
        /// </summary>
        qty
    }

    /// <summary>
    /// Must carry a SpriteText, because Awake reads it without a check.
    /// </summary>
    public GameObject m_refLabelGO;
    public eDM2Align m_align = eDM2Align.After;
    /// <summary>
    /// Extra world-space gap on top of the measured width. It is added for After and subtracted for
    /// Before.
    /// </summary>
    public float m_forcedOffset = 0.0f;

    SpriteText m_refLabel;
    SpriteText m_myLabel;

    void Awake()
    {
        //get labels
        m_refLabel = m_refLabelGO.GetComponent<SpriteText>();
        m_refLabel.delOnTextEdit = OnRefLabelEdit;
        m_myLabel = GetComponent<SpriteText>();
        m_myLabel.delOnTextEdit = OnMyLabelEdit;

        // Anchoring the edge that faces the reference makes longer text grow away from it. The
        // lower, upper or middle row is kept, and any other anchor falls back to the middle row.
        switch (m_align)
        {
            case eDM2Align.After:
                if(m_myLabel.anchor == SpriteText.Anchor_Pos.Lower_Left ||
                    m_myLabel.anchor == SpriteText.Anchor_Pos.Lower_Center ||
                    m_myLabel.anchor == SpriteText.Anchor_Pos.Lower_Right)
                {
                   m_myLabel.SetAnchor(SpriteText.Anchor_Pos.Lower_Left);
                }
                else if(m_myLabel.anchor == SpriteText.Anchor_Pos.Upper_Left ||
                    m_myLabel.anchor == SpriteText.Anchor_Pos.Upper_Center ||
                    m_myLabel.anchor == SpriteText.Anchor_Pos.Upper_Right)
                {
                    m_myLabel.SetAnchor(SpriteText.Anchor_Pos.Upper_Left);
                }
                else
                {
                    m_myLabel.SetAnchor(SpriteText.Anchor_Pos.Middle_Left);
                }
                break;
            case eDM2Align.Before:
                if(m_myLabel.anchor == SpriteText.Anchor_Pos.Lower_Left ||
                    m_myLabel.anchor == SpriteText.Anchor_Pos.Lower_Center ||
                    m_myLabel.anchor == SpriteText.Anchor_Pos.Lower_Right)
                {
                   m_myLabel.SetAnchor(SpriteText.Anchor_Pos.Lower_Right);
                }
                else if(m_myLabel.anchor == SpriteText.Anchor_Pos.Upper_Left ||
                    m_myLabel.anchor == SpriteText.Anchor_Pos.Upper_Center ||
                    m_myLabel.anchor == SpriteText.Anchor_Pos.Upper_Right)
                {
                    m_myLabel.SetAnchor(SpriteText.Anchor_Pos.Upper_Right);
                }
                else
                {
                    m_myLabel.SetAnchor(SpriteText.Anchor_Pos.Middle_Right);
                }
                break;
        }
    }

    void OnRefLabelEdit()
    {
        Reposition();
    }

    void OnMyLabelEdit()
    {
        Reposition();
    }

    void Reposition()
    {
        float fOffset = 0.0f;
        // With empty reference text the offset stays 0, so the label sits at the reference x
        // shifted only by m_forcedOffset.
        if (m_refLabel.Text != string.Empty)
        {
            // Example: TotalWidth 2 and WIDTH_RATIO 0.5 give an offset of 1. With the reference at
            // x 3 and a forced offset of 0.2, After gives x 4.2 and Before gives x 1.8.
            fOffset = m_refLabel.TotalWidth * CONST.WIDTH_RATIO;
        }

        switch (m_align)
        {
            case eDM2Align.After:
                // Only x changes; this object keeps its own y and z.
                gameObject.transform.position = new Vector3(m_refLabel.transform.position.x + fOffset + m_forcedOffset, transform.position.y, transform.position.z);
                break;
            case eDM2Align.Before:
                gameObject.transform.position = new Vector3(m_refLabel.transform.position.x - fOffset - m_forcedOffset, transform.position.y, transform.position.z);
                break;
        }
    }
}
