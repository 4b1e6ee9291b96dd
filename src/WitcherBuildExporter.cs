/*
 * Reads one stored build from PlayerPrefs and returns it as text in three underscore-separated
 * parts: 70 skill ranks, twelve dot-separated slot ids and four mutagen digits.
 * WitcherBuildImporter parses this same layout.
 */
using UnityEngine;
using System.Text;

public class WitcherBuildExporter : AWitcherBuildHandler
{
    // Use this for initialization
    public WitcherBuildExporter(int index)
        : base(index)
    {
    }

    public string Export()
    {
        var skillPoints = new StringBuilder();
        for (int i = 0; i < 70; i++)
        {
            skillPoints.Append(PlayerPrefs.GetInt("BUILD" + buildIndex + "SKILL" + i));
        }
        var selectedSkills = new StringBuilder();
        for (int i = 0; i < 12; i++)
        {
            // An unset slot defaults to -1 and an unset mutagen to 0, which matches the
            // empty-build constants.
            selectedSkills.Append(PlayerPrefs.GetInt("BUILD" + buildIndex + "MUTAGENSLOT" + i, -1));
            // Puts no dot after the last field, so twelve fields get 11 separators.
            if (i != 11)
            {
                selectedSkills.Append(".");
            }
        }
        var selectedMutagens = new StringBuilder();
        for (int i = 0; i < 4; i++)
        {
            selectedMutagens.Append(PlayerPrefs.GetInt("BUILD" + buildIndex + "MUTAGEN" + i, 0));
        }

        return skillPoints.ToString() + "_" + selectedSkills.ToString() + "_" + selectedMutagens.ToString();
    }

}
