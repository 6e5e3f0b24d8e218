/*
 * Moves one float between from and to at a fixed rate per second and reports each change through
 * onApplyValue. Set configures the range and rates; PlayForward and PlayReverse choose the rate
 * and then hand over to the base Tweener, whose step hooks move value toward to or from.
 */
using UnityEngine;

public class FloatLinearTweener : Tweener
{
	public delegate void EventHandler(float value);
	public float value;
	public float from;
	public float to;
	public float speed;
	public float forwardSpeed;
	public float reverseSpeed;
	public EventHandler onApplyValue;
	
	public void Set(float value = 0.0f, float from = 0.0f, float to = 1.0f, float forwardSpeed = 1.0f, float reverseSpeed = 1.0f, EventHandler onApplyValue = null, Tweener.EventHandler onFinished = null)
	{
		this.value = value;
		this.from = from;
		this.to = to;
		this.forwardSpeed = forwardSpeed;
		this.reverseSpeed = reverseSpeed;
		this.onApplyValue = onApplyValue;
		this.onFinished = onFinished;
	}
	
	public override void ResetToBeginning()
	{
		base.ResetToBeginning();
		value = from;
		ApplyValue();
	}
	
	public override void SetToFinished()
	{
		base.SetToFinished();
		value = to;
		ApplyValue();
	}
	
	public override void PlayForward()
	{
		speed = forwardSpeed;
		base.PlayForward();
	}
	
	public override void PlayReverse()
	{
		speed = reverseSpeed;
		base.PlayReverse();
	}
	
	protected override bool TweenForward()
	{
		return Tween(to);
	}
	
	protected override bool TweenReverse()
	{
		return Tween(from);
	}
	
	private bool Tween(float target)
	{
		if(value < target)
		{
			// The clamp stops overshoot: value 0.8, speed 2 and deltaTime 0.2 give 1.2, which is
			// cut back to target 1.
			value += Time.deltaTime * speed;
			if(value > target)
				value = target;
		}
		else if(value > target)
		{
			value -= Time.deltaTime * speed;
			if(value < target)
				value = target;
		}
		
		ApplyValue();
		
		// Exact float comparison works because the clamps assign target outright; a value that
		// already sits on target also returns true.
		return target == value;
	}
	
	public override void ApplyValue()
	{
		if(onApplyValue != null)
			onApplyValue(value);
	}
}
