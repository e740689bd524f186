/*
 * Singleton game clock. OnUpdate turns the raw frame delta into a scaled DeltaTime, eases
 * TimeScale back toward 1 after it has been lowered, and adds scaled time to RunTime. Setting
 * TimeScale raises both change events with the new value. SetItemAnimSpeed raises only the item
 * event and leaves the scale unchanged.
 */
using System;
using UnityEngine;

public class GameTime : SingletonBase<GameTime>
{
    private float deltaTime = 0f;
    public float DeltaTime
    {
        set
        {
            this.deltaTime = value;
        }
        get
        {
            return this.deltaTime;
        }
    }

    private float timeScale = 1f;
    public event Action<float> PlayerTimeScaleChangeEvent;
    public event Action<float> ItemTimeScaleChangeEvent;
    public float TimeScale
    {
        set
        {
            this.timeScale = value;
            if (this.PlayerTimeScaleChangeEvent != null)
            {
                this.PlayerTimeScaleChangeEvent(this.timeScale);
            }
            if (this.ItemTimeScaleChangeEvent != null)
            {
                this.ItemTimeScaleChangeEvent(this.timeScale);
            }
        }
        get
        {
            return this.timeScale;
        }
    }

    private float runTime = 0f;
    public float RunTime
    {
        set
        {
            this.runTime = value;
        }
        get
        {
            return this.runTime;
        }
    }

    public void Init()
    {
        this.RunTime = 0f;
    }

    public void OnUpdate(float deltaTime)
    {
        // While paused, DeltaTime is 0 and neither TimeScale nor RunTime moves.
        if (SingletonBase<GameData>.Instance.IsPause)
        {
            this.DeltaTime = 0f;
            return;
        }
        // Frame deltas are capped at 0.1 s so a hitch cannot advance the game by more than that.
        deltaTime = Mathf.Min(0.1f, deltaTime);
        this.DeltaTime = deltaTime * this.TimeScale;
        if (this.TimeScale < 1f)
        {
            if (this.TimeScale < 0.99f)
            {
                // Eases by the unscaled delta: with a scale of 0.5 and a delta of 0.02, the next
                // scale is 0.51. Once the scale is at or above 0.99 it snaps to 1. Each step
                // raises both change events.
                this.TimeScale = Mathf.Lerp(this.TimeScale, 1f, deltaTime);
            }
            else
            {
                this.TimeScale = 1f;
            }
        }
        this.RunTime += this.DeltaTime;
    }

    public void SetItemAnimSpeed(float speed)
    {
        if (this.ItemTimeScaleChangeEvent != null)
        {
            this.ItemTimeScaleChangeEvent(speed);
        }
    }
}
