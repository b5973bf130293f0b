// Stand-in of the NGUI plug-in: UIPopupList; choosing a value calls onChange with UIPopupList.current set to the list.
using UnityEngine;
using UnityEngine.Events;

public class UIPopupList : UIWidgetContainer
{
    /// <summary>The list whose onChange is running, null otherwise.</summary>
    public static UIPopupList current;

    public UnityEvent onChange = new UnityEvent();

    [SerializeField] private string _value;

    public string value
    {
        get { return _value; }
        set
        {
            if (_value == value)
            {
                return;
            }
            _value = value;
            UIPopupList previous = current;
            current = this;
            onChange.Invoke();
            current = previous;
        }
    }
}
