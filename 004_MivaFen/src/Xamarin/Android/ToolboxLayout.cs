/*
 * Two collections are used by the class that formats text for the PDF. The first class maps
 * character codes to replacement strings, together with an int state per code, and splits single
 * ligature characters into strings. The second wraps another PDF object and writes it at most once
 * per save pass, giving it an object number during that pass.
 */
using System.Collections.Generic;

namespace MivaFen.Xamarin.Android
{
	internal class ToolboxLayout : ControlSettings
	{
		/// <summary>
		/// The state per code: SearchPlugin-free lookups here treat 1 as always present and 2 as
		/// the value AddCommand reports.
		/// </summary>
		private Dictionary<int, int> propStoreHeader;
		private Dictionary<int, string> valuesToken;

		internal ToolboxLayout()
		{
			valuesToken = new Dictionary<int, string>();
			propStoreHeader = new Dictionary<int, int>();
		}

		/// <summary>
		/// Copies the names of codes 0 to 255 from the source and marks each one with state 1.
		/// </summary>
		internal ToolboxLayout(GroupInfo firstWindow) : this()
		{
			if(firstWindow != null)
			{
				char[] charType = null;

				for (int i = 0; i < 256; i++)
				{
					charType = firstWindow.EnablePackage(i);
					valuesToken[i] = new string(charType);
					propStoreHeader[i] = 1;
				}
			}
		}

		internal bool InsertClient
		{
			get 
			{
				return valuesToken.Count == 0;
			}
		}

		/// <summary>
		/// A code with state 1 is present whether or not it has a name. With any other state it
		/// needs a name. A code with no state is never present.
		/// </summary>
		internal bool QuoteStore(int firstWindow)
		{
			bool outSide = false;

			if(propStoreHeader.ContainsKey(firstWindow))
			{
				if(propStoreHeader[firstWindow] == 1)
				{
					outSide = true;
				}
				else
				{
					outSide = valuesToken.ContainsKey(firstWindow);
				}
			}

			return outSide;
		}

		internal bool AddCommand(int firstWindow)
		{
			bool result = false;
			if(propStoreHeader.ContainsKey(firstWindow) && propStoreHeader[firstWindow] == 2)
			{
				result = true;
			}
			return result;
		}

		internal void ChangeDrive(int firstWindow, int currentSession)
		{
			propStoreHeader[firstWindow] = currentSession;
		}

		internal override void ResolveDirectory(int firstWindow, string currentSession)
		{
			valuesToken[firstWindow] = currentSession;
		}

		internal override int InsertDatabase(char firstWindow)
		{
			return -1;
		}

		internal override char[] EnablePackage(int firstWindow)
		{
			string name = "";
			if(valuesToken.ContainsKey(firstWindow))
			{
				name = valuesToken[firstWindow];
			}
			// Code 0 is blanked when its name equals one fixed string.
			if(firstWindow == 0)
			{
				if(name == ReferenceTable.OpenDisk(126778))
				{
					name = "";
				}
			}
			if(name != null)
			{
				int length = name.Length;
				// Only a name made of a single ligature character is replaced by its multi-letter
				// string.
				if(length == 1)
				{
					// ligatures
					switch(name[0])
					{
					case 'ﬀ'://ff
						name = ReferenceTable.OpenDisk(498972);
						break; 
					case 'ﬁ'://fi
						name = ReferenceTable.OpenDisk(129064);
						break; 
					case 'ﬂ'://fl
						name = ReferenceTable.OpenDisk(129069);
						break; 
					case 'ﬃ'://ffi
						name = ReferenceTable.OpenDisk(498977);
						break; 
					case 'ﬄ'://ffl
						name = ReferenceTable.OpenDisk(498984);
						break; 
					case 'ﬅ'://ft
						name = ReferenceTable.OpenDisk(619498);
						break; 
					case 'ﬆ'://st
						name = ReferenceTable.OpenDisk(498991);
						break; 
					}
				}
			}
			return name.ToCharArray();
		}

		internal override byte[] CloneClient(string firstWindow)
		{
			return null;
		}

		internal override int CloneClient(string firstWindow, byte[] currentSession, int valuesMap)
		{
			return 0;
		}

		internal override string ProcessClient(byte[] firstWindow, int currentSession, int valuesMap)
		{
			return null;
		}
	}

	/// <summary>
	/// The fields valuesToken, queryInitialized and propStoreHeader each remember the pass number
	/// of the last save for numbering, writing and ProcessObject. Each of these operations
	/// therefore runs only once per pass.
	/// </summary>
	internal class GroupQueue : MivaFen.Core.Cos.PdfCosObject, PackageFactory
	{
		private MivaFen.Core.Cos.PdfCosObject firstWindow;
		private long currentSession;
		private long valuesMap;
		private int valuesToken;
		private int queryInitialized;
		private int propStoreHeader;

		internal GroupQueue(MivaFen.Core.Cos.PdfCosObject firstWindow)
		{
			sessionLength = MivaFen.Core.Cos.PdfCosObjectType.CosContainer;
			this.firstWindow = firstWindow;
		}

		internal MivaFen.Core.Cos.PdfCosObject HideToolbox 
		{
			get
			{
				return firstWindow;
			}
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public long Number
		{
			get 
			{
				return DeployTemplate;
			}
			set
			{
			}
		}

		internal long DeployTemplate
		{
			get 
			{
				return currentSession;
			}
			set
			{
				currentSession = value;
			}
		}

		internal long CopyServer
		{
			get 
			{
				return valuesMap;
			}
			set
			{
				valuesMap = value;
			}
		}

		/// <summary>
		/// On the first call in a pass, the object takes currentSession as its number and the next
		/// free number is returned. For example, a call with 10 returns 11, and a later call in the
		/// same pass returns its argument unchanged.
		/// </summary>
		internal long SearchAssistant(NetworkResolver firstWindow, long currentSession)
		{
			if(firstWindow.OpenTextFile != valuesToken)
			{
				valuesToken = firstWindow.OpenTextFile;
				this.currentSession = currentSession;
				currentSession++;
			}

			return currentSession;
		}

		/// <summary>
		/// Returns true only on the first call for the resolver's current pass.
		/// </summary>
		public bool ProcessObject(object saveContext)
		{
			NetworkResolver saveContext_ = saveContext as NetworkResolver;
			bool result = saveContext_.OpenTextFile != propStoreHeader;
			propStoreHeader = saveContext_.OpenTextFile;
			return result;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public long AssignObjectNumber(object saveContext, long objectNumber)
		{
			return SearchAssistant(saveContext as NetworkResolver, objectNumber);
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public long AssignObjectNumberNoCheck(object saveContext, long objectNumber)
		{
			valuesToken = (saveContext as NetworkResolver).OpenTextFile;
			currentSession = objectNumber;
			return objectNumber += 1;
		}

		/// <summary>
		/// Records the stream position for this object number, then writes the number via
		/// PageEventArgs.FreeConfig. The wrapped object follows, between the PdfCosObject byte
		/// blocks lineLength and currentName.
		/// </summary>
		internal override void DeleteTemplate(NetworkResolver firstWindow, long currentSession)
		{
			if (firstWindow.OpenTextFile != queryInitialized)
			{
				queryInitialized = firstWindow.OpenTextFile;
				firstWindow.PrintFile[this.currentSession] = firstWindow.HidePackage.Position;
				PageEventArgs.FreeConfig(firstWindow.HidePackage, new long[] { this.currentSession });
				firstWindow.HidePackage.Write(MivaFen.Core.Cos.PdfCosObject.lineLength, 0, MivaFen.Core.Cos.PdfCosObject.nextUserData);
				HideToolbox.DeleteTemplate(firstWindow, this.currentSession);
				firstWindow.HidePackage.Write(MivaFen.Core.Cos.PdfCosObject.currentName, 0, MivaFen.Core.Cos.PdfCosObject.namesHeader);
			}
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public void Write(object saveContext, long objectNumber)
		{
			DeleteTemplate(saveContext as NetworkResolver, objectNumber);
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public void WriteNoCheck(object saveContext, long objectNumber)
		{
			DeleteTemplate(saveContext as NetworkResolver, objectNumber);
		}
	}
}
