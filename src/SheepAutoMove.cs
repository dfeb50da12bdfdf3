/*
 * Moves a sheep along a platform path. startAI picks the platform and resets the path position. If
 * the sheep has no platform, FixedUpdate adopts the player's. Otherwise it advances, adds
 * offAngles to the rotation and sways sideways. Hitting a barrel while stepOnValue is 0 cuts the
 * speed, and speedReliveProc eases it back to the value stored in Awake.
 */
using UnityEngine;
using System.Collections;

public class SheepAutoMove : AITemplate {

    [Range(0f, 1f)]
	public float horMoveSpeed=0.3f;
    [Range(0f, 1f)]
    public float rotateSpeed = 0.3f;
    private float rotateValue;
    private float horMoveValue;
    private Vector3 offAngles=Vector3.zero;

    [Range(0f, 1f)]
    public float speedReduceValue = 0.75f;
    public float reliveDur=1f;

	private bool canAiStart;
	private float initSpeed;
    public static SheepAutoMove sam_Instance;

    private void Awake()
    {
        initSpeed = speed;
        sam_Instance = this;
    }

	public void startAI(PlatformLink pLink)
	{
		this.currentPlatform=pLink;
		walkingIndex=0;
		subDistance=0;
		canAiStart=true;
	}
	
	IEnumerator firstLandRotate()
	{
		while(rotateValue<0.5f)
		{
			// offAngles is added to the rotation every step, so it is a per-step turn. With
			// rotateSpeed 0.3 the first loop gives 0 and about 291 degrees, then stops at 0.6.
			// After 2 s the second loop gives about 342 and 111.
			offAngles.y=360*Mathf.Sin(rotateValue*Mathf.PI);
			rotateValue+=rotateSpeed;
			yield return null;
		}
		yield return new WaitForSeconds(2);
		while(rotateValue<1)
		{
			offAngles.y=360*Mathf.Sin(rotateValue*Mathf.PI);
			rotateValue+=rotateSpeed;
			yield return null;
		}
		offAngles=Vector3.zero;
	}
	
	void FixedUpdate () {
		if(!canAiStart||paused) return;
        if (!currentPlatform)
        {
            // If the sheep left its platform, it is put back onto the player's current platform.
            if (pcHelper.CurrentPlatform) // 把脱离滞空的人强行塞进去！
            {
                startAI(pcHelper.CurrentPlatform);
            }
			return;
        }
		SetHorizontal(0);
		FectchNext();
		transform.eulerAngles=transform.eulerAngles+offAngles;
		// Sideways offset sin(horMoveValue*π) is added each step, so the sheep oscillates with a
		// period of 2 in horMoveValue.
		transform.position=transform.position+Mathf.Sin(horMoveValue*Mathf.PI)*transform.right;
		horMoveValue+=horMoveSpeed;
	}

    void OnTriggerEnter(Collider other)
    {
        base.OnTriggerEnter(other);
        BarrelListener bListener=other.GetComponent<BarrelListener>();
        if (!bListener || stepOnValue != 0) return;

        // Subtracting 0.5 shifts the sway by a quarter period.
        horMoveValue -= 0.5f;
        this.speed *= speedReduceValue;
        // Cancels a running recovery, and firstLandRotate if it is running, so only one coroutine
        // restores the speed.
        StopAllCoroutines();
        StartCoroutine(speedReliveProc());
    }

    IEnumerator speedReliveProc()
    {
        float preTime = 0;
        while (preTime < reliveDur)
        {
            // Blends from the current speed with a growing factor. Time stands still while paused,
            // and the speed snaps to initSpeed at the end.
            speed = Mathf.Lerp(speed, initSpeed, preTime / reliveDur);
            while (paused)
            {
                yield return null;
            }
            preTime += Time.fixedDeltaTime;
            yield return null;
        }
        speed = initSpeed;
    }
}
