/*
 * Groups the skills, mutagens and mutagen slots of one screen section. Witcher.GoToSection calls
 * Init on every section, and Init reloads each member from the current build. A null list is
 * skipped.
 */
using System.Collections.Generic;
using UnityEngine;

public class WitcherSection : MonoBehaviour
{
    #region Fields
    /// <summary>
    /// Compared with the index given to GoToSection to decide which section is shown at full scale.
    /// </summary>
    public int Id;
    public List<WitcherSkill> skills = null;
    public List<WitcherMutagen> mutagens = null;
    public List<WitcherMutagenSlot> slots = null;

    #endregion

    #region Methods
    public void Init()
    {
        if (this.skills != null)
        {
            foreach (var skill in this.skills)
            {
                skill.Init();
            }
        }
        if (this.mutagens != null)
        {
            foreach (var mutagen in this.mutagens)
            {
                mutagen.Init();
            }
        }
        if(this.slots != null)
        {
            foreach (var slot in this.slots)
            {
                slot.Init();
            }
        }
    }
    #endregion
}
