/*
 * Plays race audio: a random close-up clip when the time scale first drops into slow motion, and a
 * win or lose clip when the player car finishes.
 */
using System.Collections.Generic;
using UnityEngine;

public class FinishSound : MonoBehaviour
{
    [SerializeField]
    private List<AudioClip> closeUpSounds;

    [SerializeField]
    private AudioClip winSound;

    [SerializeField]
    private AudioClip loseSound;

    public bool OpponentFinished { get; set; }

    public void OnSlowMo()
    {
        if (closeUpSounds.Count > 0)
        {
            NGUITools.PlaySound(closeUpSounds[Random.Range(0, closeUpSounds.Count)]);
        }
    }

    public void OnCarFinish(CarDragRace car)
    {
        if (car.isPlayerCar)
        {
            // The lose clip plays if the opponent finished first. Nothing here resets
            // OpponentFinished.
            NGUITools.PlaySound((!OpponentFinished) ? winSound : loseSound);
        }
        else
        {
            OpponentFinished = true;
        }
    }

    private float _lastTimeScale = 1f;

    private void Update()
    {
        // This fires once per slowdown: the previous frame ran at a scale of 1 or more, and the
        // scale now lies strictly between 0 and 1. A pause at 0 does not count.
        if (Time.timeScale < 1f && Time.timeScale > 0f && Time.timeScale < _lastTimeScale && _lastTimeScale >= 1f)
        {
            OnSlowMo();
        }
        _lastTimeScale = Time.timeScale;
    }
}
