/*
 * Component holding an integer weight that defaults to 1.
 */
using UnityEngine;

public class Weight : MonoBehaviour {
    [Tooltip("权重值")]
    public int _Weight = 1;
}
