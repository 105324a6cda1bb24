/*
 * Five explicit consecutive values, from MaxFindDistance as 0 through QueryHeader as 4.
 */
using System.Xml.Serialization;


namespace MivaFen.Inspector
{
    internal enum DomainSite
    {
    
        MaxFindDistance = 0,

 
        DoubleInflationBaseline = 1,

        FirstLevel = 2,

        Position = 3,

        QueryHeader = 4
    }
}
