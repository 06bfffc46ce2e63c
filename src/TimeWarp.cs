using System;
using UnityEngine;

/// <summary>
/// Slow motion ramp: Factor goes from 1 to 0.1 over one second, holds while frozen time remains,
/// then returns to 1 over one second.
/// </summary>
public class TimeWarp
{
	private float _timeInFrozen;
	private float _tempTime;
	
	private float _minFactor = 0.1f;
	
	private float _maxFactor = 1.0f;
	
	private float _timeToMinimize = 1.0f;
	
	private float _timeToMaximize = 1.0f;
	
	public TimeWarp()
	{
		Factor = 1.0f;
		AnimFactor = 1.0f;
		State = TimeWarpStateType.Normal;
	}
	
	#region Properties
	public TimeWarpStateType State {
		get;
		private set;
	}

	public float Factor {
		get;
		private set;
	}

	public float AnimFactor {
		get;
		private set;
	}
	
	#endregion
	
	public void Update(float dt)
	{
		switch (State)
		{
		case TimeWarpStateType.Freezing:
			// The state changes on the step after Factor hits the minimum, so one step at 0.1
			// passes in Freezing.
			if (Factor <= _minFactor)
			{
				State = TimeWarpStateType.Frozen;
				break;
			}
			
			_tempTime += dt;
			// Linear ramp; after 0.5 s Factor is 1 + 0.5 * (-0.9) = 0.55.
			Factor = Math.Max(_minFactor, _maxFactor + ((_tempTime * (_minFactor - _maxFactor)) / _timeToMinimize));
			// Maps Factor 0.1..1 onto 0.3..1 for animations, so they never slow as much as
			// movement.
			AnimFactor = 0.3f + ((Factor - _minFactor) * 7.0f / 9.0f);
			break;
		case TimeWarpStateType.Frozen:
			
			// Frozen time runs on real dt so extra freezes only add their fixed duration.
			_timeInFrozen -= dt;
			
			if (_timeInFrozen < 0)
			{
				_timeInFrozen = 0;
				State = TimeWarpStateType.UnFreezing;
				_tempTime = 0.0f;
			}
			break;
		case TimeWarpStateType.Normal:
		default:
			break;
		case TimeWarpStateType.UnFreezing:
			
			if (Factor >= _maxFactor)
			{
				State = TimeWarpStateType.Normal;
				break;
			}

			_tempTime += dt;
			Factor = Math.Min(_maxFactor, _minFactor + ((_tempTime * (_maxFactor - _minFactor)) / _timeToMaximize));
			AnimFactor = 0.3f + ((Factor - _minFactor) * 7.0f / 9.0f);
			break;
		}
	}
	
	public void Freeze()
	{
		GameManager.FX_TimeWarp.PlayFX();
		
		// A repeated pickup while freezing or frozen only extends the frozen time without
		// restarting the ramp; one while unfreezing ramps down from the current Factor.
		if (State == TimeWarpStateType.Normal || State == TimeWarpStateType.UnFreezing)
		{
			State = TimeWarpStateType.Freezing;
			_tempTime = (_maxFactor - Factor) * _timeToMinimize / (_maxFactor - _minFactor);
		}

		_timeInFrozen += Constants.TimeInFrozenConstant;
	}

	public void UnFreeze()
	{
		// Ramps up from the current Factor and drops the frozen time that is left.
		State = TimeWarpStateType.UnFreezing;
		_tempTime = (Factor - _minFactor) * _timeToMaximize / (_maxFactor - _minFactor);
		_timeInFrozen = 0;
	}
	
	public void Reset()
	{
		// Frozen time left from the last run is dropped; Freeze sets _tempTime.
		_timeInFrozen = 0;
		State = TimeWarpStateType.Normal;
		Factor = 1.0f;
		AnimFactor = 1.0f;
	}
}
