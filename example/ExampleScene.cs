/*
 * Creates, in code, the object tree the scripts run against. Example.Start calls Build after
 * Host.Reset and PlayerPrefs.Load and before Host.Load, so every GameObject made here is already
 * in the host's list when Awake and Start run. Small helpers each make one named child and attach
 * a component. Build then stores those components in the fields of the root's component. Names are
 * unique because Host.Find returns the first object with a given name, and Example.Tap and
 * Example.Show reach objects through it.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds in code the objects that the app's scene holds, with blank art and a unique name for
/// every object.
/// </summary>
public static class ExampleScene
{
    #region Methods
    public static void Build(string serviceAddress)
    {
        var witcher = new GameObject("Witcher").AddComponent<Witcher>();
        witcher.ServiceAddress = serviceAddress;
        witcher.menuZero = new GameObject("MenuZero");
        witcher.buttons = Enumerable.Range(0, 3).Select(number => BuildButton(witcher.menuZero, number)).ToArray();
        witcher.menuOne = new GameObject("MenuOne");
        // MenuOne starts inactive, so Host.Frame gives no Update to any behaviour under it, and
        // Example.Show skips it along with everything beneath it.
        witcher.menuOne.SetActive(false);
        witcher.RedTabHeader = Label(witcher.menuOne, "RedTabHeader");
        witcher.BlueTabHeader = Label(witcher.menuOne, "BlueTabHeader");
        witcher.GreenTabHeader = Label(witcher.menuOne, "GreenTabHeader");
        witcher.YellowTabHeader = Label(witcher.menuOne, "YellowTabHeader");
        witcher.points = Label(witcher.menuOne, "Points");
        witcher.Sections = Enumerable.Range(0, 5).Select(id => Section(witcher.menuOne, id)).ToArray();
        // Skill files each of the 70 skills into one of sections 0 to 3, so Section4 gets no
        // skills and holds only the slots and mutagens made next.
        witcher.skills = Enumerable.Range(0, 70).Select(id => Skill(witcher.Sections, id)).ToList();
        witcher.mutagens = Enumerable.Range(0, 12).Select(id => Slot(witcher.Sections[4], id)).ToList();
        // This must come after the line above, because Mutagen takes its slots from
        // witcher.mutagens; four mutagens of three slots each use all twelve slots exactly once.
        witcher.activeMutagens = Enumerable.Range(0, 4).Select(id => Mutagen(witcher.Sections[4], id, witcher.mutagens)).ToList();
        witcher.Preview = Preview(witcher.menuOne);
        witcher.Loading = new GameObject("Loading");
        // A zero scale, not SetActive(false), hides Loading and LoadingText from Example.Show
        // while leaving the object active.
        witcher.Loading.transform.localScale = Vector3.zero;
        Label(witcher.Loading, "LoadingText");
        witcher.backText = new GameObject("BackText").AddComponent<Text>();
        witcher.backText.text = "BACK";
        witcher.goAudio = new GameObject("Voice");
        Child(witcher.goAudio, "VoiceSource").AddComponent<AudioSource>();
        // The clips only get names; they are not GameObjects created here, so they do not join the
        // scene tree.
        witcher.clips = Enumerable.Range(0, 3).Select(number => new AudioClip { name = "VoiceLine" + number }).ToArray();
        // PageLink is a root object that nothing else here refers to, so only a tap by its name
        // reaches it.
        new GameObject("PageLink").AddComponent<OpenFacebookLink>();
    }

    private static WitcherBuildButton BuildButton(GameObject menuZero, int number)
    {
        var button = Child(menuZero, "BuildButton" + number).AddComponent<WitcherBuildButton>();
        // BuildNumber equals the button's index in witcher.buttons, so BuildButton1 carries 1.
        button.BuildNumber = number;
        Label(button.gameObject, "BuildButton" + number + "Text");
        return button;
    }

    private static WitcherSection Section(GameObject menuOne, int id)
    {
        var section = Child(menuOne, "Section" + id).AddComponent<WitcherSection>();
        section.Id = id;
        section.skills = new List<WitcherSkill>();
        section.slots = new List<WitcherMutagenSlot>();
        section.mutagens = new List<WitcherMutagen>();
        return section;
    }

    /// <summary>
    /// Ids 0-19 are tab 0, 20-39 tab 1, 40-59 tab 2 and 60-69 tab 3; each tier is five skills of a
    /// tab, needing six points more than the one below it.
    /// </summary>
    private static WitcherSkill Skill(WitcherSection[] sections, int id)
    {
        var tab = id < 60 ? id / 20 : 3;
        var name = "Skill" + id;
        var skill = Child(sections[tab].gameObject, name).AddComponent<WitcherSkill>();
        // The skill's own Image takes a blank sprite, separate from the border Image on its child.
        skill.gameObject.AddComponent<Image>().sprite = new Sprite();
        // The border is the only object that Build gives a tag.
        Picture(skill.gameObject, name + "Border").gameObject.tag = "Border";
        skill.counter = Label(skill.gameObject, name + "Counter");
        skill.Id = id;
        skill.Tab = tab;
        // Example: id 47 gives tab 2, tier (47 - 40) / 5 = 1 and 6 points; id 65 gives tab 3, tier
        // (65 - 60) / 5 = 1, so tab 3 has only tiers 0 and 1.
        skill.Tier = (id - tab * 20) / 5;
        skill.PointsRequired = skill.Tier * 6;
        skill.Name = "Skill " + id;
        // The rank count is 1 + id % 5, so id 47 gets three ranks, "Skill 47, rank 1" to "Skill
        // 47, rank 3"; the first skill of each tier gets one rank and the last gets five.
        skill.WitcherRanks = Enumerable.Range(1, 1 + id % 5).Select(rank => "Skill " + id + ", rank " + rank).ToList();
        // Skills are built in id order, so each section's list stays sorted by id.
        sections[tab].skills.Add(skill);
        return skill;
    }

    private static WitcherMutagenSlot Slot(WitcherSection section, int id)
    {
        var name = "Slot" + id;
        var slot = Child(section.gameObject, name).AddComponent<WitcherMutagenSlot>();
        slot.id = id;
        slot.image = Picture(slot.gameObject, name + "Image");
        slot.text = Label(slot.gameObject, name + "Text");
        slot.border = Picture(slot.gameObject, name + "Border");
        section.slots.Add(slot);
        return slot;
    }

    /// <summary>
    /// Mutagen n has slots 3n to 3n + 2 as its neighbours.
    /// </summary>
    private static WitcherMutagen Mutagen(WitcherSection section, int id, List<WitcherMutagenSlot> slots)
    {
        var name = "Mutagen" + id;
        var mutagen = Child(section.gameObject, name).AddComponent<WitcherMutagen>();
        mutagen.id = id;
        // Example: id 2 skips six slots and takes Slot6, Slot7 and Slot8.
        mutagen.slots = slots.Skip(id * 3).Take(3).ToArray();
        mutagen.firstHorizontal = Picture(mutagen.gameObject, name + "FirstHorizontal");
        mutagen.firstVertical = Picture(mutagen.gameObject, name + "FirstVertical");
        mutagen.toSkillOne = Picture(mutagen.gameObject, name + "ToSkillOne");
        mutagen.toSkillTwo = Picture(mutagen.gameObject, name + "ToSkillTwo");
        mutagen.secondVertical = Picture(mutagen.gameObject, name + "SecondVertical");
        mutagen.toSkillThree = Picture(mutagen.gameObject, name + "ToSkillThree");
        mutagen.Border = Picture(mutagen.gameObject, name + "Border");
        mutagen.Background = Picture(mutagen.gameObject, name + "Background");
        mutagen.Skill = Picture(mutagen.gameObject, name + "Skill");
        mutagen.sprites = new[] { new Sprite(), new Sprite(), new Sprite(), new Sprite() };
        // These arrays line up index by index with sprites, four entries each; only the first
        // sprite colour is fully transparent.
        mutagen.spritesColors = new[] { new Color(0, 0, 0, 0), Color.white, Color.white, Color.white };
        mutagen.colors = new[] { new Color(0.3F, 0.3F, 0.3F), Color.green, Color.red, Color.blue };
        section.mutagens.Add(mutagen);
        return mutagen;
    }

    private static GameObject Preview(GameObject menuOne)
    {
        var preview = Child(menuOne, "Preview").AddComponent<WitcherPreview>();
        // The preview starts scaled to zero, which hides it and its children from Example.Show
        // until the scale is changed.
        preview.transform.localScale = Vector3.zero;
        preview.skillTitle = Label(preview.gameObject, "PreviewTitle");
        preview.rankCount = Label(preview.gameObject, "PreviewRank");
        preview.skillDescription = Label(preview.gameObject, "PreviewDescription");
        preview.skillImage = Picture(preview.gameObject, "PreviewImage");
        preview.background = Picture(preview.gameObject, "PreviewBackground");
        // Plus and minus are kept as GameObjects, so their Text components are fetched again to
        // set the signs.
        preview.plus = Label(preview.gameObject, "PreviewPlus").gameObject;
        preview.minus = Label(preview.gameObject, "PreviewMinus").gameObject;
        preview.plus.GetComponent<Text>().text = "+";
        preview.minus.GetComponent<Text>().text = "-";
        preview.TabColors = new[] { Color.red, Color.blue, Color.green, Color.yellow };
        return preview.gameObject;
    }

    private static GameObject Child(GameObject parent, string name)
    {
        var child = new GameObject(name);
        // The Transform.parent setter adds the child to the parent's list, so children keep the
        // order in which they were created, and that is the order Example.Show prints.
        child.transform.parent = parent.transform;
        return child;
    }

    private static Text Label(GameObject parent, string name)
    {
        return Child(parent, name).AddComponent<Text>();
    }

    private static Image Picture(GameObject parent, string name)
    {
        return Child(parent, name).AddComponent<Image>();
    }
    #endregion
}
