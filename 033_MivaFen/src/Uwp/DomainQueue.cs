/*
 * Reads a ushort count and then that many DeploymentResolver records, parsed back to back by
 * DeploymentResolver.OrderDirectory with its length check turned off. A count of 0 yields an empty
 * array. As in the other parsers, a positive lastData makes IsValid record whether the declared
 * length fits in the stream.
 */
namespace MivaFen.Uwp
{
    using MivaFen.Graphics.Fonts.Otf;
    using System.IO;

    internal class DomainQueue : OtfTable
    {
        private ushort pathInstance;
        private DeploymentResolver[] firstOptions;

        internal DomainQueue()
        {
        }

        internal ushort ChangeWindow { get => this.pathInstance; set => this.pathInstance = value; }

        internal DeploymentResolver[] SearchRegistry { get => this.firstOptions; set => this.firstOptions = value; }

        internal static DomainQueue OrderDirectory(Stream versionID, int lastData)
        {
            var v = new DomainQueue();
            if (lastData > 0)
            {
                v.IsValid = versionID.Position + lastData <= versionID.Length;
            }

            v.pathInstance = QuoteFile(versionID, ref v.isValid);
            v.firstOptions = new DeploymentResolver[v.pathInstance];
            for (int i = 0; i < v.pathInstance; i++)
            {
                v.firstOptions[i] = DeploymentResolver.OrderDirectory(versionID, 0);
            }

            return v;
        }
    }
}
