// Stand-in for the touch camera control: the game only turns it off.
using UnityEngine;

public class TouchCamera : MonoBehaviour { }
