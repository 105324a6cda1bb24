/*
 * Wraps another PDF object as a container so that it can be numbered and written once per pass of
 * a ServerToken. The token's NavigateGroup marks a pass. Numbering, writing and ProcessObject each
 * keep their own last-seen group (cancelID, versionPosition, pathSet), so the checked paths act
 * only on the first call of a new group. Numbering stores the object number in parentFilter, and
 * writing later reads that stored number, so numbering must run before writing in a pass.
 */
using System.ComponentModel;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Xamarin.Mac;

internal class Assembly : PdfCosObject, ProcessContext
{
	PdfCosObject activeOptions;
	long parentFilter;
	long messageCount;
	int cancelID;
	int versionPosition;
	int pathSet;

	internal Assembly( PdfCosObject activeOptions )
	{
		addressCollection = PdfCosObjectType.CosContainer;

		this.activeOptions = activeOptions;
	}

	internal PdfCosObject ShowPage
	{
		get
		{
			return activeOptions;
		}
	}

	[EditorBrowsable( EditorBrowsableState.Never )]
	public long Number
	{
		get
		{
			return SearchDevice;
		}
		set
		{
		}
	}

	internal long SearchDevice
	{
		get
		{
			return parentFilter;
		}
		set
		{
			parentFilter = value;
		}
	}

	internal long HideNode
	{
		get
		{
			return messageCount;
		}
		set
		{
			messageCount = value;
		}
	}

	/// <summary>
	/// On the first call in a new group, stores the given number as this object's number and
	/// returns the next free one. Later calls in the same group return the input unchanged.
	/// Example: group 4 with number 10 stores 10 and returns 11; a second call with group 4 and
	/// number 11 returns 11.
	/// </summary>
	internal long UnregisterReference( ServerToken activeOptions, long parentFilter )
	{
		if ( activeOptions.NavigateGroup != cancelID )
		{
			cancelID = activeOptions.NavigateGroup;

			this.parentFilter = parentFilter;

			parentFilter++;
		}

		return parentFilter;
	}

	public bool ProcessObject( object saveContext )
	{
		ServerToken tokenMeta;

		tokenMeta = saveContext as ServerToken;

		// True only when the group differs from the one seen on the previous call, so repeats
		// within a pass yield false.
		var return_value = !( pathSet == tokenMeta.NavigateGroup );

		pathSet = tokenMeta.NavigateGroup;

		return return_value;
	}

	[EditorBrowsable( EditorBrowsableState.Never )]
	public long AssignObjectNumber( object saveContext, long objectNumber )
	{
		return UnregisterReference( saveContext as ServerToken, objectNumber );
	}

	[EditorBrowsable( EditorBrowsableState.Never )]
	public long AssignObjectNumberNoCheck( object saveContext, long objectNumber )
	{
		var tokenMeta = saveContext as ServerToken;

		// Unlike UnregisterReference, this stores the group and number on every call, so a repeat
		// in the same group renumbers the object.
		cancelID = tokenMeta.NavigateGroup;

		parentFilter = objectNumber;

		return objectNumber = objectNumber + 1;
	}

	internal override void ConnectDomain( ServerToken activeOptions, long parentFilter )
	{
		if ( activeOptions.NavigateGroup != versionPosition )
		{
			versionPosition = activeOptions.NavigateGroup;

			// Records the stream position under the stored object number before anything is
			// written, so the entry points at the start of this object. The parameter number is
			// not used here.
			activeOptions.DisableComponent[this.parentFilter] = activeOptions.FindPane.Position;

			LineCollection.IncreaseDevice( activeOptions.FindPane, new long[] { this.parentFilter } );

			activeOptions.FindPane.Write( logInitialized, 0, pathLength );

			// The wrapped object is written under this object's number, between the inherited
			// leading and trailing byte blocks.
			ShowPage.ConnectDomain( activeOptions, this.parentFilter );

			activeOptions.FindPane.Write( idDisposed, 0, activeLock );
		}
	}

	[EditorBrowsable( EditorBrowsableState.Never )]
	public void Write( object saveContext, long objectNumber )
	{
		ConnectDomain( saveContext as ServerToken, objectNumber );
	}

	[EditorBrowsable( EditorBrowsableState.Never )]
	public void WriteNoCheck( object saveContext, long objectNumber )
	{
		// Also goes through ConnectDomain's group check, so it behaves the same as Write.
		ConnectDomain( saveContext as ServerToken, objectNumber );
	}
}
