/*
 * Shows a detail panel for one skill, with its rank texts, rank counter, tab colour and plus/minus
 * buttons, and lets the player step the rank. Other scripts reach it through the static Instance
 * set in Awake, as WitcherMutagenSlot does for TabColors. The panel is shown and hidden by scaling
 * its transform to one or zero.
 */
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public enum Headers
{
    Red,
    Blue,
    Green,
    Yellow
}

public class WitcherPreview : MonoBehaviour
{
    public static WitcherPreview Instance;

    public Text skillDescription;
    public Text skillTitle;
    public Text rankCount;
    public Image skillImage;
    public Image background;

    private WitcherSkill actualSkill;
    public GameObject plus;
    public GameObject minus;

    public Color[] TabColors;

    void Awake()
    {
        Instance = this;
    }

    public void UpdatePreview(WitcherSkill skill)
    {
        // Plus shows only below the last rank of an available skill, minus only above zero;
        // ClickPlus and ClickMinus rely on this to keep Rank within 0..WitcherRanks.Count.
        this.plus.SetActive(skill.Rank < skill.WitcherRanks.Count && skill.Available);
        this.minus.SetActive(skill.Rank > 0);
        var stringBuilder = new StringBuilder();
        if (!skill.Available)
        {
            stringBuilder.AppendLine("You need " + skill.PointsRequired +
                                     " points in the previous tiers to put a point in this skill!\n");
            stringBuilder.AppendLine("First rank:");
            stringBuilder.AppendLine(skill.WitcherRanks[0]);
        }
        else
        {
            stringBuilder.AppendLine("Actual rank:");
            // WitcherRanks[i] describes rank i+1: at Rank 2 of 3 the actual text is index 1 and
            // the next is index 2, while at Rank 3 the next is None.
            stringBuilder.AppendLine(skill.Rank == 0 ? "None" : skill.WitcherRanks[skill.Rank - 1]);
            stringBuilder.AppendLine(string.Empty);
            stringBuilder.AppendLine("Next rank:");
            stringBuilder.AppendLine(skill.Rank >= skill.WitcherRanks.Count ? "None" : skill.WitcherRanks[skill.Rank]);
        }
        skillDescription.text = stringBuilder.ToString();
        skillTitle.text = skill.Name;
        rankCount.text = string.Format("{0}/{1}", skill.Rank, skill.WitcherRanks.Count);
        background.color = TabColors[skill.Tab];
        skillImage.sprite = skill.Sprite;
        Witcher.Instance.UpdateTabHeaders((Headers) skill.Tab);
        // Remembered so ClickPlus and ClickMinus act on the skill last shown.
        actualSkill = skill;
        this.gameObject.transform.localScale = Vector3.one;
    }

    public void ClickPlus()
    {
        actualSkill.Rank++;
        this.UpdatePreview(actualSkill);
    }

    public void ClickMinus()
    {
        actualSkill.Rank--;
        this.UpdatePreview(actualSkill);
    }

    public void ClosePreview()
    {
        this.gameObject.transform.localScale = Vector3.zero;
    }
}
