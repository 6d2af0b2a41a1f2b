/*
 * Serializable records for inspector tables: PelteNixInfo pairs a name and sprite with
 * per-platform store ids, and SDKVersions lists SDK names, versions and URLs.
 */
using Sirenix.OdinInspector;
using Sirenix.Serialization;
using System.Collections.Generic;
using UnityEngine;

namespace LorvaTor
{
    [System.Serializable]
    public class PelteNixInfo
    {
        public string Name;
        public Sprite Sprite;
        
        public string AndroidStoreId;
        public string iOSStoreId;
    }

    [System.Serializable]
    public class SDKVersionInfo
    {
        public string Name;
        public string Version;

        /// <summary>
        /// Adds an inline inspector button beside the URL that calls Open.
        /// </summary>
        [InlineButton(nameof(Open))]
        public string URL;

        public void Open()
        {
            // Opens whatever URL string is stored, as given.
            Application.OpenURL(URL);
        }
    }

    public class SDKVersions : SerializedMonoBehaviour
    {
        [TableList]
        public List<SDKVersionInfo> SDKVersionsInfo = new List<SDKVersionInfo>();
    }
}
