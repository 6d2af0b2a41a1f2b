/*
 * Holds two inspector-editable values as an Odin global config asset stored under
 * Resources/LocalManagers, created from the LocalManagers asset menu.
 */
using Sirenix.OdinInspector;
using Sirenix.Utilities;
using UnityEngine;

[HideMonoScript]
[HideReferenceObjectPicker]
[CreateAssetMenu(menuName = "LocalManagers/GameManagerLocal")]
[GlobalConfig("Resources/LocalManagers", UseAsset = true)]
public class GameManagerLocal : GlobalConfig<GameManagerLocal>
{
    public int Test1 = 3;
    public bool Test2 = true;
}
