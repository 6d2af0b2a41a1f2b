/*
 * Distinguishes a server update from a timeout when remote settings are reported.
 */
namespace LorvaTor
{
    public enum RemoteSettingsUpdateState
    {
        ServerUpdate,
        Timeout
    }
}
