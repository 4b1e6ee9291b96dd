/*
 * Abstract base for the build importer and exporter, holding the build slot index they read or
 * write and the text parts that make up an empty build.
 */
using UnityEngine;

public abstract class AWitcherBuildHandler
{
    public const string EMPTY_SKILLS = "0000000000000000000000000000000000000000000000000000000000000000000000";
    public const string MUTAGENS_IDS = "-1.-1.-1.-1.-1.-1.-1.-1.-1.-1.-1.-1";
    public const string EMPTY_MUTAGENS = "0000";

    protected int buildIndex;

    // Use this for initialization
    protected AWitcherBuildHandler(int index)
    {
        buildIndex = index;
    }
}
