/*
 * Shows one achievement as a button. Init stores the achievement, fills the number label from
 * localized text and keeps only the star sprites for its medal. It then sets the backgrounds,
 * stars and gradient for the not-started, completed or in-progress state. ChooseMedal must run
 * before those branches, because they toggle the star and starBW that it picks. Awake hides the
 * selection marker, and a click flashes the FX texture.
 */
using System.Linq;
using EVTELIX.Network.Thrift.Model;
using UnityEngine;

public class AchievementButton : MonoBehaviour
{
    public UILabel number;
    public GameObject selection;
    public GameObject backgroundBW;
    public GameObject background;
    public GameObject gradient;
    public UITexture textureFX;
    public GameObject[] stars;
    public GameObject[] starsBW;
    /// <summary>
    /// Set by ChooseMedal to the kept entries of stars and starsBW; Init switches these two on or
    /// off.
    /// </summary>
    private GameObject star;
    private GameObject starBW;
    [System.NonSerialized]
    public Achievement achievement;

    public void Init(Achievement achievement_, bool notStarted)
    {               
        achievement = achievement_;
        var prefix = achievement.Prefix();
        number.text = Localization.instance.Get(prefix + "-number");
        var points = Localization.instance.Get(prefix + "-ap");
        ChooseMedal(points);
        if (notStarted)
        {
            backgroundBW.transform.localScale = background.transform.localScale;
            background.SetActive(false);
            star.SetActive(false);
            starBW.SetActive(true);
            gradient.SetActive(false);
        }
        else if (achievement.IsCompleted())
        {
            backgroundBW.SetActive(false);
            star.SetActive(true);
            starBW.SetActive(false);
            gradient.SetActive(false);
        }
        else
        {
            var s = background.transform.localScale;
            // The grey cover shrinks as progress grows. With MaxProgress 2 and Progress 1 its
            // height is 8 + 198 * 1 / 2 = 107. MaxProgress must be nonzero here.
            backgroundBW.transform.localScale = new Vector3(s.x, 8 + 198 * (achievement.MaxProgress - achievement.Progress) / achievement.MaxProgress, s.z);
            star.SetActive(false);
            starBW.SetActive(true);    

            // The gradient rises with progress. For the same 1 of 2 it sits at y = -92 + 100 = 8,
            // and its scale height is 2 + 19 = 21.
            gradient.transform.localPosition = new Vector3(-5, -92 + 200 * achievement.Progress / achievement.MaxProgress, 0);
            gradient.transform.localScale = new Vector3(202, 2 + 38 * achievement.Progress / achievement.MaxProgress, 1);
        }
    }

    void ChooseMedal(string points)
    {
        var medalName = AchievementsScreenController.GetMedalName(points);
        // From each array this keeps the last entry whose name starts with the medal name and
        // destroys every other entry.
        stars.ToList().ForEach(s =>
        {
            if (s.name.StartsWith(medalName))
            {
                star = s;
            }
            else
            {
                Destroy(s);
            }
        });
        starsBW.ToList().ForEach(s =>
        {
            if (s.name.StartsWith(medalName))
            {
                starBW = s;
            }
            else
            {
                Destroy(s);
            }
        });
    }

    void Awake()
    {
        selection.SetActive(false);
    }

    private void OnClick()
    {
        // Fades the FX texture in over 0.1 s and, once that tween finishes, fades it back out over
        // 0.1 s.
        TweenAlpha.Begin(textureFX.gameObject, 0.1f, 1).onFinished = t =>
        {
            TweenAlpha.Begin(textureFX.gameObject, 0.1f, 0);
        };
    }
}
