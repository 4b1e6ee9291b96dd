/*
 * Labels a build button with how many skills in each of four trees that build has, as
 * red/blue/green/yellow, using counts that the importer and Witcher's tab headers store in
 * PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.UI;

public class WitcherBuildButton : MonoBehaviour
{
    public int BuildNumber;

    // Use this for initialization
    void Start()
    {
        this.Init();
    }

    public void Init()
    {
        // A missing key reads as 0, so a build that was never saved shows 0/0/0/0.
        var redSkillTree = PlayerPrefs.GetInt("RED_" + this.BuildNumber);
        var blueSkillTree = PlayerPrefs.GetInt("BLUE_" + this.BuildNumber);
        var greenSkillTree = PlayerPrefs.GetInt("GREEN_" + this.BuildNumber);
        var yellowSkillTree = PlayerPrefs.GetInt("YELLOW_" + this.BuildNumber);
        this.GetComponentInChildren<Text>().text = string.Format("{0}/{1}/{2}/{3}", redSkillTree, blueSkillTree, greenSkillTree, yellowSkillTree);
    }
}
