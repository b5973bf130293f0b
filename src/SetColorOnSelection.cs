/*
 * Sets this object's widget color from the value of the popup list currently raising its callback;
 * the widget is looked up on first use and cached.
 */
using UnityEngine;

/// <summary>
/// Tweens the specified widget's color to the value defined in the popup list's selection.
/// </summary>

[ExecuteInEditMode]
[RequireComponent(typeof(UIWidget))]
[AddComponentMenu("NGUI/Examples/Set Color on Selection")]
public class SetColorOnSelection : MonoBehaviour
{
	private UIWidget mWidget;

	public void SetSpriteBySelection ()
	{
		// Outside a popup callback there is no current list, so the call does nothing.
		if (UIPopupList.current == null)
			return;

		if (mWidget == null)
			mWidget = GetComponent<UIWidget>();

		// Only these seven exact names change the color; any other value leaves the widget as it
		// was.
		switch (UIPopupList.current.value) {
		case "White": mWidget.color = Color.white; break;
		case "Red": mWidget.color = Color.red; break;
		case "Green": mWidget.color = Color.green; break;
		case "Blue": mWidget.color = Color.blue; break;
		case "Yellow": mWidget.color = Color.yellow; break;
		case "Cyan": mWidget.color = Color.cyan; break;
		case "Magenta": mWidget.color = Color.magenta; break;
		}
	}
}
