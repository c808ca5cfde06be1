/*
 * Abstract base for input handlers that carries only a name fixed at construction.
 */
using UnityEngine;

namespace ParkingMania2.Engine.Input
{
    public abstract class InputHandler

    {
        protected InputHandler(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }
    }
}
