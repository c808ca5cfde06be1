/*
 * A serializable record of a world object placed in the campaign: a resource path plus a position
 * and rotation angles. It builds a name from the last path segment and the truncated coordinates.
 * Two links are equal when their paths match and both their positions and their angles lie less
 * than one unit apart.
 */
using FullSerializer;
using ParkingMania2.Geometry.Primitives;
using UnityEngine;

namespace ParkingMania2.MissionLogic.Campaign
{
    [fsObject]
    public class CampaignWorldObjectLink
    {   
		public CampaignWorldObjectLink()
        {
        }

        public CampaignWorldObjectLink(string resourceLink, Vector3g position, Vector3g angles)
        {
            ResourceLink = resourceLink;
            Position = position;
            Angles = angles;
        }

        public string ResourceLink { get; set; }

        public Vector3g Position { get; set; }

        public Vector3g Angles { get; set; }

        public string GetName()
        {
			// Example: "props/cone" at (3.7, 0, -2.2) gives "cone_3_0_-2", because the int casts
			// truncate toward zero; a path with no slash is used whole.
			int r = ResourceLink.LastIndexOf('/');
			string prefix = r != -1 ? ResourceLink.Substring(r + 1) : ResourceLink;
			string prefixBack = $"{prefix}_{(int)Position.X}_{(int)Position.Y}_{(int)Position.Z}";

			return prefixBack;
        }

		protected bool Equals(CampaignWorldObjectLink other)
		{
			if (!string.Equals(ResourceLink, other.ResourceLink)) return false;
			// Positions 0.5 apart match, but positions exactly 1 apart do not, because the test is
			// >= 1.
			if (Vector3g.Distance(Position, other.Position) >= 1f) return false;
			if (Vector3g.Distance(Angles, other.Angles) >= 1f) return false;

			return true;
		}

		public override bool Equals(object obj)
		{
			if (ReferenceEquals(null, obj)) return false;
			if (ReferenceEquals(this, obj)) return true;
			if (obj.GetType() != GetType()) return false;
			return Equals((CampaignWorldObjectLink) obj);
		}

		public override int GetHashCode()
		{
			unchecked
			{
				// Position and Angles stay out: Equals accepts links up to 1 unit apart, which any
				// hash of the coordinates would tell apart.
				var hashCode = (ResourceLink == null ? 0 : ResourceLink.GetHashCode());

				return hashCode;
			}
		}
	}
}
