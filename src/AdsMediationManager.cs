/*
 * Adds nothing of its own; all behaviour comes from AdsMediationManagerBase.
 */
using LorvaTor;

public class AdsMediationManager : AdsMediationManagerBase
{
    
}
