/*
 * Eight members, all keyed by a string name; they return bool, byte, ushort or DateTime, and
 * DateTime is why System is imported.
 */
using System;


namespace MivaFen.Inspector
{
    internal interface DirectoryLoaderAspectDesigner
    {
        bool AddProcess ( string name );
        bool BuildDomain ( string name );
       bool HideSolution ( string name, string value );
       byte OrderPackage ( string name );
       ushort Publish ( string name );
       DateTime ReduceAspect (string name );
	   byte SplitBookmark (string name);
       byte Join (string name);
    }
}
