/*
 * Opens a fixed page URI through Application.OpenURL when a UI event calls OpenURL.
 */
using UnityEngine;

public class OpenFacebookLink : MonoBehaviour
{
    public void OpenURL()
    {
        Application.OpenURL("fb://page/000000000000000");

    }

}
