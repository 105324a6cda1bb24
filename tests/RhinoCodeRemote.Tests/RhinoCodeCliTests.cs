using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using Xunit;

// Runs the rhinocode command (part 008) and the stand-in host program as a user would. Each test gets its own
// temp folder as TMPDIR, where .NET puts the pipes' Unix sockets, so it sees only the host it starts.
public sealed class RhinoCodeCliTests : IDisposable
{
    readonly string _dir = Directory.CreateTempSubdirectory("rc").FullName;
    Process _host;

    Process Start(string program, string args)
    {
        var info = new ProcessStartInfo(Path.Combine(AppContext.BaseDirectory, program), args)
        {
            RedirectStandardOutput = true,
            WorkingDirectory = _dir,
        };
        info.Environment["TMPDIR"] = _dir;
        return Process.Start(info);
    }

    string Rhinocode(string args)
    {
        using var cli = Start("rhinocode", args);
        var output = cli.StandardOutput.ReadToEnd();
        cli.WaitForExit();
        return output.Trim();
    }

    // The Unix socket behind the started host's pipe.
    string HostSocket => Path.Combine(_dir, $"CoreFxPipe_rhinocode_remotepipe_{_host.Id}");

    void StartHost()
    {
        _host = Start("RhinoHost", "");
        Assert.True(SpinWait.SpinUntil(() => File.Exists(HostSocket), 10000), "the host did not open its pipe");
    }

    void StopHost()
    {
        _host.Kill();
        _host.WaitForExit();
    }

    public void Dispose()
    {
        if (_host is { HasExited: false }) StopHost();
        Directory.Delete(_dir, true);
    }

    [Fact]
    public void VersionAndUsage()
    {
        Assert.Equal("1.0.0", Rhinocode("-V"));
        Assert.StartsWith("Usage:  rhinocode [OPTIONS] COMMAND", Rhinocode(""));
    }

    [Fact]
    public void ListShowsTheRunningHost()
    {
        StartHost();

        var row = Rhinocode("list").Split('\n')[1].Split(' ', StringSplitOptions.RemoveEmptyEntries);
        Assert.Equal(new[] { $"rhinocode_remotepipe_{_host.Id}", $"{_host.Id}", "RhinoHost", "1.0.0.0" }, row);

        var json = JsonDocument.Parse(Rhinocode("-j list")).RootElement.EnumerateArray().Single();
        Assert.Equal(_host.Id, json.GetProperty("processId").GetInt32());
        Assert.Equal("status", json.GetProperty("$type").GetString());
    }

    [Fact]
    public async Task ScriptIsQueuedAndRunOnIdle()
    {
        var script = Path.Combine(_dir, "hello.py");
        File.WriteAllText(script, "print('hello')\n");
        StartHost();

        var output = Rhinocode("-v script hello.py").Split('\n');
        var jobId = output.Last().Trim();
        Assert.True(Guid.TryParse(jobId, out _), string.Join('\n', output));
        // the id printed is the one the host answered with
        Assert.Contains(output, line => line.Contains("Response => ") && line.Contains($"\"jobId\":\"{jobId}\""));

        var ran = Task.Run(() =>
        {
            string line;
            while ((line = _host.StandardOutput.ReadLine()) != null)
                if (line.StartsWith("Ran script")) return line;
            return null;
        });
        Assert.Equal($"Ran script {script} (ironpython)", await ran.WaitAsync(TimeSpan.FromSeconds(10)));
    }

    [Fact]
    public void HostStillAnswersAfterAClientLeavesWithoutARequest()
    {
        StartHost();
        using (var client = new System.IO.Pipes.NamedPipeClientStream(".", HostSocket))
            client.Connect(5000);

        Assert.True(SpinWait.SpinUntil(() => Rhinocode("list").Contains($"rhinocode_remotepipe_{_host.Id}"), 5000),
            "the host stopped serving after a client left without a request");
    }

    [Fact]
    public void CmdIsNotImplemented()
    {
        Assert.Equal("This command is not implemented yet", Rhinocode("cmd"));
    }

    [Fact]
    public void NoHostAndMissingScriptAreReported()
    {
        // a host that was killed leaves its socket behind; it is no running instance
        StartHost();
        StopHost();
        Assert.Equal("No running instances of Rhino3D", Rhinocode("list"));

        Assert.Equal($"Script does not exist: {Path.Combine(_dir, "missing.py")}", Rhinocode("script missing.py"));
    }
}
