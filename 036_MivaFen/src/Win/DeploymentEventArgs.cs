/*
 * Carries one 512-byte buffer, zero-filled when each instance is created.
 */
namespace MivaFen.Win
{
    internal class DeploymentEventArgs
    {
        internal byte[] nodeDisposed = new byte[512];
    }
}
