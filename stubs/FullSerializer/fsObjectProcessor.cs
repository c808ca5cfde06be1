// Small replacement for FullSerializer, written from the game's calls: hooks run around each object's (de)serialization.
using System;

namespace FullSerializer
{
    /// <summary>
    /// Added to an fsSerializer; for every object whose type it accepts, OnBeforeSerialize runs
    /// before the object is written and OnAfterDeserialize after it is read.
    /// </summary>
    public abstract class fsObjectProcessor
    {
        public abstract bool CanProcess(Type type);

        /// <summary>Does nothing unless overridden.</summary>
        public virtual void OnBeforeSerialize(Type storageType, ref object instance) { }

        /// <summary>Does nothing unless overridden.</summary>
        public virtual void OnAfterDeserialize(Type storageType, ref object instance) { }
    }
}
