/*
 * Uses the same lazy load-or-create singleton as the Android settings, for the iOS asset named
 * BecomeIOSSettings, and adds a URLSchemes string.
 */
using UnityEngine;

public class BecomeIOSSettings : BecomeDataSettings
{	
	public const string SettingsAssetName = "BecomeIOSSettings";
    public const string SettingsAssetExtension = ".asset";
	
	private static BecomeIOSSettings instance;

    public static BecomeIOSSettings Instance
    {
        get
        {
            if (instance == null)
            {
				instance = Resources.Load(SettingsAssetName) as BecomeIOSSettings;
				
				// Never leaves instance null, so callers need no null check.
				if (instance == null)
                {
                    instance = CreateInstance<BecomeIOSSettings>();
                }
            }
            return instance;
        }
    }	
	public string URLSchemes;
}
