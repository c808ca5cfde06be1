/*
 * Sets up AWS access for the game and keeps player saves in an S3 bucket, keyed by the social
 * platform's local user id. Init builds Cognito credentials, the mobile analytics manager and a
 * static S3 client, and every cloud call runs it first. AuthenticateAndLoad signs in the social
 * user and records the signed-in id and name in static fields. It then hands a ReactiveProperty to
 * LoadPlayer, which fills it asynchronously with the result that BuildResult classifies.
 * SavePlayer uploads only while CanSavePlayer holds. ApplySave replaces all local persisted data
 * with a loaded save and rebuilds the PlayerManager around the migrated player.
 */
using Amazon.Runtime;
using Amazon.S3;
using Amazon.S3.Model;

namespace ParkingMania2
{
	using System;
	using System.Collections.Generic;
	using System.IO;
	using System.Linq;
	using System.Text;
	using Amazon;
	using Amazon.CognitoIdentity;
	using Amazon.MobileAnalytics.MobileAnalyticsManager;
	using FullSerializer;
	using UnityEngine;
	using UnityEngine.SocialPlatforms;
	using UniRx;
	using ParkingMania2.Economy;
	using ParkingMania2.Economy.Core.Helpers;
	using ParkingMania2.Economy.Existing;
	using ParkingMania2.Economy.Items;
	using ParkingMania2.Economy.Persistance;
	using ParkingMania2.Economy.Persistance.Prefs;

	/// <summary>
	/// Holds the decoded save text together with the meta info that BuildResult parses from its
	/// "PlayerMetaInfo" entry.
	/// </summary>
	public class RemotePlayerSave
	{
		public string RawSaveData;
		public PlayerMetaInfo MetaInfo;
	}

	/// <summary>
	/// Result of a cloud load. Only BuildResult sets Headers and Data, so failure results built in
	/// LoadPlayer leave both null.
	/// </summary>
	public class QueryResult<T>
	{
		public CloudLoadResult LoadResult;
		public Dictionary<string, string> Headers;
		public T Data;

		/// <summary>
		/// True only for CloudLoadResult.Success. AnotherDevice and HigherSaveVersion results still
		/// carry Data but report false here.
		/// </summary>
		public bool Success
		{
			get { return LoadResult == CloudLoadResult.Success; }
		}
	}

	public class AmazonMobileAnalytics : MonoBehaviour
	{
		private CognitoAWSCredentials _credentials;
		/// <summary>
		/// Static, so it is shared with MigrationTest, which uses it directly. Init rebuilds
		/// everything when either this or _credentials is null.
		/// </summary>
		private static AmazonS3Client _client;

		public string IdentityPoolId = "YourIdentityPoolId";
		public string appId = "YourAppId";
		public string CognitoIdentityRegion = RegionEndpoint.USEast1.SystemName;
		public string AnalyticsRegion = RegionEndpoint.USEast1.SystemName;
		public const string BucketName = "pm3d";

		public QueryResult<RemotePlayerSave> CloudSave;

		/// <summary>
		/// Set by AuthenticateAndLoad from the outcome of authentication, and required by
		/// CanSavePlayer. NonSerialized keeps Unity from overwriting the true initial value.
		/// </summary>
		[NonSerialized]
		public bool SaveToCloud = true;

		/// <summary>
		/// BuildResult marks saves whose meta SaveVersion is above this value as HigherSaveVersion.
		/// A save at version 5 or lower passes this check.
		/// </summary>
		public static int CurrentSaveVersion
		{
			get
			{
				return 5;
			}
		}

		public static AmazonMobileAnalytics Instance { get; private set; }

		/// <summary>
		/// Both region properties are resolved from the string fields at each use, so values set in
		/// the inspector apply when Init runs.
		/// </summary>
		private RegionEndpoint _CognitoIdentityRegion
		{
			get { return RegionEndpoint.GetBySystemName(this.CognitoIdentityRegion); }
		}

		private RegionEndpoint _AnalyticsRegion
		{
			get { return RegionEndpoint.GetBySystemName(this.AnalyticsRegion); }
		}

		public string SocialLocalUserId
		{
			get
			{
				return Social.localUser.id;
			}
		}

		public string SocialLocalUserName
		{
			get
			{
				return Social.localUser.userName;
			}
		}

		private bool _hasInternetConnection;
		/// <summary>
		/// The id and name recorded at the last authentication. CanSavePlayer and
		/// AuthenticateAndLoad compare this id with the current social id, so switching user blocks
		/// saving until the new user authenticates.
		/// </summary>
		public static string AuthenticatedSocialLocalUserName = string.Empty;
		public static string AuthenticatedSocialLocalUserId = string.Empty;

		public MobileAnalyticsManager AnalyticsManager
		{
			get;
			private set;
		}

		public bool HasInternetConnection
		{
			// The setter logs only when the value actually changes. Nothing in this class sets it,
			// yet CanSavePlayer needs it to be true.
			get { return _hasInternetConnection; }
			set
			{
				if (_hasInternetConnection != value)
				{
					_hasInternetConnection = value;
					TorralioLogger.Log("Has internet connection changed to " + _hasInternetConnection);
				}
			}
		}

		private void Awake()
		{
			// The Unity initializer is attached to this object before Start or Init can construct
			// any AWS client. Instance is the component whose Awake ran last.
			Amazon.UnityInitializer.AttachToGameObject(this.gameObject);
			Instance = this;
		}

		// Use this for initialization
		private void Start()
		{
			// In debug mode Start skips Init, but LoadPlayer, SavePlayer and RunMigrationTest
			// still call it themselves.
			if (HelperFunctions.IsDebugMode)
			{
				return;
			}

			Init();
		}

		public void Init()
		{
			// This guard makes repeated Init calls cheap, because the credentials, analytics
			// manager and S3 client are built once.
			if (_credentials == null || _client == null)
			{
				_credentials = new CognitoAWSCredentials(this.IdentityPoolId, this._CognitoIdentityRegion);

				AnalyticsManager = MobileAnalyticsManager.GetOrCreateInstance(
					appId: this.appId,
					credentials: this._credentials,
					region: this._AnalyticsRegion);

				_client = new AmazonS3Client(new BasicAWSCredentials("YOUR_AWS_ACCESS_KEY_ID", "YOUR_AWS_SECRET_ACCESS_KEY"),
						this._AnalyticsRegion);
			}
		}

		private void OnApplicationFocus(bool focus)
		{
			if (HelperFunctions.IsDebugMode)
			{
				return;
			}

			// Focus gain resumes the analytics session and focus loss pauses it. Nothing happens
			// before Init has created the manager.
			if (this.AnalyticsManager != null)
			{
				if (focus)
				{
					this.AnalyticsManager.ResumeSession();
				}
				else
				{
					this.AnalyticsManager.PauseSession();
				}
			}
		}

		public IObservable<QueryResult<RemotePlayerSave>> AuthenticateAndLoad()
		{
			// Fast path: the same user is already authenticated, so the stored name is refreshed
			// and the save is loaded without authenticating again.
			if (Social.localUser.authenticated && string.Equals(AuthenticatedSocialLocalUserId, SocialLocalUserId))
			{
				TorralioLogger.LogFormat("{0} already authenticated to GameCenter", AuthenticatedSocialLocalUserName);
				AuthenticatedSocialLocalUserName = this.SocialLocalUserName;
				PlayerPrefs.SetString("SavePlayer", AuthenticatedSocialLocalUserId);
				SaveToCloud = true;
				return LoadPlayer();
			}

			// A new ReactiveProperty starts at null, so subscribers see null before the real
			// result. MigrationTest filters with Where(r => r != null) for this reason.
			var result = new ReactiveProperty<QueryResult<RemotePlayerSave>>();
			Social.localUser.Authenticate(success =>
			{
				// The attempt also counts as a success if the local user ends up authenticated
				// even though the callback reported false.
				success |= Social.localUser.authenticated;
				AuthenticatedSocialLocalUserId = SocialLocalUserId;
				AuthenticatedSocialLocalUserName = SocialLocalUserName;
				TorralioLogger.LogFormat("{1} authenticate to GameCenter {0}successfully", success ? string.Empty : "not ", AuthenticatedSocialLocalUserName);
				// The "SavePlayer" pref holds the authenticated id, or an empty string when
				// authentication fails.
				PlayerPrefs.SetString("SavePlayer", success ? AuthenticatedSocialLocalUserId : string.Empty);
				SaveToCloud = success;
				if (success)
				{
					LoadPlayer(result);
				}
				else
				{
					result.Value = new QueryResult<RemotePlayerSave>()
					{
						LoadResult = CloudLoadResult.NotAuthenticated,
					};
				}
			});

			return result;
		}

		#region Cloud save

		/// <summary>
		/// When AuthenticateAndLoad passes its own property in, the observable it already returned
		/// receives the result. savePath falls back to SavePath, and MigrationTest overrides it
		/// with listed keys. The value arrives later, from the S3 callback.
		/// </summary>
		public IObservable<QueryResult<RemotePlayerSave>> LoadPlayer(ReactiveProperty<QueryResult<RemotePlayerSave>> result = null, string savePath = null)
		{
			Init();

			if (result == null)
			{
				result = new ReactiveProperty<QueryResult<RemotePlayerSave>>();
			}

			if (string.IsNullOrEmpty(savePath))
			{
				savePath = SavePath;
			}

			TorralioLogger.Log("Getting player from : " + savePath);

			if (_client != null)
			{
				_client.GetObjectAsync(BucketName, savePath, new AmazonServiceCallback<GetObjectRequest, GetObjectResponse>((response) =>
				{
					if (response.Exception == null)
					{
						try
						{
							string rawSave;
							// The object body is read as Base64 text, decoded to bytes and then
							// read as UTF-8. Invalid Base64 throws FormatException, which the
							// catch below reports as DataCorrupted.
							using (var streamReader = new StreamReader(response.Response.ResponseStream))
							{
								var saveBytesBase64 = streamReader.ReadToEnd();
								rawSave = Encoding.UTF8.GetString(System.Convert.FromBase64String(saveBytesBase64));
								TorralioLogger.Log("RawSave = " + rawSave);
							}

							// S3 headers are flattened to their first value per key, or an empty
							// string when a key has no values.
							result.Value = BuildResult(rawSave, response.Response.Headers.ToDictionary(k => k.Key, v => v.Value.Count > 0 ? v.Value[0] : string.Empty));
						}
						catch (Exception e)
						{
							TorralioLogger.Exception("RawSave exception", e);
							result.Value = new QueryResult<RemotePlayerSave>()
							{
								LoadResult = CloudLoadResult.DataCorrupted,
							};
						}
					}
					else if (response.Exception is AmazonS3Exception)
					{
						TorralioLogger.Exception("Cannot get save data from S3", response.Exception);
						var amazonS3Exception = (AmazonS3Exception) response.Exception;
						// A missing key becomes SaveNotFound, so callers can tell a user with no
						// save from a failed request.
						if (amazonS3Exception.ErrorCode == "NoSuchKey")
						{
							result.Value = new QueryResult<RemotePlayerSave>()
							{
								LoadResult = CloudLoadResult.SaveNotFound,
							};
						}
						else
						{
							result.Value = new QueryResult<RemotePlayerSave>()
							{
								LoadResult = CloudLoadResult.DataNotLoaded,
							};
						}
					}
					else
					{
						TorralioLogger.Exception("Exception while getting the result object", response.Exception);
						result.Value = new QueryResult<RemotePlayerSave>()
						{
							LoadResult = CloudLoadResult.DataNotLoaded,
						};
					}
				}));
			}
			else
			{
				// This path sets the value synchronously, so it is already present when the method
				// returns.
				result.Value = new QueryResult<RemotePlayerSave>()
				{
					LoadResult = CloudLoadResult.DataNotLoaded,
				};
			}

			return result;
		}

		public string SavePath
		{
			// Colons in the id become dashes. For example, the id "G:123" gives
			// "saves/G-123.save", which is the prefix MigrationTest lists.
			get { return "saves/" + SocialLocalUserId.Replace(":", "-") + ".save"; }
		}

		/// <summary>
		/// These entries become S3 object metadata on upload. PlayerManager.Instance.Player must
		/// already exist.
		/// </summary>
		public Dictionary<string, string> GetSavePostHeaders()
		{
			var headers = new Dictionary<string, string>();
			headers.Add("device-id", PlayerMetaInfo.DeviceIdCached);
			headers.Add("save-version", PlayerManager.Instance.Player.SaveVersion.ToString());
			headers.Add("player-id", PlayerManager.Instance.Player.UserId);
			return headers;
		}

		public bool CanSavePlayer
		{
			get
			{
				return HasInternetConnection && SaveToCloud && Social.localUser.authenticated && string.Equals(SocialLocalUserId, AuthenticatedSocialLocalUserId);
			}
		}

		/// <summary>
		/// source must be Base64. The uploaded body is the bytes it decodes to, and invalid Base64
		/// throws FormatException out of this method. LoadPlayer reads the body back as Base64
		/// text, so for a round trip the decoded bytes must themselves be Base64 of the UTF-8 save.
		/// </summary>
		public void SavePlayer(string source)
		{
			Init();

			if (!CanSavePlayer)
			{
				TorralioLogger.LogFormat(
					"Ignore attempt to save player to {0}, HasInternetConnection {1}, SaveToCloud {2}, Social.localUser.authenticated {3}, SocialLocalUserId {4}, AuthenticatedSocialLocalUserId {5}",
					SavePath, HasInternetConnection, SaveToCloud, Social.localUser.authenticated, SocialLocalUserId, AuthenticatedSocialLocalUserId);
				return;
			}

			TorralioLogger.Log("Attempt to save player to " + SavePath);

			string savePath = SavePath;
			PostObjectRequest request = new PostObjectRequest()
			{
				Bucket = BucketName,
				Key = savePath,
				InputStream = new MemoryStream(System.Convert.FromBase64String(source)),
				CannedACL = S3CannedACL.AuthenticatedRead,
				Metadata = GetSavePostHeaders()
			};
			// The callback only logs the outcome. The caller gets no result and nothing retries.
			_client.PostObjectAsync(request, new AmazonServiceCallback<PostObjectRequest, PostObjectResponse>((response) =>
			{
				if (response.Exception == null)
				{
					TorralioLogger.LogFormat("Saving: object {0} posted to bucket {1}, {2}",
						response.Request.Key, response.Request.Bucket, response.Request.SuccessActionStatus);
				}
				else if (response.Exception is System.Net.WebException)
				{
					TorralioLogger.Exception("Saving: Exception while posting the result object\nreceieved error " +
						((System.Net.WebException)response.Exception).Status, response.Exception);
				}
				else
				{
					TorralioLogger.Exception("Saving: Exception while posting the result object", response.Exception);
				}
			}));
		}

		/// <summary>
		/// The result starts as Success. A payload that is not a dictionary becomes SaveCorrupted.
		/// If the "PlayerMetaInfo" key is missing, the result stays Success with default cloud meta
		/// info. The version check runs before the device check, so a version 6 save from another
		/// device reports HigherSaveVersion, not AnotherDevice.
		/// </summary>
		public QueryResult<RemotePlayerSave> BuildResult(string rawSave, Dictionary<string, string> headers)
		{
			fsData data = fsData.Null;
			PrefsPersistanceStorage.TryGetRawSavedFsData(rawSave, "cloud save", ref data);

			CloudLoadResult loadResult = CloudLoadResult.Success;
			var metaInfo = new PlayerMetaInfo() {MetaInfoType = PlayerMetaInfoType.Cloud};
			if (!data.IsDictionary)
			{
				loadResult = CloudLoadResult.SaveCorrupted;
			}
			else if (data.AsDictionary.ContainsKey("PlayerMetaInfo"))
			{
				if (JsonSerializer.TryDeserialize(data.AsDictionary["PlayerMetaInfo"], ref metaInfo))
				{
					if (metaInfo.SaveVersion > AmazonMobileAnalytics.CurrentSaveVersion)
					{
						loadResult = CloudLoadResult.HigherSaveVersion;
					}
					else if (!PlayerMetaInfo.DeviceIdCached.Equals(metaInfo.DeviceId))
					{
						loadResult = CloudLoadResult.AnotherDevice;
					}
				}
				else
				{
					loadResult = CloudLoadResult.SaveCorrupted;
				}
			}

			return new QueryResult<RemotePlayerSave>()
			{
				LoadResult = loadResult,
				Headers = headers,
				Data = new RemotePlayerSave()
				{
					MetaInfo = metaInfo,
					RawSaveData = rawSave
				}
			};
		}

		/// <summary>
		/// The result stays SaveCorrupted unless the player both deserializes and migrates to a
		/// non-null player. On any failure the local data is left untouched.
		/// </summary>
		public CloudLoadResult ApplySave(string save)
		{
			fsData data = fsData.Null;
			PrefsPersistanceStorage.TryGetRawSavedFsData(save, "cloud save", ref data);

			CloudLoadResult loadResult = CloudLoadResult.SaveCorrupted;
			// The player entry's key is "Player" followed by the persistence service's JsonKey.
			var playerKey = "Player" + EntityContainer.Instance.PersistanceService.JsonKey;
			Player player = null;
			if (data.IsDictionary && data.AsDictionary.ContainsKey(playerKey) &&
			    JsonSerializer.TryDeserialize(data.AsDictionary[playerKey], ref player))
			{
				try
				{
					player = MigrationManager.MigratePlayer(player, data.AsDictionary[playerKey]);
					if (player != null)
					{
						loadResult = CloudLoadResult.Success;
					}
				}
				catch (Exception e)
				{
					TorralioLogger.Exception("cloud save migrate player exception", e);
				}
			}

			if (loadResult == CloudLoadResult.Success)
			{
				// DeleteAll runs before SaveRawFsData, so no stale local keys survive next to the
				// cloud data. The PlayerManager is then destroyed and recreated around the
				// migrated player.
				EntityContainer.Instance.PersistanceService.DeleteAll();
				EntityContainer.Instance.PersistanceService.SaveRawFsData(data);
				PlayerManager.LoadSettings();
				PlayerManager.Destroy();
				PlayerManager.CreateInstance(player);
			}

			return loadResult;
		}
			
		#endregion
		
		/// <summary>
		/// Walks every object listed under "saves/G-", loading and applying each one in turn, 3
		/// seconds apart. Each ApplySave replaces the local player, so the last successfully
		/// applied save remains.
		/// </summary>
		private class MigrationTest
		{
			private List<S3Object> _objects;
			private int _currentPosition;

			public void Start()
			{
				// Only the objects returned by this single list call are processed. A listing
				// error ends the run at once.
				AmazonMobileAnalytics._client.ListObjectsAsync(AmazonMobileAnalytics.BucketName, "saves/G-", response =>
				{
					if (response.Exception != null)
					{
						Done();
					}
					else
					{
						_objects = response.Response.S3Objects;
						Next();
					}
				});
			}

			private void Next()
			{
				// _currentPosition has already advanced past the item being loaded, which is why
				// the logs read _currentPosition - 1.
				if (_currentPosition >= _objects.Count)
				{
					Done();
					return;
				}

				IDisposable disposable = null;
				// Subscribe returns before the main-thread callbacks run, so disposable is
				// assigned by the time they dispose it. A load with no result within 20 seconds
				// goes to the error handler.
				disposable =
					AmazonMobileAnalytics.Instance.LoadPlayer(savePath: _objects[_currentPosition++].Key)
						.Where(r => r != null)
						.Timeout(TimeSpan.FromSeconds(20), Scheduler.MainThreadDateTimeUtc)
						.ObserveOnMainThread()
						.Subscribe(result =>
						{
							// Only Success and AnotherDevice results are applied. Every other
							// outcome is skipped, but the walk still moves on.
							if (result.LoadResult == CloudLoadResult.Success || result.LoadResult == CloudLoadResult.AnotherDevice)
							{
								var loadResult = AmazonMobileAnalytics.Instance.ApplySave(result.Data.RawSaveData);
								if (loadResult == CloudLoadResult.Success)
								{
									TorralioLogger.LogFormat("Save {0}/{1} {2} applied successfully", _currentPosition, _objects.Count,
										_objects[_currentPosition - 1].Key);
								}
								else
								{
									TorralioLogger.ErrorFormat("Save {0}/{1} {2} applied with errors {3}", _currentPosition, _objects.Count,
										_objects[_currentPosition - 1].Key, loadResult.ToString());
								}
							}
							disposable.Dispose();
							// The next item is scheduled 3 seconds later on the main-thread
							// scheduler rather than called directly.
							Scheduler.MainThreadDateTimeUtc.Schedule(TimeSpan.FromSeconds(3), Next);
						}, ex =>
						{
							disposable.Dispose();
							TorralioLogger.ErrorFormat("Save {0}/{1} {2} applied with errors {3}", _currentPosition, _objects.Count,
								_objects[_currentPosition - 1].Key, ex);
							Scheduler.MainThreadDateTimeUtc.Schedule(TimeSpan.FromSeconds(3), Next);
						});
			}

			private void Done()
			{
				TorralioLogger.Log("Migration test completed!");
			}
		}

		/// <summary>
		/// Init runs first because MigrationTest uses the static _client directly.
		/// </summary>
		public void RunMigrationTest()
		{
			Init();
			new MigrationTest().Start();
		}

		/// <summary>
		/// Every path ends at the throw below, so the method never returns normally. Its body does
		/// contain the generic Get&lt;int&gt; and Get&lt;string&gt; calls on AndroidJavaObject.
		/// </summary>
		public void UsedOnlyForAOTCodeGeneration()
		{
			AndroidJavaObject jo = new AndroidJavaObject("");
			int i1 = jo.Get<int>("");
			string s = jo.Get<string>("");
			throw new InvalidOperationException("This method is used for AOT code generation only. Do not call it at runtime.");
		}
	}
}
