/*
 * A UNet NetworkBehaviour base class that runs Unity's serialization callbacks through Odin,
 * keeping Odin's data in a hidden serialized field that prefab serialization can reach through the
 * interface.
 */
using UnityEngine;
using Sirenix.OdinInspector;
using Sirenix.Serialization;
using Sirenix.Utilities;
using UnityEngine.SceneManagement;

namespace Sirenix.OdinInspector
{
	[ShowOdinSerializedPropertiesInInspector]
	public abstract class SerializedNetworkBehaviour : UnityEngine.Networking.NetworkBehaviour, UnityEngine.ISerializationCallbackReceiver, ISupportsPrefabSerialization
	{
		/// <summary>
		/// Unity serializes this field, and it carries the data Odin writes, so it must stay
		/// serialized.
		/// </summary>
		[UnityEngine.SerializeField, HideInInspector]
		private SerializationData serializationData;

		SerializationData ISupportsPrefabSerialization.SerializationData
		{
			get { return this.serializationData; }
			set { this.serializationData = value; }
		}

		void UnityEngine.ISerializationCallbackReceiver.OnAfterDeserialize()
		{
			// Odin restores the fields first, so an OnAfterDeserialize override sees the loaded
			// values.
			UnitySerializationUtility.DeserializeUnityObject(this, ref this.serializationData);
			this.OnAfterDeserialize();
		}

		void UnityEngine.ISerializationCallbackReceiver.OnBeforeSerialize()
		{
			// The hook runs first, so changes made in an OnBeforeSerialize override are written in
			// this pass.
			this.OnBeforeSerialize();
			UnitySerializationUtility.SerializeUnityObject(this, ref this.serializationData);
		}

		protected virtual void OnAfterDeserialize()
		{
		}

		protected virtual void OnBeforeSerialize()
		{
		}
	}
}
