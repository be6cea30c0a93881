using System.Collections.Generic;
using Newtonsoft.Json;
using Plugin.Settings.Abstractions;
using Plugin.Settings;

namespace Organiser.Helpers {
  /// <summary>
  /// This is the Settings static class that can be used in your Core solution or in any
  /// of your client applications. All settings are laid out the same exact way with getters
  /// and setters. 
  /// </summary>
  public static class Settings {

    /// <summary>
    /// The store is looked up on every access, so each getter and setter uses the current platform
    /// store.
    /// </summary>
    private static ISettings AppSettings {
      get {
        return CrossSettings.Current;
      }
    }

    #region Setting Constants

    /// <summary>
    /// These keys are persisted on the device, so renaming one loses values already stored under
    /// the old key.
    /// </summary>
    private const string SettingsKey = "settings_key";
    private static readonly string SettingsDefault = string.Empty;

    private const string LoggedinUserIdKey = "loggedinuserid_key";
    private static readonly string LoggedinUserIdDefault = string.Empty;

    private const string LastLoginDateKey = "lastlogindate_key";
    private static readonly string LastLoginDateDefault = string.Empty;

    #endregion

    public static string GeneralSettings {
      get {
        return AppSettings.GetValueOrDefault(SettingsKey, SettingsDefault);
      }
      set {
        AppSettings.AddOrUpdateValue(SettingsKey, value);
      }
    }

    /// <summary>
    /// A key that was never set reads back as an empty string.
    /// </summary>
    public static string LoggedinUserId {
      get {
        return AppSettings.GetValueOrDefault(LoggedinUserIdKey, LoggedinUserIdDefault);
      }
      set {
        AppSettings.AddOrUpdateValue(LoggedinUserIdKey, value);
      }
    }

    /// <summary>
    /// Stored as plain text; callers own the date format and parsing.
    /// </summary>
    public static string LastLoginDate {
      get {
        return AppSettings.GetValueOrDefault(LastLoginDateKey, LastLoginDateDefault);
      }
      set {
        AppSettings.AddOrUpdateValue(LastLoginDateKey, value);
      }
    }
  }
}
