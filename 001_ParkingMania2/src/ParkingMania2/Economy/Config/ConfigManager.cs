/*
 * Chooses which remote configuration link the game should download, and turns downloaded JSON into
 * a Config. Two JSON-file containers hold the last primary and regular configs, each built over a
 * resource container of the same name. GetConfigLink reads the primary config and picks a
 * configuration name with GetCurrentConfigName. It then resolves a link in order: first an entry
 * whose config_id equals this device's id, else an entry whose numeric id matches a value computed
 * from the device id, else the distribution default link.
 */
using System;
using System.Linq;
using ParkingMania2.Algorithms.Strings;
using ParkingMania2.Economy.Core.Containers;
using ParkingMania2.Economy.Persistance;
using ParkingMania2.Settings;
using UnityEngine;

namespace ParkingMania2.Economy.Config
{
	public class ConfigManager
	{
		private const string DefaultConfigName = "default";
		private const string DeviceIdHashCodeKey = "h";

		#region Containers

		public static ResourceDataContainer<Config> ConfigDefaultContainer =
			new ResourceDataContainer<Config>("config");

		public static ResourceDataContainer<Config> PrimaryDefaultConfigContainer =
			new ResourceDataContainer<Config>("primary_config");

		public static JsonFileDataContainer<Config> ConfigContainer
			= new JsonFileDataContainer<Config>("config", ConfigDefaultContainer);

		public static JsonFileDataContainer<Config> PrimaryConfigContainer
			= new JsonFileDataContainer<Config>("primary_config", PrimaryDefaultConfigContainer);

		#endregion

		#region Links

		public static string DEFAULT_PRIMARY_CONFIG_LINK
		{
			get { return ProjectSettings.Instance.DISTRIBUTION_PRIMARY_CONFIG_LINK; }
		}

		public static string DELTA_TRANSLATION_LINK
		{
			get { return ProjectSettings.Instance.DISTRIBUTION_DELTA_TRANSLATION_LINK; }
		}

		private static string DEFAULT_CONFIG_LINK
		{
			get { return ProjectSettings.Instance.DISTRIBUTION_CONFIG_LINK; }
		}
		/// <summary>
		/// Shared across calls: each GetConfigLink run adds the device hash constant to this same
		/// context before evaluating.
		/// </summary>
		private static readonly ParserContext _parserContext = new ParserContext();
		#endregion

		#region Methods

		/// <summary>
		/// Keeps the name of the config currently in use if the primary config lists it with the
		/// default-device id -1. Otherwise it falls back to "default" if that is listed, else
		/// returns null, which makes GetConfigLink use the distribution default.
		/// </summary>
		private static string GetCurrentConfigName(Config primaryConfig)
		{
			string configName = (ConfigHelper.LastSuccessConfig ?? ConfigContainer.GetData()).ConfigInfo.ConfigName;
			if (primaryConfig.configurations.Any(c => c.ConfigName.Equals(configName) && c.ConfigId == -1))
			{
				return configName;
			}
			if (primaryConfig.configurations.Any(c => c.ConfigName.Equals(DefaultConfigName) && c.ConfigId == -1))
			{
				return DefaultConfigName;
			}
			return null;
		}

		public static string GetConfigLink()
		{
			try
			{
				var primaryConfig = PrimaryConfigContainer.GetData();
				if (primaryConfig != null)
				{
					// Determine configuration name
					var configName = GetCurrentConfigName(primaryConfig);
					if (!string.IsNullOrEmpty(configName))
					{
						var deviceId = SystemInfo.deviceUniqueIdentifier;
						
						// Check if there is a config for the specific device
						if (primaryConfig.configurations.Any(c => c.ConfigName.Equals(configName,StringComparison.OrdinalIgnoreCase) &&
						                                          c.config_id.Equals(deviceId,StringComparison.OrdinalIgnoreCase)))
						{
							var configInfo =
								primaryConfig.configurations.First(
									c =>
										c.ConfigName.Equals(configName, StringComparison.OrdinalIgnoreCase) &&
										c.config_id.Equals(deviceId, StringComparison.OrdinalIgnoreCase));
							return configInfo.ConfigLink;
						}

						// Calculate config link
						var defaultDeviceConfigInfo =
							primaryConfig.configurations.First(
								c => c.ConfigName.Equals(configName, StringComparison.OrdinalIgnoreCase) && c.ConfigId == -1);
						var defaultDeviceConfidLink = defaultDeviceConfigInfo.ConfigLink;

						// Calculate config id
						// The engine runtime's string hash (h*31 + c over the chars): the same id gives the same h on
						// every start, where .NET's string.GetHashCode changes per process.
						var deviceIdHashCode = deviceId.Aggregate(0, (h, c) => h * 31 + c);
						_parserContext.AddConstant(DeviceIdHashCodeKey, deviceIdHashCode);
						var configId = (int) ExpressionParser.ParseArithmetic(defaultDeviceConfidLink, _parserContext).Evaluate();
						TorralioLogger.Log("My configId " + configId);
						
						if (primaryConfig.configurations.Any(
							c => c.ConfigName.Equals(configName, StringComparison.OrdinalIgnoreCase) && c.ConfigId.Equals(configId)))
						{
							return primaryConfig.configurations.First(
								c => c.ConfigName.Equals(configName, StringComparison.OrdinalIgnoreCase) && c.ConfigId.Equals(configId))
								.ConfigLink;
						}
					}
				}
			}
			catch {}
			// Reached when no entry matches or no name was found, and also when any step throws,
			// since the empty catch swallows every exception.
			return DEFAULT_CONFIG_LINK;
		}

		public static Config LoadConfigFromJson(string json)
		{
			Config config = null;
			JsonSerializer.TryDeserialize(json, ref config);
			// The load time is stamped in device local time.
			config.LoadingDate = DateTime.Now;
			return config;
		}

		#endregion
	}
}
