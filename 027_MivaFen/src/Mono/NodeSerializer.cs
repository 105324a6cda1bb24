namespace MivaFen.Mono
{
   /// <summary>Glyph substitution lookup type constants.</summary>
   internal class NodeSerializer
   {
      /// <summary>Single substitution.</summary>
      internal const ushort syncObjectHandle = 1;
      /// <summary>Multiple substitution.</summary>
      internal const ushort firstNode = 2;
      /// <summary>Alternate substitution.</summary>
      internal const ushort nodeInstance = 3;
      /// <summary>Ligature substitution.</summary>
      internal const ushort handlerID = 4;
      /// <summary>Context substitution.</summary>
      internal const ushort nodeID = 5;
      /// <summary>Chaining context substitution.</summary>
      internal const ushort lastCaption = 6;
      /// <summary>Extension substitution.</summary>
      internal const ushort optionsLength = 7;
      /// <summary>Reverse chaining context single substitution.</summary>
      internal const ushort outputList = 8;

      /// <summary>Initializes a new instance of the NodeSerializer class.</summary>
      public NodeSerializer()
      {
      }
   }
}
