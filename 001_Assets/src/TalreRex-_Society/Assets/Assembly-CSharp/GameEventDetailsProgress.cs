/*
 * Draws a stage progress bar whose frame widens with the stage count and whose slider grows to the
 * number of passed stages. Init first clamps the stage count and calls Resize so the frame and
 * step markers match. It then clamps the passed count against that limit and animates the slider
 * width. The mark is placed only once the tween finishes. All layout uses local units of 100 per
 * stage.
 */
using UnityEngine;

public class GameEventDetailsProgress : MonoBehaviour
{
    [SerializeField]
    GameObject objectSlider;
    [SerializeField]
    Transform sliderContainerTransform;
    [SerializeField]
    Transform sliderTransform;
    [SerializeField]
    Transform markTransform;
    [SerializeField]
    UILabel labelMessage;

    [SerializeField]
    Transform transformBackground;
    [SerializeField]
    Transform transformBorderTop;
    [SerializeField]
    Transform transformBorderBottom;
    [SerializeField]
    Transform transformBorderLeft;
    [SerializeField]
    Transform transformArrow;
    [SerializeField]
    Transform transformPanelResult;
    [SerializeField]
    Transform[] transformSteps;

    private int _maxStages = 10;

    public void Init(int passedCount, int stageCount, string message)
    {
        // Keeps between 2 and 10 stages; with 4 stages the frame is 1050 wide, the left border
        // sits at -525 and the steps land at -475, -375, -275 and -175.
        _maxStages = Mathf.Max(2, Mathf.Min(10, stageCount));
        Resize();

        // Capped at one below the stage count; 2 passed stages give a slider width of 211 and a
        // mark at x 150.
        passedCount = Mathf.Clamp(passedCount, 0, _maxStages - 1);

        if (passedCount > 0)
        {
            objectSlider.SetActive(true);
            markTransform.gameObject.SetActive(false);

            Vector3 sliderScale = sliderTransform.localScale;
            sliderScale.x = passedCount * 100f + 11f;

            TweenScale.Begin(sliderTransform.gameObject, 0.2f, sliderScale).onFinished = delegate(UITweener tweener)
            {
                markTransform.gameObject.SetActive(true);

                Vector3 markPosition = markTransform.localPosition;
                markPosition.x = passedCount * 100f - 50f;
                markTransform.localPosition = markPosition;

                // Removes the finished tween component so a later Init starts a fresh one.
                Destroy(tweener);
            };
        }
        else
        {
            objectSlider.SetActive(false);
        }

        labelMessage.text = message;
    }

    private void Resize()
    {
        SetXScale(transformBackground, 650f + _maxStages * 100f);
        SetXScale(transformBorderTop, 650f + _maxStages * 100f);
        SetXScale(transformBorderBottom, 650f + _maxStages * 100f);
        SetXPos(transformBorderLeft, -325f - _maxStages * 50f);
        SetXPos(sliderContainerTransform, -325f - _maxStages * 50f);
        SetXPos(transformArrow, -240f + _maxStages * 50f);
        SetXPos(transformPanelResult, 325f + _maxStages * 50f);

        int count = 0;
        for (int i = 0; i < transformSteps.Length; ++i)
        {
            if (count < _maxStages)
            {
                SetXPos(transformSteps[i], -275f - _maxStages * 50f + count * 100f);
            }
            else
            {
                // Steps beyond the stage count are hidden, and nothing here shows them again.
                transformSteps[i].gameObject.SetActive(false);
            }

            count++;
        }
    }

    private void SetXScale(Transform obj, float xScale)
    {
        Vector3 scale = obj.localScale;
        scale.x = xScale;
        obj.localScale = scale;
    }

    private void SetXPos(Transform obj, float xPos)
    {
        Vector3 pos = obj.localPosition;
        pos.x = xPos;
        obj.localPosition = pos;
    }
}
