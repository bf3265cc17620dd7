// Stand-in for the UIEffect package: a UI effect component that the game only switches on and off.
using UnityEngine;

public class UIEffect : MonoBehaviour { }
