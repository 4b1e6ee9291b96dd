/*
 * Holds the skill placed in one mutagen slot, mirrors it in the slot's icon, text and border, and
 * saves the skill's Id per build and slot id in PlayerPrefs. Assigning Skill, or a rank change on
 * the held skill, refreshes the GUI and then raises SkillChanged, which WitcherMutagen uses to
 * recompute compatibility.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class WitcherMutagenSlot : MonoBehaviour
{
    public int id;

    private WitcherSkill skill;
    public Image image;
    public Text text;
    public Image border;

    public event EventHandler SkillChanged;

    public WitcherSkill Skill
    {
        get { return skill; }
        set
        {
            // Unsubscribing from the previous skill keeps its later rank changes from refreshing
            // this slot.
            if (skill != null)
            {
                skill.RankChangedEvent -= HandleRankChangedEvent;
            }
            skill = value;
            if (skill != null)
            {
                skill.RankChangedEvent += HandleRankChangedEvent;
                PlayerPrefs.SetInt("BUILD" + Witcher.Instance.CurrentBuildNumber + "MUTAGENSLOT" + id, skill.Id);
            }
            else
            {
                // -1 marks an empty slot; Init uses the same value as its default.
                PlayerPrefs.SetInt("BUILD" + Witcher.Instance.CurrentBuildNumber + "MUTAGENSLOT" + id, -1);
            }
            UpdateGUI();
            if (SkillChanged != null)
            {
                SkillChanged.Invoke(this, EventArgs.Empty);
            }
        }
    }

    private void HandleRankChangedEvent(object sender, EventArgs e)
    {
        UpdateGUI();
        if (SkillChanged != null)
        {
            SkillChanged.Invoke(this, EventArgs.Empty);
        }
    }

    public void Init()
    {
        // If no skill has the saved Id, including the -1 default, FirstOrDefault gives null and
        // the slot is cleared, which rewrites -1.
        Skill = Witcher.Instance.skills.FirstOrDefault(candidate =>
                                                       candidate.Id ==
                                                       PlayerPrefs.GetInt(
                                                           "BUILD" + Witcher.Instance.CurrentBuildNumber +
                                                           "MUTAGENSLOT" + id,
                                                           -1));
    }

    void UpdateGUI()
    {
        if (skill != null)
        {
            image.sprite = skill.Icon.sprite;
            image.color = skill.Icon.color;
            text.text = skill.counter.text;
            // Tab indexes TabColors directly, so that array needs an entry for every tab number.
            border.color = WitcherPreview.Instance.TabColors[skill.Tab];

        }
        else
        {
            // A fully transparent colour hides the icon without clearing its sprite.
            image.color = new Color(0, 0, 0, 0);
            text.text = string.Empty;
            border.color = Color.black;
        }
    }
}
