/*
 * Reads a count followed by that many ushorts into a settable array.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Mono
{
	internal class ServerContext : OtfTable
	{
		private ushort[] messageID;

		internal ServerContext()
		{ }

		internal ushort[] DisconnectAspect
		{
			get
			{
				return this.messageID;
			}
			set
			{
				this.messageID = value;
			}
		}

		internal static ServerContext RegisterStore(Stream rootPath)
		{
			ServerContext rootLogLast = new ServerContext();

			ushort establishReconnect = ExtractProcess(rootPath, ref rootLogLast.isValid);

			// A zero count leaves the array null rather than empty, so readers of DisconnectAspect
			// need to allow for null.
			if (establishReconnect > 0)
			{
				rootLogLast.messageID = new ushort[establishReconnect];

				EnableForm(rootPath, rootLogLast.messageID, ref rootLogLast.isValid);
			}

			return rootLogLast;
		}
	}
}
