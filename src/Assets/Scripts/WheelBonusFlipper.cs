/*
 * Flipper that ticks against the wheel's notches. Each LateUpdate tilts it by how far currentAngle
 * has moved into the current notch. RotateBackValue is registered with the wheel and turns that
 * tilt into the settle angle the wheel adds when it stops.
 */
using UnityEngine;

public class WheelBonusFlipper : MonoBehaviour
{
	[HideInInspector]
	WheelBonusCore wheelInfo;
	public float degreesBetweenNotches = 9f;
	public float flippeMaxAngle = -32f;

	int currentNotch;
	int lastNotch;
	float timer;
	protected float flipperRatio;

    //safety for lag vs sound
    bool shouldPlaySFX;

    public virtual void setTargetWheel( WheelBonusCore newWheel )
	{
		wheelInfo = newWheel;
		wheelInfo.setRotateBackRequest(RotateBackValue);
	}

    public virtual void setWheelInfo(WheelBonusCore newWheel)
    {
        wheelInfo = newWheel;
        wheelInfo.setRotateBackRequest(RotateBackValue);
    }

    private void LateUpdate ()
	{
	    if (wheelInfo == null)
	    {
	        return;
	    }

		UpdateFlipper();
	}

	public float sanitizeAngle( float input )
	{
		float currentAngle = input;
		
		if( currentAngle < 0 )
		{
			// Uses the C# remainder: -30 becomes 330 and 370 becomes 10.
			currentAngle = 360 - -currentAngle % 360;		
		}	
		else
		{
			currentAngle = currentAngle % 360;
		}
		
		return currentAngle;
	}

    float RotateBackValue()
    {
        // the engine reports the tilt as 0..360; the flipper tilts either side of 0
        float angle = transform.localEulerAngles.z;
        if (angle > 180f)
        {
            // At full tilt, 328° reads as -32, so the result is -32/-32 × -9 - 0.01 = -9.01°,
            // nearly a full notch back.
            angle -= 360f;
        }
        Debug.Log("rotate back " + (angle / flippeMaxAngle * -degreesBetweenNotches - 0.01f));
        return angle / flippeMaxAngle * -degreesBetweenNotches - 0.01f;
    }

	protected virtual void UpdateFlipper()
	{
		// 9 degree notches on wheel
		flipperRatio = (wheelInfo.currentAngle % degreesBetweenNotches) / degreesBetweenNotches;
		// At currentAngle 40 with 9° notches, 40 % 9 = 4 gives a ratio of 0.44 and a tilt of about
		// -14°.
		float flipperAngle = flipperRatio * flippeMaxAngle;

		transform.localEulerAngles = new Vector3( 0f, 0f, flipperAngle);

		lastNotch = currentNotch;
		currentNotch = Mathf.FloorToInt( wheelInfo.currentAngle / degreesBetweenNotches );
		if( currentNotch != lastNotch )
		{
            shouldPlaySFX = true;
		}

		//check for lag bounce playing sound
        if (shouldPlaySFX && timer > 0.045f)
		{
            shouldPlaySFX = false;
		    timer = 0f;
		}

		timer += Time.deltaTime;
	}
}
