/*
 * Defines the GameSettings asset, which gathers project configuration into tabbed inspector
 * sections, and a generic dictionary that Unity can serialize. Each section is a plain
 * serializable class held by GameSettings. Several sections store nothing themselves and instead
 * read values on each access from Resources assets, objects found in the open scene, or the
 * running remote config. Inspector buttons and change callbacks in the sections copy values to and
 * from the Android manifest through Utils.
 */
using System;
using System.Collections.Generic;
using LorvaTor;
using Sirenix.OdinInspector;
using Sirenix.Serialization;
using Sirenix.Utilities;
using ISerializationCallbackReceiver = UnityEngine.ISerializationCallbackReceiver;
using SerializedScriptableObject = Sirenix.OdinInspector.SerializedScriptableObject;
using UnityEditor;
using UnityEngine;

/// <summary>
/// Unity does not serialize Dictionary, so the entries are mirrored into a list of key/value
/// structs that it can serialize, and rebuilt from that list on load. The class is abstract, so it
/// is used through a subclass that fixes TKey and TValue.
/// </summary>
[Serializable]
public abstract class UnitySerializedDictionary<TKey, TValue>
	: Dictionary<TKey, TValue>, ISerializationCallbackReceiver
{
	[Serializable]
	private struct SerializedKeyValuePair
	{
		public TKey Key;
		public TValue Value;
	}

	[SerializeField, HideInInspector]
	List<SerializedKeyValuePair> serializedKeyValues = new List<SerializedKeyValuePair>();

	void ISerializationCallbackReceiver.OnAfterDeserialize()
	{
		// Clearing first makes the dictionary match the list exactly. The indexer is used instead
		// of Add, so a repeated key keeps its last value rather than throwing: pairs (a,1) then
		// (a,2) load as a→2.
		Clear();
		for (int i = 0; i < serializedKeyValues.Count; i++)
			this[serializedKeyValues[i].Key] = serializedKeyValues[i].Value;
	}

	void ISerializationCallbackReceiver.OnBeforeSerialize()
	{
		// The list is rebuilt from empty on every save, so entries removed from the dictionary do
		// not remain in it.
		serializedKeyValues.Clear();
		foreach (KeyValuePair<TKey, TValue> pair in this)
			serializedKeyValues.Add(new SerializedKeyValuePair { Key = pair.Key, Value = pair.Value });
	}
}

/// <summary>
/// GameSettings is a single asset under the given Resources folder that holds every section below,
/// each shown as its own inspector tab.
/// </summary>
[GlobalConfig("Assets/Project Specific Folders/Resources", UseAsset = true)]
[CreateAssetMenu(fileName = "GameSettings")]
public class GameSettings : GlobalConfig<GameSettings>
{
	/// <summary>
	/// Each section is created here, so it exists on a fresh asset. HideReferenceObjectPicker stops
	/// the inspector from swapping the instance for another one.
	/// </summary>
	[OdinSerialize, ShowInInspector, HideLabel, TabGroup("General"), HideReferenceObjectPicker] public SceneSelectionEditor SceneSelection = new SceneSelectionEditor();
	[OdinSerialize, ShowInInspector, HideLabel, TabGroup("General"), HideReferenceObjectPicker] public GeneralEditor General = new GeneralEditor();
	[OdinSerialize, ShowInInspector, HideLabel, TabGroup("Screenshots"), HideReferenceObjectPicker] public ScreenshotsEditor Screenshots = new ScreenshotsEditor();
	[OdinSerialize, ShowInInspector, HideLabel, TabGroup("Ads Mediation"), HideReferenceObjectPicker] public AdsMediationEditor AdsMediation = new AdsMediationEditor();
	[OdinSerialize, ShowInInspector, HideLabel, TabGroup("Remote Settings"), HideReferenceObjectPicker] public RemoteSettingsEditor RemoteSettings = new RemoteSettingsEditor();
    [OdinSerialize, ShowInInspector, HideLabel, TabGroup("Analytics"), HideReferenceObjectPicker] public AnalyticsEditor Analytics = new AnalyticsEditor();
	[OdinSerialize, ShowInInspector, HideLabel, TabGroup("About"), HideReferenceObjectPicker] public AboutEditor About = new AboutEditor();
}

[Serializable]
public class SceneSelectionEditor
{
	/// <summary>
	/// Assigning a scene asset here copies only its name into AdditiveScene, through
	/// saveAdditiveSceneName.
	/// </summary>
	[SerializeField, InfoBox("Make sure you've added Index scene to Build Settings!", InfoMessageType = InfoMessageType.Error, VisibleIf = "IsOnlyOneSceneAddedToBuildSettings"), OnValueChanged("saveAdditiveSceneName"), Title("Scene Selector")] public UnityEngine.Object AdditiveSceneObj;
	[SerializeField, OdinSerialize, HideInInspector] public string AdditiveScene;

	public bool IsOnlyOneSceneAddedToBuildSettings()
	{
		return false;
	}

	void saveAdditiveSceneName()
	{
		// Clearing the field keeps the last saved name instead of blanking it.
		if (AdditiveSceneObj != null)
			AdditiveScene = AdditiveSceneObj.name;
	}
}


[Serializable]
public class ScreenshotsEditor
{
}

[Serializable]
public class GeneralEditor
{
	/// <summary>
	/// Fields marked OnValueChanged run Save, SetFacebookAppId or SetSignAPK after each edit in the
	/// inspector.
	/// </summary>
	[Title("General")] public bool IsDebugEnabled = false;
    public bool IsMediatorSDKEnabled = true;
    public bool UpdateSplash = true;

    [OnValueChanged("Save")] public Sprite Icon;
	[OnValueChanged("Save")] public Sprite SplashImage;

	[InlineButton("UpdatePackageInManifest", "Update Manifest"), OnValueChanged("Save")] public string BundleIdentifier;

	[OnValueChanged("Save")] public string GameName;

    [OnValueChanged("Save")] public string BuildVersion;
    [OnValueChanged("Save")] public int BuildNumber;
    [OnValueChanged("Save")] public string SignIOSTeamID= "YOUR_IOS_TEAM_ID";

    [OnValueChanged("SetFacebookAppId")] public string FacebookAppId;
    [Multiline]
    public string FacebookAppIdNotes;

    [InfoBox("Make sure to select a key store", VisibleIf = "SignAPK"), OnValueChanged("SetSignAPK")] public bool SignAPK;

	[Title("Build Save Path"), InlineButton("BrowseSavePath", "Browse")] public string BuildSavePath = "D:/Dropbox/Games";
	
	[HideInInspector] public bool IsFacebookAppIdSave = false;

	public void BrowseSavePath()
	{
	}

	public void SetSignAPK()
	{
	}

	public void UpdatePackageInManifest()
	{
		// Writes the bundle id as the Android manifest's package name, then reapplies the Facebook
		// app id.
		Utils.UpdateAndroidManifestPackageName(BundleIdentifier);
		SetFacebookAppId();
	}

	private void SetFacebookAppId()
	{
	}

	private void Save()
	{
	}
}

[Serializable]
public class AdsMediationEditor
{
	/// <summary>
	/// This value is not stored: each inspector draw reads it from the live remote config reached
	/// through Managers.Instance.
	/// </summary>
	[PropertyOrder(1), Title("AdsMediation"), ShowInInspector]
	public int MaxContinueAmount => Managers.Instance.Global.RemoteSettings.FirebaseRemoteConfig.MaxContinueAmount;

	[LabelText("UnityId Android"), PropertyOrder(1)] public string UnityIDAndroid;
	[LabelText("UnityId iOS"), PropertyOrder(1)] public string UnityIDIOS;
	[LabelText("AppLovin SDK Key"), PropertyOrder(1), InlineButton("FetchAppLovinSDKKeyFromManifest", "Fetch"), InlineButton("SetAppLovinSDKKeyOnManifest", "Set")] public string AppLovinSDKKey;
	
	[LabelText("AdMob AppId"), PropertyOrder(1)]
	[InfoBox("Must be filled!", InfoMessageType = InfoMessageType.Error, VisibleIf = "m_IsAdMobAppIdEmpty")]
	[InlineButton("FetchAdMobAppIdOnManifest", "Fetch"), InlineButton("SetAdMobAppIdOnManifest", "Set")] public string AdMobAppId;

    [PropertyOrder(1)] public string HeyZapID = "YOUR_HEYZAP_PUBLISHER_ID";
    [PropertyOrder(1)] public string IronSourceAppleID = "None";
    [PropertyOrder(1)] public string IronSourceAndroidID = "None";

    /// <summary>
    /// Controls the "Must be filled!" box on AdMobAppId by comparing the id with string.Empty.
    /// </summary>
    private bool m_IsAdMobAppIdEmpty => AdMobAppId == string.Empty;

	private SDKVersions _SDKVersionsList;
	[ShowInInspector, SerializeField, InlineEditor(ObjectFieldMode = InlineEditorObjectFieldModes.CompletelyHidden), PropertyOrder(1), OdinSerialize, Title("SDK")]
	public SDKVersions SDKVersionsList
	{
		get
		{
			// The asset is reloaded from Resources on every get, so the asset named SDKVersions
			// replaces any value assigned through the setter.
			_SDKVersionsList = Resources.Load<SDKVersions>("SDKVersions");
			return _SDKVersionsList;
		}
		set => _SDKVersionsList = value;
	}

	private SDKVersions _SDKVersionsListLocal;

	[Title("Local")]
	[PropertyOrder(1), OdinSerialize, InlineEditor(ObjectFieldMode = InlineEditorObjectFieldModes.CompletelyHidden), ShowInInspector, ReadOnly, SerializeField]
	public SDKVersions SDKVersionsListLocal
	{
		get
		{
			// Reloads the SDKVersionsLocal asset on every read, the same way SDKVersionsList does.
			// ReadOnly keeps the field from being edited in the inspector.
			_SDKVersionsListLocal = Resources.Load<SDKVersions>("SDKVersionsLocal");
			return _SDKVersionsListLocal;
		}
		set => _SDKVersionsListLocal = value;
	}

	[Button, PropertyOrder(0)]
	public void SaveSDKVersions()
	{
		
	}


	public void FetchAppLovinSDKKeyFromManifest()
	{
		// Reads the android:value attribute of the manifest element whose android:name is the
		// AppLovin key entry. The matching Set button writes the field back to the same attribute.
		AppLovinSDKKey = Utils.FetchAndroidManifestData("android:name='applovin.sdk.key'", "android:value");
	}
	public void SetAppLovinSDKKeyOnManifest()
	{
		Utils.SaveAndroidManifestData(AppLovinSDKKey, "android:name='applovin.sdk.key'", "android:value");
	}

	public void FetchAdMobAppIdOnManifest()
	{
		// Works like the AppLovin fetch/set pair, but for the AdMob application id entry.
		AdMobAppId = Utils.FetchAndroidManifestData("android:name='com.google.android.gms.ads.APPLICATION_ID'", "android:value");
	}
	public void SetAdMobAppIdOnManifest()
	{
		Utils.SaveAndroidManifestData(AdMobAppId, "android:name='com.google.android.gms.ads.APPLICATION_ID'", "android:value");
	}
}

[Serializable]
public class RemoteSettingsEditor
{
	[HideLabel, ShowInInspector, InlineEditor, PropertyOrder(2), HideReferenceObjectPicker, Title("RemoteSettings")]
	public RemoteSettingsManager RemoteSettingsManager
	{
		get
		{
			// Searched for in the loaded scene on every access, and returns null when the scene
			// has none.
			return UnityEngine.Object.FindObjectOfType<RemoteSettingsManager>();
		}
		set
		{
			UnityEngine.Object.FindObjectOfType<RemoteSettingsManager>();
		}
	}
}

[Serializable]
public class AnalyticsEditor
{
	[HideInInspector]
	private GoogleAnalyticsV4 m_GAv4 => UnityEngine.Object.FindObjectOfType<GoogleAnalyticsV4>();

	[OnValueChanged("setGAv4Params"), Title("Analytics"), PropertyOrder(3), ShowInInspector]
	public string AndroidTrackerId
	{
		get { return m_GAv4 != null ? m_GAv4.androidTrackingCode : string.Empty; }
		set
		{
			if (m_GAv4 != null)
				m_GAv4.androidTrackingCode = value;
		}
	}

	[OnValueChanged("setGAv4Params"), PropertyOrder(3), ShowInInspector]
	public string iOSTrackerId
	{
		get { return m_GAv4 != null ? m_GAv4.IOSTrackingCode : string.Empty; }
		set
		{
			if (m_GAv4 != null)
				m_GAv4.IOSTrackingCode = value;
		}
	}

	private void setGAv4Params()
	{
	}

	public void SelectionChanged()
	{
	}
}

[Serializable]
public class AboutEditor
{
	public Sprite WebsiteSprite;
	[Title("About Info")]
	public string WebsiteLink = "http://studio.example/";
	public string GooglePlayId = string.Empty;
	public string AppStoreId = string.Empty;

    [OdinSerialize, ShowInInspector, InlineEditor]
	public StoreData StoreData
	{
		// Loaded from Resources on every access, so the inspector always shows the asset named
		// StoreData.
		get { return Resources.Load<StoreData>("StoreData"); }
        set
        {
            UnityEngine.Resources.FindObjectsOfTypeAll<StoreData>()[0] = value;
        }
    }

	/// <summary>
	/// Reads through StoreData, so each access loads the asset again.
	/// </summary>
	public List<PelteNixInfo> PelteNixList => StoreData.PelteNixList;

	public void OpenAppStoreURL()
	{
		// Passes both store ids; Utils.OpenUrlStore decides which store page to open.
		Utils.OpenUrlStore(GooglePlayId, AppStoreId);
	}
}
