/*
 * Holds two inspector-assigned rim references, one for the drag race and one for the garage,
 * exposed read-only.
 */
using UnityEngine;

public class RimStaticData : MonoBehaviour
{
    [SerializeField]
    private CarRim _rimDragRace;

    [SerializeField]
    private CarRim _rimGarage;

    public CarRim rimDragRace {
        get { return _rimDragRace; }
    }

    public CarRim rimGarage {
        get { return _rimGarage; }
    }
}
