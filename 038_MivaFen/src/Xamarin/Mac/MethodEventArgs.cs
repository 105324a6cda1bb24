using System.IO;

namespace MivaFen.Xamarin.Mac
{
	internal class MethodEventArgs : Graphics.Fonts.Otf.OtfTable
	{
		ushort[] userDataList;

		internal MethodEventArgs()
		{
		}
		
		internal ushort[] FormatSolution
		{
			get { return userDataList; }
			set { userDataList = value; }
		}

		/// <summary>
		/// No length check is made here. A count of zero leaves the array null, not empty, so
		/// callers must check for null.
		/// </summary>
		internal static MethodEventArgs FreeComponent(Stream activeContainer)
		{
			MethodEventArgs userDataList = new MethodEventArgs();
			ushort userData = FormatActivity(activeContainer, ref userDataList.isValid);

			if (userData > 0)
			{
				userDataList.userDataList = new ushort[userData];

				DetachBuilder(activeContainer, userDataList.userDataList, ref userDataList.isValid);
			}
			return userDataList;
		}
	}
}
