/*
 * Wraps a System.Diagnostics.Stopwatch and adds a fixed TimeSpan offset to its elapsed time;
 * setting ElapsedTimeSpan replaces only the offset and leaves the running measurement untouched.
 */
using UnityEngine;
using System.Diagnostics;
using System;

public class StopWatchWithOffset
{
	private Stopwatch		_stopwatch			= null;
	private TimeSpan		_offsetTimeSpan;

	public StopWatchWithOffset(TimeSpan offsetElapsedTimeSpan)
	{
		_offsetTimeSpan = offsetElapsedTimeSpan;
		_stopwatch		= new Stopwatch();
	}

	public void Start()
	{
		_stopwatch.Start();
	}

	public void Stop()
	{
		_stopwatch.Stop();
	}

	public TimeSpan ElapsedTimeSpan
	{
		get{ return _stopwatch.Elapsed + _offsetTimeSpan; }
		set{ _offsetTimeSpan = value; }
	}
}
