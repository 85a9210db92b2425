/*
 * Drives five facial blend shapes on a skinned mesh plus some Animator parameters. Index 0 is
 * smile, 1 blink, 2 pain, 3 wink and 4 looking sideways. Public methods only set flags. Update
 * then moves each weight every frame, easing it toward 100 or 0, or ping-ponging it for blink and
 * look. Smile, blink, pain and wink each need both a request flag and a cleared stop flag. Stop
 * methods set the stop flag, and starting methods clear it and usually switch off competing
 * expressions.
 */
using UnityEngine;

/// <summary>
/// Each settings class pairs a request flag with a speed. Update multiplies the speed by deltaTime
/// to get the easing step, or by Time.time for ping-pong.
/// </summary>
[System.Serializable]
public class SmileSetting{
	public bool shouldSmile;
	public float smileSpeed = .07f;
}
[System.Serializable]
public class WinkSetting{
	public bool shouldWink;
	public float winkSpeed = .1f;
}
[System.Serializable]
public class BlinkSetting{
	public bool shouldBlink = true;
	public float blinkSpeed = .02f;
}
[System.Serializable]
public class PainSetting{
	public bool shouldShowPain;
	public float showPainSpeed = .09f;
}
[System.Serializable]
public class LookLeftRightSetting{
	public bool shouldLookLeftRight;
	public float lookingSpeed = 20f;
}
public class mExpressionsManager : MonoBehaviour {
	
	public SkinnedMeshRenderer skinnedMeshRenderer;

	[Header("Smile Settings")]
	public SmileSetting smileSetting;
	[Header("Wink Settings")]
	public WinkSetting winkSetting;
	[Header("Blink Settings")]
	public BlinkSetting blinkSetting;
	[Header("Pain Settings")]
	public PainSetting painSetting;
	[Header("Move Eyes Left and Right")]
	public LookLeftRightSetting lookLeftRightSetting;

	public Animator anim;
	/// <summary>
	/// Stop flags override the request flags in Update until a start method clears them. Looking
	/// has no stop flag.
	/// </summary>
	bool shouldStopBlinking;
	bool shouldStopSmiling;
	bool shouldStopPain;
	bool shouldStopWinking;

	// Use this for initialization
	void Start () {
		
	}
	// eyes and head rotation with the use of animation
	public void LookLeftRightWithAnimation()
	{
		// Leaves LookLeftRight as the only Animator state on and switches off the competing blend
		// shapes. It does not touch the stop flags or blinking.
		anim.SetBool("wave",false);
		anim.SetBool("LookLeftRight",true);
		anim.SetBool("idle",false);
		anim.SetBool("Wink",false);
		smileSetting.shouldSmile = false;
		lookLeftRightSetting.shouldLookLeftRight = true;
		winkSetting.shouldWink = false;
		painSetting.shouldShowPain = false;
	}
	// stop eyes and head rotation with the use of animation
	public void StopLookLeftRightWithAnimation()
	{
		// Unlike the method above, it uses the Stop methods, so smile, wink and pain also get
		// their stop flags set.
		anim.SetBool("wave",false);
		anim.SetBool("LookLeftRight",false);
		anim.SetBool("idle",true);
		anim.SetBool("Wink",false);
		StopSmiling();
		lookLeftRightSetting.shouldLookLeftRight = false;
		StopWinking();
		StopInPain();
	}
	// look left and right using the blend shapes
	public void LookLeftRight()
	{
		// Same effect on the blend shapes as LookLeftRightWithAnimation, but it leaves the
		// Animator alone and also turns off blinking.
		blinkSetting.shouldBlink = false;
		smileSetting.shouldSmile = false;
		lookLeftRightSetting.shouldLookLeftRight = true;
		winkSetting.shouldWink = false;
		painSetting.shouldShowPain = false;
	}

	// stop effects
	public void StopBlinking()
	{
		shouldStopBlinking = true;
		blinkSetting.shouldBlink = false;
	}
	public void StopSmiling()
	{
		shouldStopSmiling = true;
		smileSetting.shouldSmile = false;
	}
	public void StopInPain()
	{
		shouldStopPain = true;
		painSetting.shouldShowPain = false;
	}

	/// <summary>
	/// Show the pain.
	/// </summary>
	public void ShowPain()
	{
		//Lerps the blend shapes to the pain avatar features.
		this.StopBlinking();
		// Clearing the stop flag lets pain play again after an earlier StopInPain.
		shouldStopPain = false;
		painSetting.shouldShowPain = true;
	}
	public void StopWinking()
	{
		shouldStopWinking = true;
		winkSetting.shouldWink = false;
	}
	public void WinkWithAnimation()
	{
		anim.SetBool("Wink",true);
		// Sets the Animator state first, then the wink blend shape through Wink.
		anim.SetTrigger("wave");
		anim.SetBool("LookLeftRight",false);
		anim.SetBool("idle",false);
		this.Wink();

	}
	/// <summary>
	/// Wink the eye.
	/// </summary>
	public void Wink()
	{
		blinkSetting.shouldBlink = false;
		smileSetting.shouldSmile = false;
		lookLeftRightSetting.shouldLookLeftRight = false;
		winkSetting.shouldWink = true;
		painSetting.shouldShowPain = false;
		shouldStopWinking = false;
		// StopSmiling also sets the smile stop flag, so only Smile or WaveAndSmile can bring the
		// smile back.
		this.StopSmiling();

	}
	/// <summary>
	/// Blink the eyes.
	/// </summary>
	public void Blink()
	{
		blinkSetting.shouldBlink = true;
		shouldStopBlinking = false;
	}

	/// <summary>
	/// The girl does a little smile.
	/// Happens over the naughty behavior.
	/// </summary>
	public void Smile()
	{
		
		smileSetting.shouldSmile = true;
		shouldStopSmiling = false;
		lookLeftRightSetting.shouldLookLeftRight = false;
		winkSetting.shouldWink = false;
		painSetting.shouldShowPain = false;
	}

	public void WaveAndSmile()
	{
		anim.SetBool("wave",true);
		anim.SetBool("LookLeftRight",false);
		anim.SetBool("idle",false);
		anim.SetBool("Wink",false);
		smileSetting.shouldSmile = true;
		shouldStopSmiling = false;
		lookLeftRightSetting.shouldLookLeftRight = false;
		winkSetting.shouldWink = false;
		painSetting.shouldShowPain = false;
		// stop smiling after a while
		this.Invoke("StopSmiling",7f);
	}


	void Update () {
		if (this.blinkSetting.shouldBlink && !this.shouldStopBlinking) 
		{
			// The weight follows absolute Time.time, not the time since Blink, so a blink starts
			// wherever the cycle happens to be.
			this.skinnedMeshRenderer.SetBlendShapeWeight(1,Mathf.PingPong(Time.time * this.blinkSetting.blinkSpeed, 100));
		}
		else
		{
			this.skinnedMeshRenderer.SetBlendShapeWeight(1,Mathf.Lerp(this.skinnedMeshRenderer.GetBlendShapeWeight(1),0,Time.deltaTime * this.blinkSetting.blinkSpeed));
		}

		if (smileSetting.shouldSmile && !shouldStopSmiling) {
			// Lerp moves a fixed fraction per frame: at 60 fps with speed 0.07, a weight at 0
			// gains about 0.11 in one frame, and steps shrink near the target.
			skinnedMeshRenderer.SetBlendShapeWeight (0, Mathf.Lerp (skinnedMeshRenderer.GetBlendShapeWeight (0), 100, Time.deltaTime * smileSetting.smileSpeed));
		} else {
			skinnedMeshRenderer.SetBlendShapeWeight (0, Mathf.Lerp (skinnedMeshRenderer.GetBlendShapeWeight (0), 0, Time.deltaTime * smileSetting.smileSpeed));
		}

		if (painSetting.shouldShowPain && !shouldStopPain) {
			skinnedMeshRenderer.SetBlendShapeWeight (2, Mathf.Lerp (skinnedMeshRenderer.GetBlendShapeWeight (2), 100, Time.deltaTime * painSetting.showPainSpeed));

		} else {
			skinnedMeshRenderer.SetBlendShapeWeight (2, Mathf.Lerp (skinnedMeshRenderer.GetBlendShapeWeight (2), 0, Time.deltaTime * painSetting.showPainSpeed));

		}

		if (winkSetting.shouldWink && !shouldStopWinking) {
			
			skinnedMeshRenderer.SetBlendShapeWeight (3, Mathf.Lerp (skinnedMeshRenderer.GetBlendShapeWeight (3), 100, Time.deltaTime * winkSetting.winkSpeed));

		} else {
			skinnedMeshRenderer.SetBlendShapeWeight (3, Mathf.Lerp (skinnedMeshRenderer.GetBlendShapeWeight (3), 0, Time.deltaTime * winkSetting.winkSpeed));

		}

		// When looking stops, the eyes ease back to the front.
		if (lookLeftRightSetting.shouldLookLeftRight) {
			// With lookingSpeed 20 the weight climbs from 0 to 100 over the first 5 seconds of
			// Time.time, falls back by 10 seconds, and repeats.
			skinnedMeshRenderer.SetBlendShapeWeight (4, Mathf.PingPong (Time.time * lookLeftRightSetting.lookingSpeed, 100));
		} else {
			skinnedMeshRenderer.SetBlendShapeWeight (4, Mathf.Lerp (skinnedMeshRenderer.GetBlendShapeWeight (4), 0, Time.deltaTime * lookLeftRightSetting.lookingSpeed));
		}
		
	}

}
