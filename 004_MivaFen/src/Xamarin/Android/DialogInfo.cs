/*
 * Holds an integer and an EditorDictionary reference behind two internal properties, with no
 * checks or logic.
 */
using MivaFen.Xamarin.Android;

namespace MivaFen.Xamarin.Android
{
	class DialogInfo
	{
		public DialogInfo()
		{
		}

		int index;
		internal int JoinImage
		{
			get { return index; }
			set { index = value; }
		}

		EditorDictionary entry;
		internal EditorDictionary ReduceOutline
		{
			get { return entry; }
			set { entry = value; }
		}

	}



}
