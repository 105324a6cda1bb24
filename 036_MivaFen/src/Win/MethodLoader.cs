/*
 * Reads two ushort fields, a uint byte count, and then that many raw bytes into ManagerData. Every
 * field has a public setter.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Win
{
	class MethodLoader : OtfTable
	{
		 private ushort utilityContainer;
		 private ushort lockName;
		 private uint menuValues;
		 private byte [] managerData;

		 public MethodLoader()
		 {
		 }

		 public ushort UtilityContainer {get{return utilityContainer;} set{utilityContainer = value;} }
		 public ushort LockName {get{return lockName;} set{lockName = value;} }
		 public uint MenuValues {get{return menuValues;} set{menuValues = value;} }
		 public byte [] ManagerData {get{return managerData;} set{managerData = value;} }

		 /// <summary>
		 /// Here length is an int, so only a positive value triggers the fit check.
		 /// </summary>
		 public static MethodLoader Load(Stream stream,int length)
		 {
			MethodLoader table = new MethodLoader();

			if(length > 0)
			{
				table.IsValid = stream.Position + length <= stream.Length;
			}

			table.utilityContainer = OtfTable.SortAspect(stream, ref table.isValid);
			table.lockName = OtfTable.SortAspect(stream, ref table.isValid);

			table.menuValues = OtfTable.TestDeployment(stream, ref table.isValid);

			// A count larger than the bytes left marks the table invalid and yields an empty array
			// instead of reading past the end.
			if(table.menuValues > stream.Length - stream.Position)
			{
				table.isValid = false;
				table.menuValues = 0;
			}

			table.managerData = new byte[(int)table.menuValues];

			OtfTable.UpdateXmlFile(stream, table.managerData, ref table.isValid);

			return table;
		 }
	}
}
