/*
 * Reads a fixed-layout header from a byte array into fields and writes those fields back to a
 * stream at the same offsets. The static offset chain defines the layout once. Each offset is the
 * previous one plus 4, or plus the size constant of the nested type stored there, so the
 * constructor and GenerateAspect agree only while both use these names. Nested parts
 * (StreamContext, LineTable, ConnectionOptions) parse from and write at their own offsets, and a
 * trailing 44-byte block is copied raw in and out.
 */
using System.Text;
using System.IO;

namespace MivaFen.Xamarin.iOS
{
	internal class ActionOptions
	{
        #region UserData

		/// <summary>
		/// generatorID has no initializer and is declared later, so it is 0 when these initializers
		/// run. That makes nextData 4 and logID 8, and valuesList is 8 plus StreamContext's size
		/// constant of 4, giving 12.
		/// </summary>
		static readonly int nextData = generatorID + 4;
		static readonly int logID = nextData + 4;
		static readonly int valuesList = logID + StreamContext.nodeInitialized;
		static readonly int childId = valuesList + 4;
		static readonly int filterAvailable = childId + 4;
		static readonly int containerSet = filterAvailable + 4;
		/// <summary>
		/// To add or resize a field, change the step on its line. Every later offset shifts with
		/// it, and both the constructor and GenerateAspect pick up the change.
		/// </summary>
		static readonly int childNames = containerSet + LineTable.nodeInitialized;
		static readonly int parentSession = childNames + 4;
		static readonly int nodeInitialized = parentSession + 4; 
		static readonly int valuesEnabled = nodeInitialized + 4;
		static readonly int parentCancel = valuesEnabled + 4;
		static readonly int syncObjectSet = parentCancel + 4;
		static readonly int userDataHeader = syncObjectSet + 4;
		static readonly int rootNames = userDataHeader + 4;
		static readonly int parentAddress = rootNames + 4;
		static readonly int sessionLength = parentAddress + ConnectionOptions.nodeInitialized;
		static readonly int lineHandle = sessionLength + 4;
		
		/// <summary>
		/// Computed once during type initialization from the first bytes of the UTF-8 encoding of a
		/// string from SelectionResolver. It does not depend on any instance.
		/// </summary>
		internal static int userDataInstance = AssemblySettings.PublishLine(System.Text.Encoding.UTF8.GetBytes(SelectionResolver.NavigateProcess(516940)), 0);
		/// <summary>
		/// Offset just past the 44-byte block copied into lineToken, so it marks the end of the
		/// laid-out region.
		/// </summary>
		internal static int currentCancel = lineHandle + 44;
        
		#endregion

		#region Properties 
		
		/// <summary>
		/// Its length sets how many bytes the constructor copies from lineHandle and how many
		/// GenerateAspect writes back.
		/// </summary>
		internal byte[] lineToken = new byte[44];
		internal LineTable nodeID;
		internal int reason;
		internal int nodeDisposed;
		internal int firstGenerator;
		internal int wrapperDisposed;
		internal int lineAvailable;
		internal int lockSet;
		internal int cancelHeader;
		internal int queryHeader;
		internal int addressToken;
		internal int managerEnabled;
		internal int activeMessage;
		internal int timerHandle;
		internal int activeData;
		internal int firstHandler;
		internal ConnectionOptions queryPosition;
		internal StreamContext categoryList;
		/// <summary>
		/// Shared by all instances, and the parameterized constructor resets it to 0. The static
		/// offsets were already computed from its default of 0.
		/// </summary>
		private static int generatorID;

		#endregion

		#region Constructors

		/// <summary>
		/// Leaves every field at its default, so the nested objects stay null until assigned.
		/// </summary>
		internal ActionOptions()
		{}

		/// <summary>
		/// The array must hold at least currentCancel bytes, because the final loop reads up to
		/// lineHandle + 43. A shorter array throws IndexOutOfRangeException.
		/// </summary>
		internal ActionOptions(byte[] nodeInitialized)
		{
			generatorID = 0;
			activeData = AssemblySettings.PublishLine(nodeInitialized, generatorID);
			nodeDisposed = AssemblySettings.PublishLine(nodeInitialized, nextData);
			activeMessage = AssemblySettings.PublishLine(nodeInitialized, valuesList);
			firstGenerator = AssemblySettings.PublishLine(nodeInitialized, childId);
			addressToken = AssemblySettings.PublishLine(nodeInitialized, filterAvailable);
			timerHandle = AssemblySettings.PublishLine(nodeInitialized, childNames);
			managerEnabled = AssemblySettings.PublishLine(nodeInitialized, parentSession);
			reason = AssemblySettings.PublishLine(nodeInitialized, ActionOptions.nodeInitialized);
			cancelHeader = AssemblySettings.PublishLine(nodeInitialized, valuesEnabled);
			queryHeader = AssemblySettings.PublishLine(nodeInitialized, parentCancel);
			lineAvailable = AssemblySettings.PublishLine(nodeInitialized, syncObjectSet);
			lockSet = AssemblySettings.PublishLine(nodeInitialized, userDataHeader);
			firstHandler = AssemblySettings.PublishLine(nodeInitialized, rootNames);
			wrapperDisposed = AssemblySettings.PublishLine(nodeInitialized, sessionLength);
			// Nested parts are parsed by AssemblySettings helpers at offsets whose slots were
			// sized by each type's size constant.
			categoryList = AssemblySettings.OpenNetwork(nodeInitialized, logID);
			nodeID = AssemblySettings.ExtractDirectory(nodeInitialized, containerSet);
			queryPosition = AssemblySettings.SortCondition(nodeInitialized, parentAddress);

			for (int i = 0; i < lineToken.Length; i++)
			{
				lineToken[i] = nodeInitialized[lineHandle + i];
			}
		}

		#endregion
		#region Methods

		/// <summary>
		/// Seeks to each field's absolute offset before writing, so the stream must be seekable and
		/// the write order does not matter. The (byte) cast on each int field keeps only its low 8
		/// bits.
		/// </summary>
		internal virtual void GenerateAspect(Stream nodeInitialized)
		{
			long nextDataBase = nodeInitialized.Seek(generatorID, SeekOrigin.Begin);
			nodeInitialized.WriteByte((byte)activeData);
			
			nextDataBase = nodeInitialized.Seek(nextData, SeekOrigin.Begin);
			nodeInitialized.WriteByte((byte)nodeDisposed);

			nextDataBase = nodeInitialized.Seek(logID, SeekOrigin.Begin);
			// Nested parts write at the current position, so each Seek must come before the nested
			// call.
			categoryList.DeleteAddin(nodeInitialized);

			nextDataBase = nodeInitialized.Seek(valuesList, SeekOrigin.Begin);
			nodeInitialized.WriteByte((byte)activeMessage);

			nextDataBase = nodeInitialized.Seek(childId, SeekOrigin.Begin);
			nodeInitialized.WriteByte((byte)firstGenerator);

			nextDataBase = nodeInitialized.Seek(filterAvailable, SeekOrigin.Begin);
			nodeInitialized.WriteByte((byte)addressToken);

			nextDataBase = nodeInitialized.Seek(containerSet, SeekOrigin.Begin);
			nodeID.SplitBookmark(nodeInitialized);

			nextDataBase = nodeInitialized.Seek(childNames, SeekOrigin.Begin);
			nodeInitialized.WriteByte((byte)timerHandle);

			nextDataBase = nodeInitialized.Seek(parentSession, SeekOrigin.Begin);
			nodeInitialized.WriteByte((byte)managerEnabled);

			nextDataBase = nodeInitialized.Seek(ActionOptions.nodeInitialized, SeekOrigin.Begin);
			nodeInitialized.WriteByte((byte)reason);

			nextDataBase = nodeInitialized.Seek(valuesEnabled, SeekOrigin.Begin);
			nodeInitialized.WriteByte((byte)cancelHeader);

			nextDataBase = nodeInitialized.Seek(parentCancel, SeekOrigin.Begin);
			nodeInitialized.WriteByte((byte)queryHeader);

			nextDataBase = nodeInitialized.Seek(syncObjectSet, SeekOrigin.Begin);
			nodeInitialized.WriteByte((byte)lineAvailable);

			nextDataBase = nodeInitialized.Seek(userDataHeader, SeekOrigin.Begin);
			nodeInitialized.WriteByte((byte)lockSet);

			nextDataBase = nodeInitialized.Seek(rootNames, SeekOrigin.Begin);
			nodeInitialized.WriteByte((byte)firstHandler);

			nextDataBase = nodeInitialized.Seek(parentAddress, SeekOrigin.Begin);
			queryPosition.EditAspect(nodeInitialized);

			nextDataBase = nodeInitialized.Seek(sessionLength, SeekOrigin.Begin);
			nodeInitialized.WriteByte((byte)wrapperDisposed);

			nextDataBase = nodeInitialized.Seek(lineHandle, SeekOrigin.Begin);
			// Writes the raw block back unchanged, so bytes the class never interprets survive a
			// read-then-write round trip.
			nodeInitialized.Write(lineToken, 0, lineToken.Length);
		}

		#endregion
	}

}
