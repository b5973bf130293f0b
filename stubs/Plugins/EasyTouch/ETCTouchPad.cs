// Stand-in of the Easy Touch Controls plug-in: ETCTouchPad with the pointer callbacks this game added and its move events.
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

/// <summary>
/// Only pointer-down reaches this stub: without IPointerUpHandler and IPointerExitHandler, Unity
/// never calls OnPointerUp or OnPointerExit, and the move events never fire, unlike the plug-in's
/// pad.
/// </summary>
public class ETCTouchPad : MonoBehaviour, IPointerDownHandler
{
    [Serializable] public class OnMoveStartHandler : UnityEvent { }
    [Serializable] public class OnMoveHandler : UnityEvent<Vector2> { }
    [Serializable] public class OnMoveEndHandler : UnityEvent { }

    public event Action<PointerEventData> OnPointerDownCallBack;
    public event Action<PointerEventData> OnPointerUpCallBack;
    public event Action<PointerEventData> OnPointerExitCallBack;

    public OnMoveStartHandler onMoveStart = new OnMoveStartHandler();
    public OnMoveHandler onMove = new OnMoveHandler();
    public OnMoveEndHandler onMoveEnd = new OnMoveEndHandler();

    public void OnPointerDown(PointerEventData eventData)
    {
        if (OnPointerDownCallBack != null)
        {
            OnPointerDownCallBack(eventData);
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (OnPointerUpCallBack != null)
        {
            OnPointerUpCallBack(eventData);
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        if (OnPointerExitCallBack != null)
        {
            OnPointerExitCallBack(eventData);
        }
    }
}
