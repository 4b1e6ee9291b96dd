/*
 * One skill node. Its rank is loaded from and saved to PlayerPrefs under the current build number
 * of the Witcher singleton. Each rank change refreshes the tab header for the skill's tree, and
 * that refresh recolours every skill in the tab. A skill becomes available once the ranks spent on
 * lower tiers of its tab reach PointsRequired. A click either puts the skill into the mutagen slot
 * picked in selection mode, or marks it selected and shows it in the preview.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System.Linq;
using System;

public class WitcherSkill : MonoBehaviour
{
    #region Fields
    public int Tab;
    public string Name;
    public List<string> WitcherRanks;
    /// <summary>
    /// Backing field for Rank. ResetRank writes it directly and skips the saving, counter update
    /// and header refresh that the Rank setter does.
    /// </summary>
    private int _rank = 0;
    public int Tier;
    public int PointsRequired;
    public bool Selected;
    private Image border = null;
    private Image icon;
    #endregion

    #region Properties
    public Sprite Sprite { get; private set; }

    /// <summary>
    /// Found lazily from a child tagged Border on the first read. If no such child exists it stays
    /// null and the search runs again on the next read.
    /// </summary>
    public Image Border
    {
        get
        {
            if (this.border == null)
            {
                this.SearchBorder();
            }
            return this.border;
        }
        set
        {
            this.border = value;
        }
    }

    public Image Icon
    {
        get
        {
            if (this.icon == null)
            {
                this.SearchIcon();
            }

            return this.icon;
        }
        set
        {
            this.icon = value;
        }
    }

    #endregion

    #region Events
    public event EventHandler RankChangedEvent;
    #endregion

    #region Methods
    public void UpdateBorder()
    {
        if (this.Rank > 0)
        {
            this.Border.color = Color.white;
        }
        else
        {
            this.Border.color = new Color(0, 0, 0, 0);
        }
        if (this.Available)
        {
            // For an available skill, the counter is white when ranked and dimmed when not. For an
            // unavailable skill, the counter is red if it still holds ranks and hidden otherwise.
            this.counter.color = this.Rank > 0 ? Color.white : new Color(1, 1, 1, 0.6F);
            this.Icon.color = Color.white;
        }
        else
        {
            this.counter.color = this.Rank > 0 ? Color.red : new Color(0, 0, 0, 0);
            this.Icon.color = new Color(1, 1, 1, 0.5F);
        }

        // If any mutagen slot holds this skill, the icon takes its tab's colour instead.
        if (Witcher.Instance.mutagens.FirstOrDefault(x => x.Skill != null && x.Skill.Id == this.Id) != null)
        {
            switch (Tab)
            {
                case (int) Headers.Red:
                    this.Icon.color = Color.red;
                    break;
                case (int) Headers.Blue:
                    this.Icon.color = Color.blue;
                    break;
                case (int) Headers.Green:
                    this.Icon.color = Color.green;
                    break;
                case (int) Headers.Yellow:
                    this.Icon.color = Color.yellow;
                    break;
            }
        }
    }

    public bool Available
    {
        get
        {
            // Sums the ranks of skills in the same tab on strictly lower tiers. For example,
            // PointsRequired 6 with ranks 3 and 2 below gives 5, so the skill stays unavailable
            // until one more point is spent.
            return Witcher.Instance.skills == null
                    ? false
                    : Witcher.Instance.skills.Where(x => x.Tab == this.Tab && x.Tier < Tier).Select(y => y.Rank).Sum() >= PointsRequired;
        }
    }
    public int Id;

    public int Rank
    {
        set
        {
            // A value above the number of rank entries, or any value while WitcherRanks is null,
            // is ignored without an error.
            if (this.WitcherRanks == null || value > this.WitcherRanks.Count)
            {
                return;
            }
            this._rank = value;
            this.counter.text = string.Format("{0}/{1}", this._rank, this.WitcherRanks.Count);
            // Every set, including the one from Init, saves the rank and refreshes the tab header
            // and the points total.
            PlayerPrefs.SetInt("BUILD" + Witcher.Instance.CurrentBuildNumber + "SKILL" + this.Id, this._rank);
            Witcher.Instance.UpdateTabHeaders((Headers)this.Tab);
            // initialized is false while Init loads the stored rank, so only later changes raise
            // RankChangedEvent.
            if (this.RankChangedEvent != null && this.initialized == true)
            {
                this.RankChangedEvent(this, EventArgs.Empty);
            }
        }
        get
        {
            return this._rank;
        }
    }

    /// <summary>
    /// Sets only the backing field, with no save, no counter update and no event.
    /// </summary>
    public void ResetRank()
    {
        this._rank = 0;
    }

    public Text counter;
    private bool initialized = false;

    public void Init()
    {
        this.initialized = false;
        this.Rank = PlayerPrefs.GetInt("BUILD" + Witcher.Instance.CurrentBuildNumber + "SKILL" + this.Id, 0);
        this.initialized = true;
    }

    /// <summary>
    /// Checks direct children only; if several are tagged, the last match is kept.
    /// </summary>
    private void SearchBorder()
    {
        for (int i = 0; i < this.transform.childCount; i++)
        {
            if (this.transform.GetChild(i).tag == "Border")
            {
                this.Border = this.transform.GetChild(i).GetComponent<Image>();
            }
        }
    }

    private void SearchIcon()
    {
        this.Icon = this.GetComponent<Image>();
    }

    public void Click()
    {
        if (Witcher.Instance.SelectionMode)
        {
            // In selection mode, a skill with no rank cannot go into a slot.
            if (this.Rank == 0)
            {
                return;
            }

            // Puts the skill in the chosen slot, then clears it from every other slot, so this
            // click leaves it in the chosen slot alone.
            Witcher.Instance.mutagens[Witcher.Instance.SelectionSlot].Skill = this;

            for (int i = 0; i < Witcher.Instance.mutagens.Count; i++)
            {
                if (Witcher.Instance.SelectionSlot == i)
                {
                    continue;
                }
                var slot = Witcher.Instance.mutagens[i];
                if (slot.Skill != null && slot.Skill.Id == this.Id)
                {
                    slot.Skill = null;
                }
            }
            Witcher.Instance.GoToSection(4);
            // Turning selection mode off refreshes the red header, which replaces the prompt with
            // the points total.
            Witcher.Instance.SelectionMode = false;
            return;
        }
        // Outside selection mode, clears Selected on all skills, selects this one and passes it,
        // with its icon sprite, to the preview.
        Witcher.Instance.ResetSelection();
        this.Selected = true;
        this.UpdateBorder();
        this.Sprite = this.Icon.sprite;
        WitcherPreview.Instance.UpdatePreview(this);
    }
    #endregion
}
