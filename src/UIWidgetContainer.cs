/*
 * An empty component listed under an NGUI menu path; it adds no behaviour.
 */
using UnityEngine;

[AddComponentMenu("NGUI/Interaction/Widget Container")]
public class UIWidgetContainer : MonoBehaviour
{
}
