/*
 * Holds a car's performance figures as floats and converts them to and from the network model.
 * Power, torque, weight, durability, grip and nitro torque bonus are stored there in fixed-point
 * form and go through Upgrades.FromFixedFloat and ToFixedFloat. Nitro duration and shift time are
 * millisecond integers copied unchanged in both directions. The parameterless constructor leaves
 * every figure at zero.
 */
using EVTELIX.Network.Thrift.Model;

namespace EVTELIX 
{
    public class CarAttributes
    {
        public CarAttributes()
        {
        }

        public CarAttributes(EVTELIX.Network.Thrift.Model.CarAttributes attributes)
        {
            Power = Upgrades.FromFixedFloat(attributes.Power);
            Torque = Upgrades.FromFixedFloat(attributes.Torque);
            Weight = Upgrades.FromFixedFloat(attributes.Weight);
            Durability = Upgrades.FromFixedFloat(attributes.Durability);
            Grip = Upgrades.FromFixedFloat(attributes.Grip);
            NitroTorqueBonus = Upgrades.FromFixedFloat(attributes.NitroTorqueBonus);
            NitroDurationInMillis = attributes.NitroDurationInMillis;
            ShiftTimeInMillis = attributes.ShiftTimeInMillis;
        }

        public float Power { get; set; }
        
        public float Torque { get; set; }
        
        public float Weight { get; set; }
        
        public float Durability { get; set; }
        
        public float Grip { get; set; }
        
        public float NitroTorqueBonus { get; set; }
        
        public int NitroDurationInMillis { get; set; }
        
        public int ShiftTimeInMillis { get; set; }

        /// <summary>
        /// Writes into the given model so an existing object can be reused, creating a new one when
        /// null, and returns it. Every field is overwritten.
        /// </summary>
        public EVTELIX.Network.Thrift.Model.CarAttributes ToThrift(EVTELIX.Network.Thrift.Model.CarAttributes target)
        {
            if (target == null)
            {
                target = new EVTELIX.Network.Thrift.Model.CarAttributes();
            }
                
            target.Power = Upgrades.ToFixedFloat(Power);
            target.Torque = Upgrades.ToFixedFloat(Torque);
            target.Weight = Upgrades.ToFixedFloat(Weight);
            target.Durability = Upgrades.ToFixedFloat(Durability);
            target.Grip = Upgrades.ToFixedFloat(Grip);
            target.NitroTorqueBonus = Upgrades.ToFixedFloat(NitroTorqueBonus);
            target.NitroDurationInMillis = NitroDurationInMillis;
            target.ShiftTimeInMillis = ShiftTimeInMillis;
            return target;
        }
    }
}
