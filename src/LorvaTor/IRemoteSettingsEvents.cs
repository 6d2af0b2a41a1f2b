/*
 * Callbacks delivering remote configuration: game settings with their update state, and Firebase
 * config with a boolean result.
 */
namespace LorvaTor
{
    public interface IRemoteSettingsEvents
    {
        void OnRemote_SettingsUpdate(GameRemoteSettings i_GameRemoteSettings, RemoteSettingsUpdateState i_UpdateState);

        void OnRemote_FirebaseUpdate(FirebaseRemoteConfig i_FirebaseRemoteSettings, bool i_UpdateResult);
    }
}
