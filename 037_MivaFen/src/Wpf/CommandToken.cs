/*
 * Parses one leading ushort and a count-prefixed list of DriveScope entries from a stream, and
 * reports whether any entry sets its RebuildToolbox flag. The entries are parsed back to back, so
 * each DriveScope.ViewDrive call starts where the previous one left the stream.
 */
namespace MivaFen.Wpf
{
	internal class CommandToken : MivaFen.Graphics.Fonts.Otf.OtfTable
	{
		private ushort rootGenerator;

		private DriveScope[] address;

		internal CommandToken()
		{
			tag = 1801810542u;
		}

		internal DriveScope[] SearchDialog => address;

		/// <summary>
		/// Returns true at the first entry whose RebuildToolbox is set; an empty list gives false.
		/// </summary>
		internal bool Exit
		{
			get
			{
				for (int i = 0; i < address.Length; i++)
				{
					if (address[i].RebuildToolbox)
					{
						return true;
					}
				}
				return false;
			}
		}

		internal bool CloneDomain => false;

		internal static CommandToken ViewDrive(System.IO.Stream handlerHeader, uint timerID, ushort uriMap)
		{
			long position = handlerHeader.Position;
			CommandToken commandToken = new CommandToken();
			if (timerID > 0)
			{
				commandToken.IsValid = position + timerID <= handlerHeader.Length;
			}
			commandToken.rootGenerator = MivaFen.Graphics.Fonts.Otf.OtfTable.IncreaseCommand(handlerHeader, ref commandToken.isValid);
			ushort num = MivaFen.Graphics.Fonts.Otf.OtfTable.IncreaseCommand(handlerHeader, ref commandToken.isValid);
			commandToken.address = new DriveScope[num];
			for (int i = 0; i < num; i++)
			{
				commandToken.address[i] = DriveScope.ViewDrive(handlerHeader, 0u, uriMap);
			}
			return commandToken;
		}
	}
}
