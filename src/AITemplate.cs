/*
 * Moves an object along chains of platform guide points. FectchNext moves it forward and GoBack
 * moves it backward, and its place is the distance subDistance along the current platform. Start
 * first waits until a downward ray hits the Protect layer, then takes the platform and the nearest
 * guide index from that hit and works out the jump launch speed. Until then currentPlatform is
 * null and FectchNext does nothing. Both movers turn subDistance into an index plus a blend
 * between two guide points, then offset the result by the start height, horizontal input, jump arc
 * or obstacle step height, which triggers can start or set.
 */
using UnityEngine;
using System.Collections;

public class AITemplate : MonoBehaviour {

	public float speed = 0.5f;
	public float gravity = 10f;
    public float editModeDelta = 1f;

    /// <summary>
    /// Platform the object is walking on, as set by Start, by the two movers or by RefetchPlaform.
    /// </summary>
    public PlatformLink tappingPlat { get { return currentPlatform; } }

    public float OffHeight { get { return offHeight; } }

    /// <summary>
    /// Distance walked along currentPlatform; dividing it by pointStep gives the guide point index
    /// and the blend toward the next point.
    /// </summary>
    protected float subDistance;

	protected int currentIndex;
	protected PlatformLink currentPlatform;
	protected float startSpeed;
	protected float maxHeightTime;
	protected RaycastHit hit;
	protected float offHeight;
	protected bool isJumping;
	public float jumpHeight;
	protected float startJumpTime;
	protected float horizontalMove;
	protected bool paused;

	protected PlayerControllerHelper pcHelper { get { return PlayerControllerHelper.instance; } }

	/// <summary>
	/// Only FectchNext checks paused, so GoBack still moves the object while the game is paused.
	/// </summary>
	protected void OnGamePause(bool pause) {
		paused = pause;
	}

	/// <summary>
	/// Polls once per frame until the Protect layer lies below. The pause handler is subscribed
	/// only when the hit object's root has a PlatformLink.
	/// </summary>
	protected IEnumerator Start() {

        Ray ray = new Ray(transform.position, Vector3.down);
        while (!Physics.Raycast(ray, out hit,
                                    Mathf.Infinity,
                                    1 << LayerMask.NameToLayer("Protect"))) {
            yield return null;
        }

        offHeight = transform.position.y - hit.point.y;
		currentPlatform = hit.transform.root.GetComponent<PlatformLink>();

		if (!currentPlatform) yield break;

		Transform currentGuidar = DNStart.instance.getNearestPoint(transform, currentPlatform);
		currentIndex = currentPlatform.getIndex(currentGuidar);
		subDistance = currentIndex * currentPlatform.pointStep;

		// Launch speed for an arc that peaks at jumpHeight. With jumpHeight 2 and gravity 10,
		// maxHeightTime is about 0.63 and startSpeed about 6.32.
		maxHeightTime = Mathf.Sqrt(2f * jumpHeight / gravity);
		startSpeed = gravity * maxHeightTime;

		GameManager.instance.onPauseGame += new GameManager.PauseHandler(OnGamePause);
		
	}

	/// <summary>
	/// Clamps the input to plus or minus MaxRange, so with MaxRange 2 an input of 3 becomes 2.
	/// </summary>
	public void SetHorizontal(float horValue) {
		horizontalMove = horValue;
		horizontalMove = Mathf.Clamp(horizontalMove, -pcHelper.MaxRange, pcHelper.MaxRange);
	}

    /// <summary>
    /// Moves to the last PlatformLink in the shared list without changing subDistance.
    /// </summary>
    public void RefetchPlaform() {
        currentPlatform = PlatformLink.linkList[PlatformLink.linkList.Count - 1];
    }

	/// <summary>
	/// A call during a running jump does nothing; getJumpHeight ends the jump.
	/// </summary>
	public void Jump() {
		if (isJumping) return;
		isJumping = true;
		startJumpTime = 0f;
	}

	/// <summary>
	/// Height on the arc v*t - g*t*t/2. Time advances after each read, by the fixed step in play
	/// mode or by editModeDelta otherwise, so the first read returns 0. With the numbers above, the
	/// arc falls back below zero near t 1.26, and there the jump ends.
	/// </summary>
	float getJumpHeight() {
		if (isJumping) {
			float height = startSpeed * startJumpTime -
							0.5f * gravity * startJumpTime * startJumpTime;

			if (height < 0) {
				isJumping = false;
				return 0;
			}
            startJumpTime += Application.isPlaying ? Time.fixedDeltaTime : editModeDelta;
			return height;
		} else  return 0f;
	}

	/// <summary>
	/// Steps back by speed. While subDistance is at or below zero, it moves to the previous
	/// platform and adds that platform's full length, point count times pointStep. When there is no
	/// previous platform it returns without moving the object.
	/// </summary>
	public void GoBack() {
		subDistance -= speed;
		int index = (int)(subDistance / currentPlatform.pointStep);
		float lerp = (subDistance - index * currentPlatform.pointStep) / currentPlatform.pointStep;

		while (subDistance <= 0) {
			currentPlatform = RelivePointGetter.preConnectLink(currentPlatform);

			if (currentPlatform) {
				subDistance += currentPlatform.pointStep * currentPlatform.walkGuidarPoints.Count;
				index = (int)(subDistance / currentPlatform.pointStep);
				lerp = (subDistance - index * currentPlatform.pointStep) / currentPlatform.pointStep;
			} else return;
		}

		walkingIndex = index;
		GameObject tmpObject = new GameObject("tmpObject");
		// At the last guide point both ends of the blend are the same point.
		int nextIndex = index == currentPlatform.walkGuidarPoints.Count - 1 ? index
											: index + 1;

		tmpObject.transform.position = Vector3.Lerp(currentPlatform.walkGuidarPoints[index].position,
													currentPlatform.walkGuidarPoints[nextIndex].position, lerp);

		tmpObject.transform.rotation = Quaternion.Lerp(currentPlatform.walkGuidarPoints[index].rotation,
													   currentPlatform.walkGuidarPoints[nextIndex].rotation, lerp);

		// The guide's forward acts as the surface normal: offHeight and jump height are added
		// along it and horizontal input along right. The LookRotation below turns the object so
		// that its up matches this normal.
		Vector3 resultPosition = tmpObject.transform.position + tmpObject.transform.forward * offHeight +
								 horizontalMove * tmpObject.transform.right +
                                 getJumpHeight() * tmpObject.transform.forward;

        // While standing on an obstacle, the jump and horizontal terms are dropped and the object
        // rests stepOnValue higher.
        if (stepOnValue != 0) {
            resultPosition = tmpObject.transform.position + tmpObject.transform.forward * (offHeight + stepOnValue);
        }

		transform.position = resultPosition;
		transform.rotation = Quaternion.LookRotation(tmpObject.transform.up, tmpObject.transform.forward);
		Destroy(tmpObject);
	}

	protected int walkingIndex;
	protected GameObject groundReffer;

	public Transform GroundReffer { get { return groundReffer == null ? null : groundReffer.transform; } }
	/// <summary>
	/// Steps forward by speed. With pointStep 2 and subDistance 5, the index is 2 and the blend is
	/// 0.5 toward point 3.
	/// </summary>
	public void FectchNext() {
		if (!currentPlatform || paused) return;
		subDistance += speed;
		int index = (int)(subDistance / currentPlatform.pointStep);
        float lerp = (subDistance - index * currentPlatform.pointStep) / currentPlatform.pointStep;

        // When the next point would fall past the end, it subtracts the platform length, moves to
        // the first exit link (or to null if there is none) and calls itself again. That call adds
        // speed once more, or returns at once when the platform is null.
        while (index + 1 >= currentPlatform.walkGuidarPoints.Count) {
            // A platform with N points is (N-1)*pointStep long; its last point is the next one's first.
            subDistance -= (currentPlatform.walkGuidarPoints.Count - 1) * currentPlatform.pointStep;

            currentPlatform = currentPlatform.exitLinks.Length == 0 ? null
                              : currentPlatform.exitLinks[0];
            FectchNext(); return;
        }

		walkingIndex = index;
		// groundReffer is created once and reused on every step; OnDestroy removes it.
		if (!groundReffer) groundReffer = new GameObject("tmpObject");

		groundReffer.transform.position = 
							Vector3.Lerp(currentPlatform.walkGuidarPoints[index].position,
										 currentPlatform.walkGuidarPoints[index + 1].position, lerp);

		groundReffer.transform.rotation =
							Quaternion.Lerp(currentPlatform.walkGuidarPoints[index].rotation,
											 currentPlatform.walkGuidarPoints[index + 1].rotation, lerp);

		// This reference point keeps the height and horizontal offset but not the jump, and
		// GroundReffer exposes it.
		groundReffer.transform.position += groundReffer.transform.forward * offHeight + horizontalMove * groundReffer.transform.right;
		Vector3 resultPosition = groundReffer.transform.position + getJumpHeight() * groundReffer.transform.forward;

        if (stepOnValue != 0) {
            resultPosition = groundReffer.transform.position + groundReffer.transform.forward * (offHeight + stepOnValue);
        }

		transform.position = resultPosition;
		transform.rotation = Quaternion.LookRotation(groundReffer.transform.up, groundReffer.transform.forward);
	}

	protected void OnDestroy() {
	    DestroyImmediate(groundReffer);
	}

	/// <summary>
	/// walkingIndex is the guide index set by the last FectchNext or GoBack call.
	/// </summary>
	public bool InRange(PlatformLink pLink, int fromIndex, int toIndex) {
		bool isSame = pLink == currentPlatform;
		// True when walkingIndex lies from fromIndex to toIndex.
		bool isIn = fromIndex <= walkingIndex && toIndex >= walkingIndex;
		return isSame && isIn;
	}

    protected float stepOnValue;

    /// <summary>
    /// An auto-escape collider with the jump action starts a jump. An obstacle walk collider linked
    /// to a barrel sets the step height to the vertical size of the barrel's safeBox.
    /// </summary>
    protected void OnTriggerEnter(Collider other) {
        autoEscapeListener pEscape = other.GetComponent<autoEscapeListener>();
        if (pEscape && pEscape.atAction == autoAction.ActionJump) {
            Jump();
        }

        obstacleWalkCollider_Listener owcListener = other.GetComponent<obstacleWalkCollider_Listener>();
        if (owcListener && owcListener.bListener) {
            stepOnValue = owcListener.bListener.safeBox.bounds.size.y;
        } 
    }

    /// <summary>
    /// Leaving any obstacle walk collider clears the step height, whether or not it has a barrel.
    /// </summary>
    protected void OnTriggerExit(Collider other) {
        obstacleWalkCollider_Listener owcListener = other.GetComponent<obstacleWalkCollider_Listener>();
        if (!owcListener) return;

        stepOnValue = 0f;
    }


}
