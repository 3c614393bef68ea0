/*
 * Lazily provides one shared Android settings object, loaded on first access from the Resources
 * asset named BecomeAOSSettings.
 */
using UnityEngine;

public class BecomeAOSSettings : BecomeDataSettings
{
    public const string SettingsAssetName = "BecomeAOSSettings";
    public const string SettingsAssetExtension = ".asset";

    private static BecomeAOSSettings instance;

    public static BecomeAOSSettings Instance
    {
        get
        {
            if (instance == null)
            {
                instance = Resources.Load(SettingsAssetName) as BecomeAOSSettings;

                if (instance != null)
                {
                    Debug.Log("BecomeAOSSettings Resources Loaded!!");
                }

                // Falls back to an in-memory instance with default field values when no asset
                // loaded, so Instance never returns null.
                if (instance == null)
                {
                    instance = CreateInstance<BecomeAOSSettings>();
                }
            }

            return instance;
        }
    }
}
