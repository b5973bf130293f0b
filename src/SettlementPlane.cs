using UnityEngine;

/// <summary>
/// Window with no behaviour of its own beyond UIBaseWindow.
/// </summary>
public class SettlementPlane : UIBaseWindow
{
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
