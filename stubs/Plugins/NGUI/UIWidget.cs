// Stand-in of the NGUI plug-in: UIWidget, UILabel and UISprite, the drawn parts of an NGUI screen.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public Color color = Color.white;

    /// <summary>Snaps the widget to whole pixels.</summary>
    public virtual void MakePixelPerfect()
    {
        Vector3 p = transform.localPosition;
        transform.localPosition = new Vector3((float)System.Math.Round(p.x), (float)System.Math.Round(p.y), p.z);
    }
}

public class UILabel : UIWidget
{
    [SerializeField] private string _text;

    public string text
    {
        get { return _text; }
        set { _text = value; }
    }
}

public class UISprite : UIWidget
{
    public string spriteName;
}
