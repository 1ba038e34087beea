// Stand-in for Forge networking: multiplayer is hidden in this menu and nothing connects, so there is nothing to close.
namespace BeardedManStudios.Network;

public static class Networking
{
    public static void Disconnect()
    {
    }
}
