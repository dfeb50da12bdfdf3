using UnityEngine;

// Moves the current pose (position, rotation) toward the target pose.
public delegate void FinalPositionEvent(ref Vector3 position, ref Quaternion rotation, ref Vector3 targetPosition, ref Quaternion targetRot);
