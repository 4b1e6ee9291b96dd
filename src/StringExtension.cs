/*
 * Removes each digit 0-9 with Replace and returns true when nothing is left, so an empty string
 * also passes.
 */
using UnityEngine;
using UnityEngine.UI;

public static class StringExtension
{
    public static bool ContainsOnlyNumbers(this string me)
    {
        var output = me;
        for (int i = 0; i < 10; i++)
        {
            output = output.Replace(i.ToString(), string.Empty);
        }
        return output.Length == 0;
    }
}
