/*
 * Declares two concrete serializable dictionary types keyed by ePoolType: one maps to GameObject
 * lists, the other to a Transform.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Serializable dictionary.
/// </summary>
[Serializable]
public class DictionaryPoolTypeListGameObject : UnitySerializedDictionary<ePoolType, List<GameObject>>
{

}

[Serializable]
public class DictionaryPoolTypeListTransform : UnitySerializedDictionary<ePoolType, Transform>
{

}
