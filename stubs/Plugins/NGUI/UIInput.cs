// Stand-in of the NGUI plug-in: UIInput, a text field whose label shows the default text while nothing is typed.
using UnityEngine;

public class UIInput : MonoBehaviour
{
    public UILabel label;

    [SerializeField] private string _defaultText;

    public string defaultText
    {
        get { return _defaultText; }
        set
        {
            _defaultText = value;
            if (label != null)
            {
                label.text = value;
            }
        }
    }
}
