// Stand-in for NGUI's UICamera (the NGUI library is not available here).
// Marks a camera that draws the UI; the host delivers UI events as messages (OnClick, OnPress...).
using UnityEngine;

public class UICamera : MonoBehaviour
{
}
