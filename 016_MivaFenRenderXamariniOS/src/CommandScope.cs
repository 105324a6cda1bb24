/*
 * Holds a flat block of mutable state with no behaviour of its own, exposed as internal fields for
 * direct access within the assembly; the MivaFen.Graphics import supplies the PdfMatrix and
 * PdfPoint field types.
 */
using MivaFen.Graphics;

namespace MivaFen.Render.Xamarin.iOS
{
	internal class CommandScope
	{
		internal uint nodeInitialized;
		internal uint nextData;
		internal uint childId;
		internal uint sessionLength;
		internal uint containerSet;
		internal uint syncObjectSet;
		internal bool userDataHeader;
		internal double valuesEnabled;
		internal double parentCancel;
		internal double parentAddress = 0;
		internal int filterAvailable;
		internal int parentSession = 2;
		internal PdfMatrix valuesList = null;
		internal bool childNames;
		internal PdfPoint rootNames;
		internal uint lineHandle;
		internal double[] userDataInstance;
		internal double currentCancel;
		internal uint generatorID;
		internal uint nodeID;
		internal uint reason;
		internal uint nodeDisposed;
		internal uint firstGenerator;
		internal int wrapperDisposed;
		internal uint lineAvailable;
		internal uint lockSet;
		internal uint cancelHeader;
		internal int queryHeader;
		internal int addressToken;
		internal int managerEnabled;
		internal int activeMessage;
		internal uint timerHandle = 8720;
		internal uint activeData;
		internal uint firstHandler;
		internal uint queryPosition;
		internal uint categoryList;
		internal uint logID = 1;

		/// <summary>
		/// Sets ten of the uint fields to 0xFFFF (65535) instead of the default 0. Field
		/// initializers run before this body, so timerHandle is already 8720 and logID is already
		/// 1. Every other uint field stays 0.
		/// </summary>
		internal CommandScope()
		{
			this.nodeInitialized = ((uint)0xFFFF);
			this.nextData = ((uint)0xFFFF);
			this.childId = ((uint)0xFFFF);
			this.sessionLength = ((uint)0xFFFF);
			this.containerSet = ((uint)0xFFFF);
			this.syncObjectSet = ((uint)0xFFFF);
			this.lineAvailable = ((uint)0xFFFF);
			this.lockSet = ((uint)0xFFFF);
			this.cancelHeader =((uint)0xFFFF);
			this.categoryList = ((uint)0xFFFF);
		}
	}
}
