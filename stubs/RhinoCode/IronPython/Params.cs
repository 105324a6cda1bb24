// Stand-in for the host's script runtime (Rhino.Runtime.Code): parameter value converters (how the host turns
// values passed into and out of a script into the types a language wants), as the IronPython part (009) uses them.
using System;

namespace Rhino.Runtime.Code.Execution
{
  public enum ConvertDirection
  {
    In,
    Out,
  }

  public partial class ParamType
  {
    public static ParamType Any { get; } = new ParamType(typeof(object));

    public Type Type { get; }

    public ParamType(Type type) => Type = type;

    /// <summary>True when type is a constructed generic of the given definition (e.g. List&lt;int&gt; of List&lt;&gt;).</summary>
    public static bool IsGenericType(Type type, Type genericDefinition) =>
      type.IsGenericType && type.GetGenericTypeDefinition() == genericDefinition;
  }

  public partial class ParamConverterIdentity
  {
    public Guid Id { get; }
    public string Name { get; }
    public string Source { get; }

    public ParamConverterIdentity(Guid id, string name, string source)
    {
      Id = id;
      Name = name;
      Source = source;
    }
  }

  public partial interface IParamValueConverter
  {
    ParamConverterIdentity Id { get; }
    bool Cast(ConvertDirection direction, object data, out object target);
  }

  public partial interface IParamValueMarshaller : IParamValueConverter
  {
  }

  /// <summary>Converts a collection of values into a collection of TargetType.</summary>
  public abstract partial class ParamValueCollectionConverter : IParamValueMarshaller
  {
    public ParamConverterIdentity Id { get; }
    public ParamType TargetType { get; }
    public ParamType SourceType { get; }
    public string Category { get; set; }
    public string Description { get; set; }

    protected ParamValueCollectionConverter(ParamConverterIdentity id, ParamType targetType, ParamType sourceType)
    {
      Id = id;
      TargetType = targetType;
      SourceType = sourceType;
    }

    public abstract bool Cast(ConvertDirection direction, object data, out object target);
  }

  public partial class ParamConvertException : Exception
  {
    public ParamConvertException(string typeName, IParamValueConverter converter)
      : base($"Converter \"{converter.Id.Name}\" can not convert {typeName}") { }

    public ParamConvertException(Type type, IParamValueConverter converter) : this(type.Name, converter) { }
  }
}
