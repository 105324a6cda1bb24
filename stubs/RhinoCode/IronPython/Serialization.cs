// Stand-in for the host's script runtime (Rhino.Runtime.Code): its serialization of data objects (types that
// read and write their own fields through IReader/IWriter) to JSON, as the IronPython part (009) stores its
// runtime configs.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace Rhino.Runtime.Code.Serialization
{
  /// <summary>Marks the constructor the reader creates a data object with.</summary>
  [AttributeUsage(AttributeTargets.Constructor)]
  public sealed partial class DataConstructorAttribute : Attribute
  {
  }

  /// <summary>A type that reads and writes its own fields.</summary>
  public partial interface IDataObject
  {
    void Read(IReader reader);
    void Write(IWriter writer);
  }

  public partial interface IReader
  {
    int ReadInt32(string name);
    string ReadString(string name);
    T ReadObject<T>(string name) where T : IDataObject, new();
    List<T> ReadList<T>(string name) where T : IDataObject, new();
  }

  public partial interface IWriter
  {
    void WriteInt32(string name, int value);
    void WriteString(string name, string value);
    void WriteObject(string name, IDataObject value);
    void WriteList<T>(string name, IEnumerable<T> values) where T : IDataObject;
  }

  public static partial class SerializationExtensions
  {
    /// <summary>The name an enum value is stored under.</summary>
    public static string GetValueName(this Enum value) => value.ToString().ToLowerInvariant();
  }
}

namespace Rhino.Runtime.Code.Serialization.Json
{
  /// <summary>Reads and writes data objects as JSON objects, one property per field.</summary>
  public static partial class JsonStream
  {
    public static T Read<T>(string json) where T : IDataObject, new()
    {
      var data = new T();
      data.Read(new JsonReader(JsonNode.Parse(json).AsObject()));
      return data;
    }

    public static string Write<T>(T data, JsonSerializerOptions options) where T : IDataObject
    {
      var writer = new JsonWriter();
      data.Write(writer);
      return writer.Node.ToJsonString(options);
    }

    sealed class JsonReader : IReader
    {
      readonly JsonObject m_node;

      public JsonReader(JsonObject node) => m_node = node;

      public int ReadInt32(string name) => m_node[name].GetValue<int>();
      public string ReadString(string name) => m_node[name]?.GetValue<string>();

      public T ReadObject<T>(string name) where T : IDataObject, new() => Read<T>(m_node[name].AsObject());

      public List<T> ReadList<T>(string name) where T : IDataObject, new() =>
        m_node[name].AsArray().Select(n => Read<T>(n.AsObject())).ToList();

      static T Read<T>(JsonObject node) where T : IDataObject, new()
      {
        var data = new T();
        data.Read(new JsonReader(node));
        return data;
      }
    }

    sealed class JsonWriter : IWriter
    {
      public JsonObject Node { get; } = new JsonObject();

      public void WriteInt32(string name, int value) => Node[name] = value;
      public void WriteString(string name, string value) => Node[name] = value;

      public void WriteObject(string name, IDataObject value) => Node[name] = Write(value);

      public void WriteList<T>(string name, IEnumerable<T> values) where T : IDataObject =>
        Node[name] = new JsonArray(values.Select(v => (JsonNode)Write(v)).ToArray());

      static JsonObject Write(IDataObject value)
      {
        var writer = new JsonWriter();
        value.Write(writer);
        return writer.Node;
      }
    }
  }
}
