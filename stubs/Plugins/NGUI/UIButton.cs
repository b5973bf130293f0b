// Stand-in of the NGUI plug-in: UIButton, whose target sprite shows normalSprite (the stand-in button is always in its normal state).
using UnityEngine;

public class UIButton : UIWidgetContainer
{
    public GameObject tweenTarget;

    [SerializeField] private string _normalSprite;

    void Awake()
    {
        if (tweenTarget == null)
        {
            tweenTarget = gameObject;
        }
    }

    public string normalSprite
    {
        get { return _normalSprite; }
        set
        {
            _normalSprite = value;
            UISprite sprite = tweenTarget != null ? tweenTarget.GetComponent<UISprite>() : null;
            if (sprite != null)
            {
                sprite.spriteName = value;
            }
        }
    }
}
