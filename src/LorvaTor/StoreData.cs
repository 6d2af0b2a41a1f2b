/*
 * A component holding a list of PelteNixInfo entries, shown as an inspector table.
 */
using Sirenix.OdinInspector;
using Sirenix.Serialization;
using System.Collections.Generic;

namespace LorvaTor
{
    public class StoreData : SerializedMonoBehaviour
    {
        [TableList]
        public List<PelteNixInfo> PelteNixList = new List<PelteNixInfo>();
    }
}
