/*
 * Singleton holding the global and local manager groups and a WWWHelper, with a MessageBox
 * shortcut through Global.Menu.
 */
namespace LorvaTor
{
    public class Managers : Singleton<Managers>
    {
        public ManagersGlobal Global;
        public ManagersLocal Local;
        public WWWHelper WWWHelper;
    
        public MessageBox MessageBox { get {return Global.Menu.MenuScreensRefs.MessageBox; }}
    }
}
