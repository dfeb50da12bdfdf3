/// <summary>
/// Whether the camera is locked to the platform or unlocked.
/// </summary>
public enum cameraLockType { LockPlat, UnLockPlat }
