/*
 * Parses one record from a stream: an int-sized value exposed as ComponentHelper, then a ushort
 * that is also used as an offset from a caller-given base to parse a ClientToken. The stream is
 * returned positioned just past those two fields.
 */
using System.IO;

using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.Android
{
	internal class GroupContext: OtfTable
	{
		private ComponentHelper userDataID;
		private ushort keywordsCount;
		private ClientToken firstName;

		internal GroupContext()
		{

		}

		internal ComponentHelper UpdateAspect
		{
			get { return userDataID; }
			set { userDataID = value; }
		}

		internal ushort ReplaceConfig
		{
			get { return keywordsCount; }
			set { keywordsCount = value; }
		}

		internal ClientToken CloneContext
		{
			get { return firstName; }
			set { firstName = value; }
		}

		internal static GroupContext CleanQueue(Stream currentWindow, int managerLength, long currentMessage)
		{
			GroupContext userData = new GroupContext();

			if (managerLength > 0)
			{
				userData.IsValid = (currentWindow.Position + managerLength) <= currentWindow.Length;
			}

			userData.userDataID = (ComponentHelper)(int)EnableOutline(currentWindow, ref userData.isValid);
			userData.keywordsCount = SelectSolution(currentWindow, ref userData.isValid);

			// The position is saved so that the seek to currentMessage + keywordsCount for the
			// ClientToken does not disturb the caller; a caller reading consecutive records
			// depends on the restore below.
			long currentPageSize = currentWindow.Position;

			long updatedSegment = currentWindow.Seek(currentMessage + userData.keywordsCount, SeekOrigin.Begin);
			userData.firstName = ClientToken.CleanQueue(currentWindow, 0);

			currentWindow.Position = currentPageSize;

			return userData;
		}

		public override string ToString()
		{
			return userDataID.ToString();
		}
	}
}
