/*
 * Stores card generation factors as raw JSON strings and converts each to a float on every
 * property read, so nothing is cached and a changed field takes effect at once.
 */
using FullSerializer;

namespace ParkingMania2.Economy.Config
{
	[fsObject]
	public struct CardGeneratorInfo
	{
		public string vehicle_probability_factor;
		public string vehicle_probability_random_factor;
		public string visual_card_count_factor;
		public string vehicle_count_factor;
		public string vehicle_card_count_factor;
		public string vehicle_zero_card_count_factor;
		
		/// <summary>
		/// Parsing uses the invariant culture, so "0.5" reads as 0.5 on any device locale; missing
		/// or unparsable text gives 0.
		/// </summary>
		public float VehicleProbabilityFactor { get { return ParseHelper.ParseFloat(vehicle_probability_factor); } }
		public float VehicleProbabilityRandomFactor { get { return ParseHelper.ParseFloat(vehicle_probability_random_factor); } }
		public float VisualCardCountFactor { get { return ParseHelper.ParseFloat(visual_card_count_factor); } }
		public float VehicleCountFactor { get { return ParseHelper.ParseFloat(vehicle_count_factor); } }
		public float VehicleCardCountFactor { get { return ParseHelper.ParseFloat(vehicle_card_count_factor); } }
		public float VehicleZeroCardCountFactor { get { return ParseHelper.ParseFloat(vehicle_zero_card_count_factor); } }
	}
}
