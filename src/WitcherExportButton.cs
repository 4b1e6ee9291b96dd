using UnityEngine;

public class WitcherExportButton : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
    }

    void Update()
    {
    }
}
