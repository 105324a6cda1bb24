using System;
namespace MivaFen.Xamarin.Android{internal class PartitionStack:Exception{internal PartitionStack(string handlerID)
            :base(handlerID){}}}
