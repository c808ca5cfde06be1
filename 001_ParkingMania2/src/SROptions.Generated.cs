/*
 * Adds debug-menu members to SROptions. Nested attributes attach value range, step, sort order and
 * display name metadata to properties or methods. Utilities actions clear downloaded language and
 * config data, unload assets and collect garbage, step the UI language, and probe the primary
 * config link with an HTTP HEAD request. The file also holds a save path and a config-loading
 * routine that call the static managers directly.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using ParkingMania2;
using ParkingMania2.Economy;
using ParkingMania2.Economy.Config;
using ParkingMania2.Economy.Core.Containers;
using ParkingMania2.LocalizationSystem;
using ParkingMania2.Settings;
using UniRx;
using UnityEngine;

public partial class SROptions {
    [AttributeUsage (AttributeTargets.Property)]
    public sealed class NumberRangeAttribute: Attribute {
        public readonly double Max;
        public readonly double Min;

        public NumberRangeAttribute (double min, double max) {
            this.Min = min;
            this.Max = max;
        }
    }

    [AttributeUsage (AttributeTargets.Property)]
    public sealed class IncrementAttribute: Attribute {
        public readonly double Increment;

        public IncrementAttribute (double increment) {
            Increment = increment;
        }
    }

    [AttributeUsage (AttributeTargets.Property | AttributeTargets.Method)]
    public sealed class SortAttribute: Attribute {
        public readonly int SortPriority;

        public SortAttribute (int priority) {
            SortPriority = priority;
        }
    }

    [AttributeUsage (AttributeTargets.Property | AttributeTargets.Method)]
    public sealed class DisplayNameAttribute: Attribute {
        public readonly string Name;

        public DisplayNameAttribute (string name) {
            Name = name;
        }
    }

    /// <summary>
    /// Inside SROptions, [DisplayName] binds to the nested DisplayNameAttribute, because nested
    /// types are found before the System.ComponentModel import. Category comes from
    /// System.ComponentModel.
    /// </summary>
    [DisplayName ("Clear all update files")]
    [Category ("Utilities")]
    public void ClearAllUpdateFiles () {
        Localization.DeltaLanguagesContainer.Clear ();
        ConfigManager.ConfigContainer.Clear ();
        ConfigManager.PrimaryConfigContainer.Clear ();
    }

    [DisplayName ("Collect And UnloadUnusedAssets")]
    [Category ("Utilities")]
    public void CollectAndUnloadUnusedAssets () {
        // UnloadUnusedAssets returns an asynchronous operation that is not waited on, so
        // GC.Collect runs straight after it starts.
        Resources.UnloadUnusedAssets ();
        GC.Collect ();
    }

    [DisplayName ("Switch language")]
    [Category ("Utilities")]
    public void SwitchLanguage () {
        var index = (int) Localization.Instance.Language.Code;
        // Steps to the next enum value and wraps. With three codes, 2 goes to (2 + 1) % 3 = 0. The
        // result is written to player settings, not to Localization.
        var languageCode = (LanguageCode) ((index + 1) % Enum.GetValues (typeof (LanguageCode)).Length);
        PlayerManager.Settings.Locale = languageCode;
    }

    [DisplayName ("Test http HEAD responce")]
    [Category ("Utilities")]
    public void TestHttpResponce() {
        Action<Dictionary<string, string>> onHeaders = (Dictionary<string, string> headers) =>
        {
            // Each header becomes one key-tab-value line, and all lines go out as a single log
            // entry.
            TorralioLogger.Log(string.Join("\n", headers.Select(h => string.Format("{0}\t{1}", h.Key, h.Value)).ToArray()));
        };
        Action<Exception> onError = (Exception e) =>
        {
            TorralioLogger.Exception(e);
        };
        Action onCompleted = () =>
        {
            TorralioLogger.Log("TestHttpResponce completed");
        };
        // ObserveOnMainThread delivers all three callbacks on Unity's main thread.
        ObservableWWWHead.Head(ProjectSettings.Instance.DISTRIBUTION_PRIMARY_CONFIG_LINK).ObserveOnMainThread().Subscribe(onHeaders, onError, onCompleted);
    }
    public string SavePath {
        // One save file per local social user id.
        get { return "saves/" + Social.localUser.id + ".save"; }
    }
    private void LoadConfig(string link) {
        var remoteJsonDataContainer = new RemoteJsonDataContainer<Config>(link);
        // Returns true only when the downloaded data is non-null and ConfigHelper.Apply succeeds.
        // An Apply exception clears the last good config, destroys the PlayerManager and is
        // logged, not rethrown.
        Func<DataDownloader<Config>, bool> onSuccess = (downloader) => {
            var newJConfig = downloader.RemoteContainer.Data;
            if (newJConfig != null) {
                try {
                    ConfigHelper.Apply(newJConfig);
                    TorralioLogger.Log("New config applied");
                    return true;
                } catch (Exception ex) {
                    ConfigHelper.LastSuccessConfig = null;
                    PlayerManager.Destroy();
                    TorralioLogger.Exception(ex);
                }
            }
            return false;
        };
        var configDownloader = new DataDownloader<Config>(ConfigManager.ConfigContainer, remoteJsonDataContainer, onSuccess);
        configDownloader.Update(null);
    }
}
