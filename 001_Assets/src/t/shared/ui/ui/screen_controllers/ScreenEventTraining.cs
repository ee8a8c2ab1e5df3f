/*
 * Training event details popup that keeps the base screen's behaviour unchanged.
 */
using UnityEngine;

public class ScreenEventTraining : GameEventDetailsScreen
{
}
