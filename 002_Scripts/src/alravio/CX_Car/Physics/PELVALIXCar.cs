using PelvaLix;
using UnityEngine;

/// <summary>The car component on car prefabs: a PelvaLix.Car with its wheel transforms (WheelIndex order) and the race's switches.</summary>
public class PELVALIXCar : PelvaLix.Car
{
    public Transform[] wheels = new Transform[8];

    protected override void Awake()
    {
        base.Awake();
        for (int i = 0; i < wheels.Length; i++)
            if (wheels[i] != null && wheels[i].GetComponent<PELVALIXWheelAccessor>() == null)
                wheels[i].gameObject.AddComponent<PELVALIXWheelAccessor>().index = (WheelIndex)i;
    }

    /// <summary>Includes the car in (or leaves it out of) the simulator's steps.</summary>
    public bool activeX
    {
        get { return proxy.active; }
        set { proxy.active = value; }
    }

    public bool positionIntegration
    {
        get { return proxy.positionIntegration; }
        set { proxy.positionIntegration = value; }
    }

    public void SetAlignPlane(Plane rightPlane, bool usePlane)
    {
        proxy.SetAlignPlane(rightPlane, usePlane);
    }

    public Transform GetWheelTransform(WheelIndex index)
    {
        return wheels[(int)index];
    }
}
