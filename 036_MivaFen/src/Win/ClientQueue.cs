/*
 * Loads an XML document from a stream or file and keeps three results of parsing it with
 * DeploymentProvider: a string, a FunctionHelper and a list of XML nodes, all exposed read-only.
 * The static QuotePage and TestStream factories build an empty instance, parse the stream through
 * ClearDirectory and then dispose the stream. The stream constructor parses in the same way but
 * leaves the stream open. A separate settable string and a modification flag sit alongside the
 * parsed data.
 */
using MivaFen.Core.Xml;
using MivaFen.Graphics.FormattedContent;
using System.Collections.Generic;
using System.IO;

namespace MivaFen.Win
{
  internal class ClientQueue
  {
    internal ClientQueue()
    {
      this.formatNetwork = "";
    }

    internal ClientQueue(System.IO.Stream stream)
    {
      this.formatNetwork = "";
      this.ClearDirectory(stream);
    }

    internal string FormatNetwork
    {
      get
      {
        return this.formatNetwork;
      }
      set
      {
        this.formatNetwork = value;
      }
    }

    internal string AttachStream
    {
      get
      {
        return this.attachStream;
      }
    }

    internal FunctionHelper EditOptions
    {
      get
      {
        return this.editOptions;
      }
    }

    internal List<XmlNode> JoinPage
    {
      get
      {
        return this.joinPage;
      }
    }

    /// <summary>
    /// The file is opened for reading with shared read access, and TestStream disposes it once
    /// parsing ends.
    /// </summary>
    internal static ClientQueue QuotePage(string path)
    {
      System.IO.FileStream aStream = new System.IO.FileStream(path, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read);

      return TestStream(path, aStream);
    }

    internal static ClientQueue TestStream(System.IO.Stream stream)
    {
      return ClientQueue.TestStream("", stream);
    }

    /// <summary>
    /// The stream is disposed in the finally block whenever path is non-null. This includes the
    /// empty string passed by the one-argument overload, so the caller's stream is closed even when
    /// parsing throws.
    /// </summary>
    internal static ClientQueue TestStream(string path, System.IO.Stream stream)
    {
      ClientQueue doc = new ClientQueue();

      try
      {
        doc.ClearDirectory(stream);

      }
      catch
      {
        throw;
      }
      finally
      {
        if (path != null)
          stream.Dispose();
      }

      return doc;
    }

    #region IsModified
    public void ExitNode()
    {
      this.RegisterDialog(true);
    }

    /// <summary>
    /// The flag is raised only when it is not already set and formatNetwork is non-empty.
    /// </summary>
    protected void RegisterDialog(bool modified)
    {
      if (!this.isModified)
      {
        if (this.formatNetwork != "")
          this.isModified = true;
      }
    }


    #endregion

    /// <summary>
    /// EditOptions must run before the parser's three results are read, because the fields copy
    /// whatever the parser holds at that moment.
    /// </summary>
    protected void ClearDirectory(System.IO.Stream str)
    {
      XmlDocument doc = new XmlDocument();
      doc.Load(str);
      DeploymentProvider parser = new DeploymentProvider(doc);

      parser.EditOptions();

      this.editOptions = parser.CloseProject;
      this.joinPage = parser.FormatNetwork;
      this.attachStream = parser.AttachStream;
    }

    string formatNetwork;
    string attachStream;
    bool isModified = true;
    FunctionHelper editOptions;
    List<XmlNode> joinPage;
  }
}
