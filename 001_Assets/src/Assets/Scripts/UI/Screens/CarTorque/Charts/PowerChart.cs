/*
 * Turns each torque-curve sample into power in kilowatts, or converts it with KWtoHP when metric
 * is off.
 */
using EVTELIX;
using EVTELIX.Network.Thrift.Model;

public class PowerChart : AbstractChart
{
    public override float GetValue(TorqueCurveSample data)
    {
        float kw = CarCalculator.TorqueToPower(data.Torque, data.Rpm) / 1000f;
        return Options.IsMetric ? kw : CarCalculator.KWtoHP(kw);
    }
}
