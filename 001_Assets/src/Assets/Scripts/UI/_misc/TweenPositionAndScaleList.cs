/*
 * Tweens lists of transforms from their current local position and scale to one shared target, on
 * all axes or on a single axis. TweenX or Tween records each target's starting values, resets the
 * UITweener to run once over the given duration, and sets tweenInProgress. OnUpdate then blends
 * the start and target values by factor on each step and stops acting once the tweener reports
 * finished. An optional callback receives every factor.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class TweenPositionAndScaleList : UITweener
{
    public enum TweenType
    {
        All,
        X,
        Y
    };

    private TweenType tweenType;
    private float positionToFloat;
    private float scaleToFloat;
    
    private bool tweenInProgress;
    private Action<float, bool> onUpdate;
    
    [SerializeField] private List<Transform> positionTargetObjects = new List<Transform>();
    [SerializeField] private List<Transform> scaleTargetObjects = new List<Transform>();

    private List<Vector3> positionsFrom = new List<Vector3>();
    private List<Vector3> scalesFrom = new List<Vector3>();

    private Vector3 positionTo = Vector3.one;
    private Vector3 scaleTo = Vector3.one;
    
    protected override void OnUpdate (float factor, bool isFinished)
    {
        // Ignores updates until a tween is started, and again after one has finished.
        if (!tweenInProgress)
            return;

        if (tweenType == TweenType.All)
        {
            for (int i = 0; i < scaleTargetObjects.Count; i++)
                scaleTargetObjects[i].localScale = scalesFrom[i] * (1f - factor) + scaleTo * factor;

            for (int i = 0; i < positionTargetObjects.Count; i++)
                positionTargetObjects[i].localPosition = positionsFrom[i] * (1f - factor) + positionTo * factor;
        }
        
        if (tweenType == TweenType.X)
        {
            for (int i = 0; i < scaleTargetObjects.Count; i++)
                scaleTargetObjects[i].SetLocalXScale(scalesFrom[i].x * (1f - factor) + scaleToFloat * factor);

            for (int i = 0; i < positionTargetObjects.Count; i++)
                positionTargetObjects[i].SetLocalXPos(positionsFrom[i].x * (1f - factor) + positionToFloat * factor);
        }
        
        if (tweenType == TweenType.Y)
        {
            for (int i = 0; i < scaleTargetObjects.Count; i++)
                scaleTargetObjects[i].SetLocalYScale(scalesFrom[i].y * (1f - factor) + scaleToFloat * factor);
            
            for (int i = 0; i < positionTargetObjects.Count; i++)
                positionTargetObjects[i].SetLocalYPos(positionsFrom[i].y * (1f - factor) + positionToFloat * factor);
        }

        // Clearing the flag on the last step keeps later tweener updates from moving the targets
        // again.
        tweenInProgress = !isFinished;

        if (onUpdate != null)
            onUpdate(factor, isFinished);
    }

    public void TweenX(float positionToX, float scaleToX, float dur, Action<float, bool> onTweenUpdate = null)
    {
        tweenType = TweenType.X;
        positionToFloat = positionToX;
        scaleToFloat = scaleToX;
        onUpdate = onTweenUpdate;

        // Resetting mStarted and mFactor restarts the tweener from the beginning, and taking the
        // absolute value of mAmountPerDelta makes it play forward.
        mStarted = false;
        duration = dur;
        mFactor = 0f;
        mAmountPerDelta = Mathf.Abs(mAmountPerDelta);
        style = Style.Once;

        // Both keys have slope 1, so the curve is a straight line from 0 to 1 and the motion is
        // linear.
        animationCurve = new AnimationCurve(new Keyframe(0f, 0f, 0f, 1f), new Keyframe(1f, 1f, 1f, 0f));

        // Start values are captured in list order, so each start entry pairs by index with its
        // transform. Changing the target lists mid-tween would break that pairing.
        positionsFrom.Clear();
        for(int i = 0; i < positionTargetObjects.Count; i++)
            positionsFrom.Add(positionTargetObjects[i].localPosition);

        scalesFrom.Clear();
        for(int i = 0; i < scaleTargetObjects.Count; i++)
            scalesFrom.Add(scaleTargetObjects[i].localScale);

        tweenInProgress = true;
    }

    public void Tween(Vector3 positionToAll, Vector3 scaleToAll, float dur, Action<float, bool> onTweenUpdate = null)
    {
        tweenType = TweenType.All;
        positionTo = positionToAll;
        scaleTo = scaleToAll;
        onUpdate = onTweenUpdate;
        
        mStarted = false;
        duration = dur;
        mFactor = 0f;
        mAmountPerDelta = Mathf.Abs(mAmountPerDelta);
        style = Style.Once;
        
        animationCurve = new AnimationCurve(new Keyframe(0f, 0f, 0f, 1f), new Keyframe(1f, 1f, 1f, 0f));

        positionsFrom.Clear();
        for(int i = 0; i < positionTargetObjects.Count; i++)
            positionsFrom.Add(positionTargetObjects[i].localPosition);

        scalesFrom.Clear();
        for(int i = 0; i < scaleTargetObjects.Count; i++)
            scalesFrom.Add(scaleTargetObjects[i].localScale);

        tweenInProgress = true;
    }
}
