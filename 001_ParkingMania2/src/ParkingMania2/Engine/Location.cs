/*
 * A named map made of chunk entries. Equality and hash code use only Name, so two locations with
 * the same name but different chunks count as equal.
 */
using FullSerializer;
using UnityEngine;
using Object = UnityEngine.Object;

namespace ParkingMania2.Engine
{
    [fsObject]
    public class Location
    {
        public Location()
        { }

        public Location(string name, MapChunkInfo[] chunks)
        {
            this.Name = name;
            this.Chunks = chunks;
        }
        public string Name { get; set; }
        public MapChunkInfo[] Chunks { get; set; }

        protected bool Equals(Location other)
        {
            return string.Equals(Name, other.Name);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
            {
                return false;
            }
            if (ReferenceEquals(this, obj))
            {
                return true;
            }
            // Exact type match is required, so a subclass instance never equals a base instance.
            if (obj.GetType() != GetType())
            {
                return false;
            }
            return Equals((Location)obj);
        }

        public override int GetHashCode()
        {
            // A null name hashes to 0, which stays consistent with string.Equals treating two
            // nulls as equal.
            return Name == null ? 0 : Name.GetHashCode();
        }
    }
}
