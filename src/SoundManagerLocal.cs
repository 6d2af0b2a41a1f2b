/*
 * Config asset made from the LocalManagers asset menu and stored under Resources/LocalManagers,
 * holding the UI click sound clip.
 */
using UnityEngine;
using LorvaTor;
using Sirenix.OdinInspector;
using Sirenix.Utilities;

[CreateAssetMenu(menuName = "LocalManagers/SoundManagerLocal")]
[GlobalConfig("Resources/LocalManagers", UseAsset = true)]
[HideMonoScript]
[HideReferenceObjectPicker]
public class SoundManagerLocal : GlobalConfig<SoundManagerLocal>
{
   
    [Header("Clips")]
    [NotNull] public AudioClip UIClickSFX;
   
}
