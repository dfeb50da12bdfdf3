using UnityEngine;

// Adjusts the runner's target pose for the frame (tilt, lateral move).
public delegate void AccelerateEvent(ref Vector3 targetPosition, ref Quaternion targetRot);
