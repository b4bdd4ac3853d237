// Stand-in for UIRipple, a UI ripple effect: nothing is drawn; the scripts only switch it on and off.
using UnityEngine;

public class UIRipple : MonoBehaviour { }
