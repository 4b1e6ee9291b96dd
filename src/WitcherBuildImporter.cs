/*
 * Parses a three-part build string and writes it to PlayerPrefs under the slot index given to the
 * constructor. ImportBuild checks all three parts before it writes anything, so malformed input
 * throws ArgumentException and leaves the stored build as it was. Witcher catches that exception
 * and shows an error message.
 */
using UnityEngine;
using System;
using System.Linq;

public class WitcherBuildImporter : AWitcherBuildHandler
{
    // Use this for initialization
    public WitcherBuildImporter(int index) : base(index)
    {
    }

    public void ImportBuild(string serverResponse)
    {
        var values = serverResponse.Split('_');
        // A missing part falls back to its empty-build constant, so 70 digits with no underscore
        // import with empty slots and mutagens.
        var skillPoints = values.Length > 0 ? values[0] : AWitcherBuildHandler.EMPTY_SKILLS;
        var selectedSkills = values.Length > 1 ? values[1] : AWitcherBuildHandler.MUTAGENS_IDS;
        var selectedMutagens = values.Length > 2 ? values[2] : AWitcherBuildHandler.EMPTY_MUTAGENS;

        // Allows one character per skill, so each rank must be a single digit from 0 to 9.
        if (skillPoints.Length != 70 || !skillPoints.ContainsOnlyNumbers())
        {
            throw new ArgumentException("Skill points build not valid");
        }


        // Twelve fields, each a whole number (an empty slot is -1), as ImportSelectedSkills parses them.
        var slotIds = selectedSkills.Split('.');
        if (slotIds.Length != 12 || slotIds.Any(id => !int.TryParse(id, out _)))
        {
            throw new ArgumentException("Selected skills not valid");
        }

        // Requires exactly four mutagen ids of one digit each.
        if (selectedMutagens.Length != 4 || !selectedMutagens.ContainsOnlyNumbers())
        {
            throw new ArgumentException("Mutagens build not valid");
        }

        ImportSkills(skillPoints);
        ImportSelectedSkills(selectedSkills);
        ImportSelectedMutagens(selectedMutagens);

    }

    /// <summary>
    /// Saves each digit as the rank of the skill at that position and counts nonzero ranks per
    /// tree: positions 0-19 red, 20-39 blue, 40-59 green, 60-69 yellow. For example, if the only
    /// nonzero digits are at positions 3 and 45, it stores red 1, blue 0, green 1 and yellow 0.
    /// WitcherBuildButton reads these counts.
    /// </summary>
    private void ImportSkills(string skillPoints)
    {
        var index = 0;
        var red = 0;
        var blue = 0;
        var green = 0;
        var yellow = 0;
        foreach (var skill in skillPoints)
        {
            var points = 0;
            try
            {
                points = int.Parse(skill.ToString());
            }
            catch (Exception)
            {
            }
            if (points > 0)
            {
                if (index < 20)
                {
                    red++;
                }

                if (index < 40 && index >= 20)
                {
                    blue++;
                }

                if (index < 60 && index >= 40)
                {
                    green++;
                }

                if (index < 70 && index >= 60)
                {
                    yellow++;
                }
            }
            PlayerPrefs.SetInt("BUILD" + buildIndex + "SKILL" + index, points);
            index++;
        }
        PlayerPrefs.SetInt("RED_" + this.buildIndex, red);
        PlayerPrefs.SetInt("BLUE_" + this.buildIndex, blue);
        PlayerPrefs.SetInt("GREEN_" + this.buildIndex, green);
        PlayerPrefs.SetInt("YELLOW_" + this.buildIndex, yellow);
    }

    private void ImportSelectedSkills(string selectedSkills)
    {
        var index = 0;
        foreach (var selectedSkill in selectedSkills.Split('.'))
        {
            // Saves one key per field, in order, and keeps -1 for an empty slot; validation has
            // already confirmed twelve fields that parse.
            PlayerPrefs.SetInt("BUILD" + buildIndex + "MUTAGENSLOT" + index++, int.Parse(selectedSkill));
        }
    }

    private void ImportSelectedMutagens(string selectedMutagens)
    {
        var index = 0;
        foreach (var selectedMutagen in selectedMutagens)
        {
            // Each character is one mutagen id, so ids range from 0 to 9.
            var id = int.Parse(selectedMutagen.ToString());
            PlayerPrefs.SetInt("BUILD" + buildIndex + "MUTAGEN" + index, id);
            index++;
        }
    }

}
