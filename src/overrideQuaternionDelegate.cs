using UnityEngine;

// Returns a rotation to use instead of the runner's own, or Quaternion.identity for none.
public delegate Quaternion overrideQuaternionDelegate();
