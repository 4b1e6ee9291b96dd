using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;

public class Witcher : MonoBehaviour
{
    #region Fields
    private bool selectionMode = false;
    private bool busy = false;
    public int SelectionSlot;
    public GameObject Preview = null;
    public GameObject menuOne = null;
    public GameObject menuZero = null;
    public WitcherBuildButton[] buttons = null;
    public GameObject Loading;
    public Text backText;
    public GameObject goAudio;
    public AudioClip[] clips;
    public WitcherSection[] Sections;
    public static Witcher Instance;
    public int CurrentBuildNumber = 0;
    public List<WitcherSkill> skills = null;
    public List<WitcherMutagenSlot> mutagens = null;
    public List<WitcherMutagen> activeMutagens = null;
    public Text RedTabHeader = null;
    public Text BlueTabHeader = null;
    public Text GreenTabHeader = null;
    public Text YellowTabHeader = null;
    public Text points;
    public int PointsUsed = 0;
    public string ServiceAddress = "http://203.0.113.10/wtc/";
    #endregion
    #region Properties
    public bool SelectionMode
    {
        get
        {
            return this.selectionMode;
        }
        set
        {
            if (this.selectionMode != value)
            {
                this.selectionMode = value;
                if (this.selectionMode)
                {
                    this.points.text = "Select a skill to put it in the slot";
                }
                else
                {
                    this.UpdateTabHeaders(Headers.Red);
                }
            }
        }
    }
    #endregion
    #region Methods
    #region Selection handling
    public void ActiveSelectionMode(int id)
    {
        if (this.mutagens[id].Skill != null)
        {
            this.mutagens[id].Skill = null;
            return;
        }
        this.SelectionSlot = id;
        this.GoToSection(0);
        this.SelectionMode = true;
    }
    #endregion

    public void PlayRandomAudio()
    {
        this.StartCoroutine(PlayRandomAudioIterator());
    }

    private IEnumerator PlayRandomAudioIterator()
    {
        var audioObject = Instantiate(this.goAudio);
        audioObject.GetComponentInChildren<AudioSource>().clip = this.clips[Random.Range(0, this.clips.Length)];
        audioObject.GetComponentInChildren<AudioSource>().Play();
        yield return new WaitForSeconds(5);
        Destroy(audioObject);
    }

    private IEnumerator BackToMenuZero()
    {
        this.menuOne.SetActive(false);
        this.menuZero.SetActive(true);
        yield return null;
        this.CurrentBuildNumber = 999;
        foreach (var button in this.buttons)
        {
            button.Init();
        }
        yield return null;
        foreach (var skill in this.skills)
        {
            skill.ResetRank();
        }
        this.UpdateTabHeaders(Headers.Blue);
        this.UpdateTabHeaders(Headers.Green);
        this.UpdateTabHeaders(Headers.Red);
        this.UpdateTabHeaders(Headers.Yellow);
    }

    public void OnBackPressed()
    {
      
		if (this.SelectionMode)
        {
            this.SelectionMode = false;
            return;
        }

        if (Preview.gameObject.transform.localScale == Vector3.one)
        {
            Preview.gameObject.transform.localScale = Vector3.zero;
            return;
        }

        if (menuOne.activeSelf)
        {
            this.StartCoroutine(BackToMenuZero());
            return;
        }

        if(this.backText.text == "BACK")
        {
            this.backText.text = "QUIT";
            this.StartCoroutine(this.CloseToast());
            return;
        }

        if (this.backText.text == "QUIT")
        {
            Application.Quit();
        }
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            this.OnBackPressed();
        }
    }

    private IEnumerator CloseToast()
    {
        yield return new WaitForSeconds(2);
        this.backText.text = "BACK";
    }

    #region Build Initialization
    void Awake()
    {
        Instance = this;
    }

    public void ResetBuildZero()
    {
        ResetBuild(0);
    }

    public void ResetBuildOne()
    {
        ResetBuild(1);
    }
    public void ResetBuildTwo()
    {
        ResetBuild(2);
    }

    private void ResetBuild(int index)
    {
        var importer = new WitcherBuildImporter(index);
        importer.ImportBuild(AWitcherBuildHandler.EMPTY_SKILLS
        + "_"
        + AWitcherBuildHandler.MUTAGENS_IDS
        + "_"
        + AWitcherBuildHandler.EMPTY_MUTAGENS);
        foreach (var button in this.buttons)
        {
            button.Init();
        }
        this.StartCoroutine(InitSkills(index));
    }

    public void ImportToBuildZero()
    {
        this.StartCoroutine(this.ImportToBuild(0));
    }

    public void ImportToBuildOne()
    {
        this.StartCoroutine(this.ImportToBuild(1));
    }

    public void ImportToBuildTwo()
    {
        this.StartCoroutine(this.ImportToBuild(2));
    }

    private IEnumerator ImportToBuild(int index)
    {
        if (busy)
        {
            yield break;
        }
        busy = true;
        this.Loading.transform.localScale = Vector3.one;
        this.Loading.GetComponentInChildren<Text>().text = "Paste the id of a build to load it in the selected slot!";
        yield return null;
#if UNITY_EDITOR
        this.Loading.transform.localScale = Vector3.zero;
        busy = false;
        yield break;
#endif
        var keyboard = TouchScreenKeyboard.Open("", TouchScreenKeyboardType.NumberPad, false, false, false, false, "Insert build id");
        while (keyboard.active)
        {
            yield return null;
        }
        this.Loading.GetComponentInChildren<Text>().text = "Loading...";
        yield return this.StartCoroutine(RetrieveBuildFromKey(index, keyboard.text));
        yield return new WaitForSeconds(1);
        this.Loading.transform.localScale = Vector3.zero;
        busy = false;
    }

    private IEnumerator RetrieveBuildFromKey(int index, string key)
    {
        if (string.IsNullOrEmpty(key))
        {
            yield break;
        }

        using (var www = new WWW(this.ServiceAddress + "?action=get&appVersion=1&value=" + key))
        {
            yield return www;
            try
            {
                var importer = new WitcherBuildImporter(index);
                importer.ImportBuild(www.text);
                foreach (var button in this.buttons)
                {
                    button.Init();
                }
                this.StartCoroutine(InitSkills(index));
            }
            catch (System.Exception)
            {
                this.Loading.GetComponentInChildren<Text>().text = "Error: not a valid build";
            }
        }
    }

    public void ExportBuildZero()
    {
        this.StartCoroutine(this.ExportBuild(0));
    }

    public void ExportBuildOne()
    {
        this.StartCoroutine(this.ExportBuild(1));
    }

    public void ExportBuildTwo()
    {
        this.StartCoroutine(this.ExportBuild(2));
    }

    private IEnumerator ExportBuild(int index)
    {
        if (busy)
        {
            yield break;
        }
        busy = true;
        this.Loading.transform.localScale = Vector3.one;
        this.Loading.GetComponentInChildren<Text>().text = "Loading...";
        yield return null;
        var exporter = new WitcherBuildExporter(index);
        var output = string.Empty;
        using (var www = new WWW(this.ServiceAddress + "?action=put&appVersion=1&value=" + exporter.Export()))
        {
            yield return www;
            if (string.IsNullOrEmpty(www.error))
            {
                output = www.text;
            }
            else
            {
                output = "ERROR";
            }
        }

        var keyboard = TouchScreenKeyboard.Open(output, TouchScreenKeyboardType.NumberPad, false, false, false, false);
        this.Loading.GetComponentInChildren<Text>().text = "Paste this id to a friend to let him/her import the selected build!"; 
        while (keyboard.active)
        {
            yield return null;
        }
        this.Loading.transform.localScale = Vector3.zero;
        busy = false;
    }

    public void SetBuildZero()
    {
        StartCoroutine(InitSkills(0));
    }

    public void SetBuildOne()
    {
        StartCoroutine(InitSkills(1));
    }

    public void SetBuildTwo()
    {
        StartCoroutine(InitSkills(2));
    }

    IEnumerator InitSkills(int build)
    {
        this.CurrentBuildNumber = build;
        menuZero.SetActive(false);
        menuOne.SetActive(true);
        this.GoToSection(0);
        yield return null;
        var count = 0;
        foreach (var slot in this.mutagens)
        {
            slot.Init();
        }
        foreach (var mutagen in this.activeMutagens)
        {
            mutagen.Init();
        }
        foreach (var skill in this.skills)
        {
            if (++count % 5 == 0)
            {
                yield return null;
            }
            skill.Init();
        }
        foreach (var slot in this.mutagens)
        {
            slot.Init();
        }
        foreach (var mutagen in this.activeMutagens)
        {
            mutagen.Init();
        }
        yield break;
        
    }

    public void UpdateMutagens()
    {
        
        foreach (var slot in this.mutagens)
        {
            slot.Init();
        }
        foreach (var mutagen in this.activeMutagens)
        {
            mutagen.Init();
        }
    }

    IEnumerator Start()
    {
#if !UNITY_EDITOR
        AdMobAndroid.createBanner("ca-app-pub-0000000000000000/0000000000", AdMobAndroidAd.SmartBanner, AdMobAdPlacement.bottom);
        var uniqueId = string.Empty;
        uniqueId += "Android_";
        uniqueId += SystemInfo.deviceUniqueIdentifier;

        using (var www = new WWW(this.ServiceAddress + "?action=log&value=" + uniqueId))
        {
            yield return www;
        }
#else
        yield break;
#endif
    }
    #endregion
    public void UpdateTabHeaders(Headers headerColour)
    {
        var headerSkills = skills.Where(skill => skill.Tab == (int)headerColour).ToList();
        switch (headerColour)
        {
            case Headers.Red:
                var countRed = headerSkills.Where(skill => skill.Rank > 0 && skill.Available).ToList().Count;
                PlayerPrefs.SetInt("RED_" + this.CurrentBuildNumber, countRed);
                RedTabHeader.text = countRed + "/20";
                break;
            case Headers.Blue:
                var countBlue = headerSkills.Where(skill => skill.Rank > 0 && skill.Available).ToList().Count;
                PlayerPrefs.SetInt("BLUE_" + this.CurrentBuildNumber, countBlue);
                BlueTabHeader.text = countBlue + "/20";
                break;
            case Headers.Green:
                var countGreen = headerSkills.Where(skill => skill.Rank > 0 && skill.Available).ToList().Count;
                PlayerPrefs.SetInt("GREEN_" + this.CurrentBuildNumber, countGreen);
                GreenTabHeader.text = countGreen + "/20";
                break;
            case Headers.Yellow:
                var countYellow = headerSkills.Where(skill => skill.Rank > 0 && skill.Available).ToList().Count;
                PlayerPrefs.SetInt("YELLOW_" + this.CurrentBuildNumber, countYellow);
                YellowTabHeader.text = countYellow + "/10";
                break;
        }
        foreach (var skill in headerSkills)
        {
            skill.UpdateBorder();
        }

        this.PointsUsed = this.skills.Select(x => x.Rank).Sum();
        if(this.PointsUsed < 70)
        {
            points.color = Color.white;
        }
        if (this.PointsUsed >= 70 && this.PointsUsed < 90)
        {
            points.color = Color.yellow;
        }
        if(this.PointsUsed >= 90)
        {
            points.color = Color.red;
        }
        points.text = "Points Spent: " + this.PointsUsed;
    }

    public void ResetSelection()
    {
        foreach (var skill in skills)
        {
            skill.Selected = false;
        }
    }

    public void GoToSection(int index)
    {
        Preview.transform.localScale = Vector3.zero;
        foreach (var section in Sections)
        {
            section.gameObject.transform.localScale = section.Id == index ? Vector3.one : Vector3.zero;
            section.Init();
        }
    }
    #endregion
}
