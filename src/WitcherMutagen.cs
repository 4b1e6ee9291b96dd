/*
 * Drives one mutagen socket in a skill build UI: the player cycles its colour, the choice is saved
 * per build in PlayerPrefs, and connector lines to three skill slots are tinted by whether each
 * slot's skill matches. Start subscribes to every slot's SkillChanged so slot edits re-run
 * UpdateCompatibility, and the Mutagen setter re-runs it too. Init needs Witcher.Instance and its
 * current build number in place, because it reads the saved value through the setter, which writes
 * it back.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The numeric values index colors, sprites and spritesColors, so those arrays need one entry per
/// member in this order.
/// </summary>
public enum Mutagen
{
    None,
    Green,
    Red,
    Blu
}

public class WitcherMutagen : MonoBehaviour
{
    public WitcherMutagenSlot[] slots;
    public Image firstHorizontal;
    public Image firstVertical;
    public Image toSkillOne;
    public Image toSkillTwo;
    public Image secondVertical;
    public Image toSkillThree;

    public Image Border;
    public Image Background;
    public Image Skill;
    public Sprite[] sprites;
    public Color[] spritesColors;
    public Color[] colors;
    public int id;

    private Mutagen mutagen;

    private void Start()
    {
        foreach (var slot in slots)
        {
            slot.SkillChanged += (obj, arg) =>
            {
                UpdateCompatibility();
            };
        }
    }

    private void HandleSkillChanged(object sender, EventArgs e)
    {
        UpdateCompatibility();
    }

    public Mutagen Mutagen
    {
        get { return mutagen; }
        set
        {
            mutagen = value;
            // With None the background still takes colors[0], but the border is forced to black
            // below.
            Background.color = colors[(int) value];
            Border.color = colors[(int) value];
            if (value == Mutagen.None)
            {
                this.Border.color = Color.black;
            }
            this.Skill.sprite = this.sprites[(int) value];
            this.Skill.color = spritesColors[(int) value];
            UpdateCompatibility();
            // The key combines the build number and this socket's id, so each build keeps its own
            // choice per socket; the stored int is the enum value.
            PlayerPrefs.SetInt("BUILD" + Witcher.Instance.CurrentBuildNumber + "MUTAGEN" + id, (int) mutagen);
        }
    }

    void UpdateCompatibility()
    {
        // Anything other than exactly three slots leaves every connector colour untouched.
        if (slots != null && slots.Length == 3)
        {
            // The shared horizontal line lights when at least one slot matches; each branch below
            // lights only that slot's own segments.
            if (IsCompatible(slots[0]) ||
                IsCompatible(slots[1]) ||
                IsCompatible(slots[2]))
            {
                firstHorizontal.color = this.colors[(int) this.Mutagen];
            }
            else
            {
                firstHorizontal.color = Color.black;
            }
            if (IsCompatible(slots[0]))
            {
                firstVertical.color = this.colors[(int) this.Mutagen];
                toSkillOne.color = this.colors[(int) this.Mutagen];
            }
            else
            {
                firstVertical.color = Color.black;
                toSkillOne.color = Color.black;
            }
            if (IsCompatible(slots[1]))
            {
                toSkillTwo.color = this.colors[(int) this.Mutagen];
            }
            else
            {
                toSkillTwo.color = Color.black;
            }
            if (IsCompatible(slots[2]))
            {
                secondVertical.color = this.colors[(int) this.Mutagen];
                toSkillThree.color = this.colors[(int) this.Mutagen];
            }
            else
            {
                secondVertical.color = Color.black;
                toSkillThree.color = Color.black;
            }
        }
    }

    bool IsCompatible(WitcherMutagenSlot slot)
    {
        bool hasRankedAvailableSkill = slot != null && slot.Skill != null && slot.Skill.Rank > 0 && slot.Skill.Available;

        // Mutagen and Headers number their members differently (Green is 1 here but 2 in Headers),
        // so the match is made by name, not by int value; None never matches.
        switch (mutagen)
        {
            case Mutagen.Green:
                return hasRankedAvailableSkill && slot.Skill.Tab == (int) Headers.Green;

            case Mutagen.Red:
                return hasRankedAvailableSkill && slot.Skill.Tab == (int) Headers.Red;

            case Mutagen.Blu:
                return hasRankedAvailableSkill && slot.Skill.Tab == (int) Headers.Blue;

            default:
                return false;
        }
    }

    public void Init()
    {
        // A missing key yields 0, which is Mutagen.None.
        this.Mutagen = (Mutagen) PlayerPrefs.GetInt("BUILD" + Witcher.Instance.CurrentBuildNumber + "MUTAGEN" + id,
                                                    0);
    }

    public void NextMutagen()
    {
        // Cycles None, Green, Red, Blu and back to None; each step goes through the setter, so it
        // is recoloured and saved.
        switch (Mutagen)
        {
            case Mutagen.None:
                Mutagen = Mutagen.Green;
                break;

            case Mutagen.Green:
                Mutagen = Mutagen.Red;
                break;

            case Mutagen.Red:
                Mutagen = Mutagen.Blu;
                break;

            case Mutagen.Blu:
                Mutagen = Mutagen.None;
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }
    }
}
