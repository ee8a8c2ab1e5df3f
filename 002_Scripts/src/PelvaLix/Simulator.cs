using System;
using System.Collections.Generic;
using PelvaLix.Internal;
using UnityEngine;

namespace PelvaLix
{
    /// <summary>Steps every car of the physics library together, one fixed step (Time.fixedDeltaTime) per FixedTick.</summary>
    public class Simulator
    {
        /// <summary>
        /// Created on first access to instance and shared by every car.
        /// </summary>
        static Simulator s_instance;

        readonly IntPtr m_ptr = NativeAPI.CX_CreateSimulator();
        readonly List<Car> m_cars = new List<Car>();

        public static Simulator instance
        {
            get { return s_instance ?? (s_instance = new Simulator()); }
        }

        internal void Add(Car car, IntPtr ptr)
        {
            m_cars.Add(car);
            NativeAPI.CX_SimulatorAddCar(m_ptr, ptr);
        }

        internal void Remove(Car car, IntPtr ptr)
        {
            m_cars.Remove(car);
            NativeAPI.CX_SimulatorRemoveCar(m_ptr, ptr);
        }

        public void FixedTick()
        {
            // ToArray copies, so cars added or removed during a pass do not break enumeration.
            foreach (Car car in m_cars.ToArray())
                car.PreStep();
            // Every car is traced first, then one native step, then every car reads back.
            NativeAPI.CX_SimulatorStep(m_ptr, Time.fixedDeltaTime);
            foreach (Car car in m_cars.ToArray())
                car.PostStep();
        }
    }
}
