using PelvaLix;
using UnityEngine;

/// <summary>On a wheel locator: the wheel of the car above it.</summary>
public class PELVALIXWheelAccessor : MonoBehaviour
{
    public WheelIndex index;

    public IWheel wheel
    {
        get
        {
            PelvaLix.Car car = GetComponentInParent<PelvaLix.Car>();
            return car != null ? car.GetWheel(index) : null;
        }
    }
}
