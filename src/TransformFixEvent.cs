/*
 * Callback that may rewrite a position and rotation through ref parameters.
 */
using UnityEngine;

public delegate void TransformFixEvent(ref Vector3 position, ref Quaternion rotation);
