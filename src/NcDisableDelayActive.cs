/*
 * An empty component with no members, offered under the effect utility menu.
 */
using UnityEngine;

[AddComponentMenu("Nature/Effect/Util/Disable Delay Active")]
public class NcDisableDelayActive : MonoBehaviour
{
}
