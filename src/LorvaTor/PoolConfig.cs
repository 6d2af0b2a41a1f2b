/*
 * Inspector-editable entry holding a prefab and an initial quantity.
 */
using System;
using UnityEngine;

namespace LorvaTor
{
    [Serializable]
    public class PoolConfig
    {
         [NotNull] public GameObject Prefab;

         public int InitialQuantity;
    }
}
