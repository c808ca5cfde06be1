/*
 * Marks a property or field as configuration data.
 */
namespace ParkingMania2.Economy
{
	using System;

	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
	public sealed class ConfigDataAttribute : Attribute
	{
	}
}
