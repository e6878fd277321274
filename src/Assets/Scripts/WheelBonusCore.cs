/*
 * Abstract spinning prize wheel driven by coroutines. BuildWheel takes colours and payouts from
 * the subclass and builds one wedge per section. Spin must come first: SpinHelper ramps up with a
 * tween, then turns at the measured final speed. StopSpinAtWedgeIndex sets stopping to end that
 * loop, slows onto the chosen wedge and settles by the flipper's amount. It then passes
 * wheelValues[index] to Spin's callback. During a spin the z angle is written as currentAngle +
 * offsetAngle, and lastTime carries frame times between the coroutines.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

/// <summary>
/// Circular Wheel Bonus base class.
/// </summary>
public abstract class WheelBonusCore : MonoBehaviour {

/// <summary>
/// generates the textures for the wheel indexes
/// </summary>
	public abstract void setWedgeIndexColors();
	protected Color[] wedgeIndexColors;

	/// <summary>
	/// Sets the wheel's payout values
	/// </summary>
	public abstract void setWheelValues();
	protected int[] wheelValues;

    public abstract Vector3 getGlintOffset();

	public int wheelSections = 10;

	List<GameObject> wheelPiecesReference;
	public List<GameObject> WheelPiecesReference
	{
		get
		{
			if(wheelPiecesReference == null)
			{
				wheelPiecesReference = new List<GameObject>();
			}
			return wheelPiecesReference;
		}
	}

	private float _currentAngle;
	/// <summary>
	/// Rotation accumulated since the current spin began, never wrapped to 0–360; the flipper reads
	/// it to time its notches.
	/// </summary>
	public float currentAngle
	{
		get{ return _currentAngle; }
		set{ _currentAngle = value;  }
	}
	public float offsetAngle;   //slider
	public bool horizontalDisplay;   //slider

    //the angle the wedges are aligned with the arrow.
	public float DefaultAngle;                     //slider

    /// <summary>
    /// Degrees over which the wheel decelerates before its target; the target is also placed at
    /// least this far ahead.
    /// </summary>
    public float wheelStopAnglePad = 180f;
	public float excessVelocityScale = 1f;
	public float rampDownSectionsDelta = 6f;
	public float wheelStartOffsetAngle = 4.5f;

	bool isSpinning = false;

	public float targetAngle;

    public float rampUpTime = 1f;
    public float rampUpTargetAngle = 180f;
    
	/// <summary>
	/// Degrees per second, signed by direction; it is measured at the end of ramp-up and recomputed
	/// each frame while stopping.
	/// </summary>
	float rotationalVelocity;
	float lastTime;
	bool stopping;
	System.Func<float> requestRotateBackValue;
    System.Action<long> resultCallback;

    /// <summary>
    /// Sets the wedge index colors.
    /// </summary>
    /// <param name="largestIndex">last index being the largest</param>
	public void SetMaxWedgeColor( int largestIndex)
	{
	    // Swaps colours: largestIndex's colour moves to the previously marked slice and
	    // largestIndex turns white. Marked 0, a call with 3 gives slot 0 the old colour of slot 3.
	    // Repeating an index returns early so the swap is not undone.
	    if (largestIndex == lastLargestSlice)
	        return;

	    var color = wedgeIndexColors[largestIndex];

	    wedgeIndexColors[lastLargestSlice] = color;

	    wedgeIndexColors[largestIndex] = new Color(1f,1f,1f);

	    lastLargestSlice = largestIndex;

	}

	int lastLargestSlice;

    public void setRotateBackRequest(System.Func<float> cbk)
    {
        requestRotateBackValue = cbk;
    }

	public IEnumerator BuildWheel()
	{
		setWedgeIndexColors();
		setWheelValues();

		// default wheel to launch
		StartCoroutine( IdlePass( ) );

		// build
		for( int i = 0; i < wheelSections; i++ )
		{            
			GameObject go = null;

			// ApplyTreatmentToWedgeAtIndex receives go as the callback left it: null if the
			// callback has not run or got no prefab. The base GetWedgePrefab passes null, so only
			// subclasses create wedges.
			GetWedgePrefab( i, (obj) => 
			{
			    if (obj == null)
			    {
			        return;
			    }

				go = Instantiate( obj, Vector3.zero, Quaternion.identity) as GameObject;
				WheelPiecesReference.Add(go);

				go.transform.parent = transform;
				go.transform.localPosition = Vector3.zero;
				go.transform.localScale = Vector3.one;
				// Wedge i is rotated by -i × 360/sections degrees: with 10 sections, wedge 3 sits
				// at -108°.
				go.transform.eulerAngles = new Vector3( 0f, 0f, -i * ( 360f / wheelSections ) );
			});

			ApplyTreatmentToWedgeAtIndex( go, i );            
		}


		yield return StartCoroutine( BuildDecor() );

		// 4.5 is for circle graph centering
		transform.eulerAngles = new Vector3( transform.eulerAngles.x, transform.eulerAngles.y, wheelStartOffsetAngle);

	}

	public GameObject GetWedge( int i )
	{        
		return wheelPiecesReference[ i ];
	}

	public virtual void GetWedgePrefab(int index, System.Action<GameObject> callback) 
	{
	    callback(null);
	}

	public virtual void ApplyTreatmentToWedgeAtIndex( GameObject wedgeGO, int index)
	{
	}

	public virtual IEnumerator BuildDecor() // override for additional stuff like inner inlay
	{
		yield return null;
	}

	public bool IsSpinning()
    {
		return isSpinning;
	}

	public void SetStatusStopped()
    {        
		isSpinning = false;
		stopping = false;
	}

    public abstract void updateWedgeColor(int i);

	public virtual void Spin(System.Action<long> callback)
    {
        // SpinHelper sets isSpinning before its first yield, so a second call, even in the same
        // frame, is ignored.
        if (isSpinning == false)
        {
           resultCallback = callback;
           StartCoroutine(SpinHelper());
        }
	}

	IEnumerator SpinHelper()
	{
		// reset value to current wheel rotation        
		isSpinning = true;
		// Rebases on the present rotation: offsetAngle takes the z angle and currentAngle restarts
		// at 0, so the tween target equals rampUpTargetAngle.
		float startAngle = offsetAngle = transform.eulerAngles.z; 
		float startTime;
		DG.Tweening.Tweener wheelTween;

        lastTime = startTime = Time.time;
        
        currentAngle = 0f;
        // The tween is paused and driven by Goto with elapsed time; InBack swings slightly
        // backward before accelerating.
        wheelTween = DOTween.To(() => currentAngle, x => currentAngle = x, startAngle + rampUpTargetAngle - offsetAngle, rampUpTime).SetEase(Ease.InBack);
        wheelTween.Pause();

		while( wheelTween.CompletedLoops() == 0)
        {
			// startAngle keeps the angle before this frame's step and lastTime the last frame
			// before completion, so the velocity is the speed over the final step. For example,
			// 170° to 180° in a 1 s ramp's last 0.02 s gives 500°/s.
			startAngle = currentAngle + offsetAngle;
			                                            //from 0 to target non wrap
			wheelTween.Goto( Time.time - startTime , false );

			transform.eulerAngles = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y, currentAngle + offsetAngle); 

			if( wheelTween.CompletedLoops() == 0 )
			{
				lastTime = Time.time;
			}
			yield return null;
		}


        //calculate the rotational veolicty at initial spin
        // DISTANCE / TIME ELAP
		rotationalVelocity = (currentAngle + offsetAngle - startAngle) / ((startTime + rampUpTime) - lastTime);
		Debug.Log("rotationalVelocity " + rotationalVelocity);

		//spins with constant velocity until a stop is called
		while( stopping == false )
        {
			// Real elapsed time per frame keeps the speed independent of frame rate until stopping
			// is set.
			currentAngle += rotationalVelocity * ( Time.time - lastTime );
			transform.eulerAngles = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y, currentAngle + offsetAngle); 
			lastTime = Time.time;
			yield return null;
		}
	}

	/// <summary>
	/// Stop at index
	/// </summary>
	/// <returns>The spin at wedge index.</returns>
	/// <param name="index">Index.</param>
	public virtual IEnumerator StopSpinAtWedgeIndex( int index )
    {
        Debug.Log("stop at wedge " + index);
        stopping = true;
		float dir = rotationalVelocity / Mathf.Abs( rotationalVelocity );        
		float endingAngle = transform.eulerAngles.z;
        // Random landing offset up to a third of a wedge either side: ±12° with 10 sections.
        float ramdomAngleOffet = Random.Range( 0f, 360f / wheelSections / 3f) * ( Random.Range( 0, 10 ) % 2 == 0 ? 1 : -1 );

        targetAngle = index * (360f / wheelSections) +
                            ramdomAngleOffet + DefaultAngle;

        float wedgeStart = targetAngle - wheelStopAnglePad * dir;

        // Adds full turns until the deceleration start lies ahead. With 10 sections, dir +1, index
        // 2, zero offsets and the wheel at 200°: target 72 and start -108 become 432 and 252.
        while(  wedgeStart * dir < endingAngle )
		{
			targetAngle += 360f * dir;
			wedgeStart = wedgeStart + 360f * dir;			
		}
		
		// Coasts at constant speed to the deceleration start; endingAngle advances with
		// currentAngle so both stay in step.
		while( endingAngle * dir < wedgeStart * dir )
		{
			currentAngle += rotationalVelocity * ( Time.time - lastTime );
			endingAngle += rotationalVelocity * ( Time.time - lastTime );

			transform.eulerAngles = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y, currentAngle + offsetAngle); 
			lastTime = Time.time;       
			yield return null;
		}

		float distanceLeftAtOneRev = ( targetAngle - endingAngle ) * dir;
		float rotationSpeedAtOneRev = rotationalVelocity;

		// calculate and dampen the speed of the wheel in relation to 90 deg (estimated degrees at flipper hit)
        
		while( distanceLeftAtOneRev > 1f )
		{
		        
			// Speed scales with the share of the pad still ahead: in the example, 180° left gives
			// full speed and 90° left gives half. Shrinking speed slows the approach until the
			// loop ends within 1°. The clamp keeps excessVelocityScale from exceeding the coasting
			// speed.
			rotationalVelocity = Mathf.Lerp(rotationSpeedAtOneRev, 0f, 1f - distanceLeftAtOneRev / (targetAngle - wedgeStart) * dir);
			rotationalVelocity *= excessVelocityScale;

			if (rotationalVelocity * dir > rotationSpeedAtOneRev * dir)
				rotationalVelocity = rotationSpeedAtOneRev;

			currentAngle += rotationalVelocity * Time.deltaTime;
			endingAngle += rotationalVelocity * Time.deltaTime;
			transform.eulerAngles = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y, currentAngle + offsetAngle);
			distanceLeftAtOneRev = (targetAngle - endingAngle) * dir;
			lastTime = Time.time;		
			yield return null;
		}		


		// The settle starts from where the wheel actually stopped.
		targetAngle = currentAngle + offsetAngle;
		
        // do wheel correction and rotate to indicator

        float rampDownTime = 0.5f;

        if(requestRotateBackValue != null)
        {
            var backAngle = requestRotateBackValue();
            
            targetAngle = targetAngle + backAngle;
            // Settle time grows with the push-back: 9° takes 1.6 s and 4.5° takes 0.8 s.
            rampDownTime = (Mathf.Abs(backAngle) / 9f) * 1.6f;
        }
        else
        {
            targetAngle = targetAngle + 2f;
        }
        

		float rampDownStartTime = Time.time;      

        Debug.Log("slowing wheel tween " + targetAngle);

		DG.Tweening.Tweener slowWheelTween = DOTween.To(() => currentAngle, x => currentAngle = x, targetAngle - offsetAngle, rampDownTime).SetEase(Ease.OutBounce);
		slowWheelTween.Pause();

		while( slowWheelTween.CompletedLoops() == 0 )
		{
			slowWheelTween.Goto(Time.time - rampDownStartTime, false);
			transform.eulerAngles = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y, currentAngle + offsetAngle); 

			if( slowWheelTween.CompletedLoops() == 0 )
			{
				lastTime = Time.time;
			}
			yield return null;
		}

		SetStatusStopped( );
		// The payout comes from index alone, not from the final angle.
		long resultValue = wheelValues[index];
        
		resultCallback(resultValue);

		yield break;
	}	

	public virtual IEnumerator updateDisplayValues( string[] values, bool shouldShowEffects = false)
	{
		// Without effects it finishes at once; with them, each position gets updateWedgeColor 0.05
		// s apart.
		if( shouldShowEffects )
		{
			for (int i = 0; i < values.Length; i++) 
			{
                updateWedgeColor(i);

                if (shouldShowEffects)
				{
					yield return new WaitForSeconds (0.05f);
				}
			}
		}
	}

	protected virtual IEnumerator IdlePass()
    {
		// Counts seconds since currentAngle last changed, wrapping to 0 after 5 s, for as long as
		// the coroutine runs.
		float timePassed = 0f;	
		float lastCurrentAngle = currentAngle;
        while (true)     
        {
			if( timePassed > 5f )
			{
				timePassed = 0f;
			}

			if( currentAngle != lastCurrentAngle )
			{
				timePassed = 0f;
			}

			lastCurrentAngle = currentAngle;
			yield return null;
			timePassed += Time.deltaTime;
		}
	}
}
