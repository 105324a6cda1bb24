/*
 * Reads a ushort count followed by that many FormStack records into JoinMethod, with PublishAddin
 * holding the count.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Mono
{
	internal class Menu : OtfTable
	{
		private ushort rootVersion;

		private FormStack[] syncObjectCount;

		internal ushort PublishAddin
		{
			get
			{
				return this.rootVersion;
			}
			// Setting PublishAddin does not resize JoinMethod.
			set
			{
				this.rootVersion = value;
			}
		}

		internal FormStack[] JoinMethod
		{
			get
			{
				return this.syncObjectCount;
			}
			set
			{
				this.syncObjectCount = value;
			}
		}

		internal Menu()
		{
		}

		/// <summary>
		/// A count of 0 yields an empty array. Each record is read with no length check and
		/// continues from where the previous one stopped.
		/// </summary>
		internal static Menu LoadGroup(Stream activeUserData, int generatorHandle)
		{
			Menu menu = new Menu();
			if (generatorHandle > 0)
			{
				menu.IsValid = (activeUserData.Position + (long)generatorHandle <= activeUserData.Length);
			}
			menu.rootVersion = OtfTable.ExitBitmap(activeUserData, ref menu.isValid);
			menu.syncObjectCount = new FormStack[(int)menu.rootVersion];
			for (int i = 0; i < (int)menu.rootVersion; i++)
			{
				menu.syncObjectCount[i] = FormStack.LoadGroup(activeUserData, 0);
			}
			return menu;
		}
	}
}
