/*
 * Reads a record with an offset to a RegistryOptions table and a count n, followed by 2n offsets
 * stored inline. Each offset points from the record start to a PaneService, and a zero offset
 * leaves its slot null.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.iOS
{
	internal class MenuList : StubContext
	{
		protected ushort managerList;

		protected RegistryOptions node;

		protected PaneService[] idID;

		internal ushort PrintDatabase {
			get { return this.managerList; }
			set { this.managerList = value; }
		}

		internal RegistryOptions ShowVector {
			get { return this.node; }
		}

		internal PaneService[] TestDockingPane {
			get { return this.idID; }
		}

		internal static MenuList AttachView (Stream sessionCount)
		{
			long num = sessionCount.Position;
			MenuList menuList = new MenuList();

			menuList.managerList = (ushort)OtfTable.ClearAssistant (sessionCount, ref menuList.isValid);
			ushort num2 = OtfTable.ClearAssistant (sessionCount, ref menuList.isValid);
			ushort num3 = OtfTable.ClearAssistant (sessionCount, ref menuList.isValid);
			// There are two slots per counted entry: a count of 3 gives six offsets and six slots.
			menuList.idID = new PaneService[(int)num3 * 2];
			ushort[] array = new ushort[(int)num3 * 2];
			OtfTable.ListToolbar (sessionCount, array, ref menuList.isValid);
			// The inline offsets are already read at this point, so seeking away for node loses
			// nothing.
			if (num2 > 0) {
				long offset = sessionCount.Seek (num + (long)num2, SeekOrigin.Begin);
				menuList.node = RegistryOptions.AttachView (sessionCount);
			}
			for (int i = 0; i < array.Length; i++) {
				if (array [i] != 0) {
					long offset2 = sessionCount.Seek (num + (long)array [i], SeekOrigin.Begin);
					menuList.idID [i] = PaneService.AttachView (sessionCount);
				}
			}
			return menuList;
		}

		internal override bool BatchBuildImage (int sessionCount)
		{
			// False when no RegistryOptions offset was given.
			return this.node != null && this.node.BatchBuildImage (sessionCount);
		}

		public override string ToString ()
		{
			return PaneToken.SplitClient (131506);
		}
	}
}
