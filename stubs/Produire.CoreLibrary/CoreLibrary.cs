// Stand-in for the script runtime's core library Produire.CoreLibrary, a host program that no
// registry serves: only the notifier that the launchers hand to the engine.
namespace Produire.CoreLibrary
{
    /// <summary>
    /// Shows the engine's messages in windows; the stand-in engine shows none.
    /// </summary>
    public class WinFormMessageNotifier : IMessageNotifier
    {
    }
}
