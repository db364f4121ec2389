/*
 * Checks UJDebug's level filter, its category mask and its forwarding of messages to a server
 * callback. Each test sends both standard output and standard error into one StringWriter and
 * reads the printed lines back. Dispose puts back the level, the callback and the console writers.
 */
using Mars;
using Xunit;

namespace Mars.Tests;

// UJDebug's state is static: test parallelization is off (Heroes.cs), and each test leaves it as it found it.
public class UJDebugTests : IDisposable
{
    /// <summary>
    /// The original writers are kept so that Dispose can restore them.
    /// </summary>
    readonly TextWriter _out = Console.Out, _error = Console.Error;
    readonly StringWriter _console = new StringWriter();

    public UJDebugTests() {
        Console.SetOut(_console);
        Console.SetError(_console);
    }

    public void Dispose() {
        // Notice is the level that LogsByLevel shows is in effect at the start.
        UJDebug.SetLogLevel(UJDebug.Level_Notice);
        UJDebug.SetSendCB(null);
        Console.SetOut(_out);
        Console.SetError(_error);
    }

    /// <summary>
    /// RemoveEmptyEntries drops the empty string left after the last newline.
    /// </summary>
    string[] Lines() { return _console.ToString().Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries); }

    [Fact]
    public void LogsByLevel() {
        // At the starting level, the debug and info messages are dropped while notice and error
        // print. After the level is lowered to Debug, debug prints, and at Off even a critical
        // message is dropped.
        UJDebug.DEBUG_MSG("debug {0}", 1);
        UJDebug.INFO_MSG("info");
        UJDebug.NOTICE_MSG("notice {0} {1}", 2, "b");
        UJDebug.ERROR_MSG((object)3);
        UJDebug.SetLogLevel(UJDebug.Level_Debug);
        UJDebug.DEBUG_MSG("debug {0}", 4);
        UJDebug.SetLogLevel(UJDebug.Level_Off);
        UJDebug.CRITICAL_MSG("critical");
        Assert.Equal(new[] { "notice 2 b", "3", "debug 4" }, Lines());
    }

    [Fact]
    public void FiltersByCategoryMask() {
        // A bit from 0 to 63 can be registered once, so a repeated bit, 64 and -1 are all refused.
        Assert.True(UJDebug.RegistLogMask(5, "Net"));
        Assert.True(UJDebug.RegistLogMask(6, "Ui"));
        Assert.False(UJDebug.RegistLogMask(5, "Other"));
        Assert.False(UJDebug.RegistLogMask(64, "Far"));
        Assert.False(UJDebug.RegistLogMask(-1, "Near"));

        // Bit 5 is not open yet, so this message is dropped.
        UJDebug.WARNING_MSG((UJLogType)5, "net off");
        UJDebug.WARNING_MSG((UJLogType)7, "unnamed");
        UJDebug.AddLogType((UJLogType)5);
        UJDebug.SetLogType(6, true);
        // Bit 7 opens without a name, so GetNowOpenLogType lists only Net and Ui, and the message
        // on bit 7 still does not print.
        UJDebug.SetLogType(7, true);
        Assert.Equal("Net, Ui", UJDebug.GetNowOpenLogType());
        UJDebug.WARNING_MSG((UJLogType)5, "net {0}", "on");
        UJDebug.WARNING_MSG((UJLogType)7, "unnamed");
        UJDebug.RemoveLogType((UJLogType)5);
        UJDebug.SetLogType(6, false);
        UJDebug.WARNING_MSG((UJLogType)5, "net off");
        // With no category open, an empty string is returned.
        Assert.Equal("", UJDebug.GetNowOpenLogType());
        Assert.Equal(new[] { "net on" }, Lines());
    }

    [Fact]
    public void ForwardsToTheServerCallback() {
        var sent = new List<(int level, string message, string stack)>();
        UJDebug.SetSendCB((level, message, stack) => sent.Add((level, message, stack)));
        // An error without the flag stays local, a flagged warning is forwarded, and a critical
        // message is forwarded without any flag under Level_Exception. A flagged info message is
        // not forwarded.
        UJDebug.ERROR_MSG("local only");
        UJDebug.WARNING_MSG(true, "warn {0}", 1);
        UJDebug.CRITICAL_MSG("boom");
        UJDebug.INFO_MSG(true, "too low");

        Assert.Equal(new[] { (UJDebug.Level_Warning, "warn 1"), (UJDebug.Level_Exception, "boom") }, sent.Select(s => (s.level, s.message)));
        // Every forwarded message carries a non-empty stack trace.
        Assert.All(sent, s => Assert.False(string.IsNullOrEmpty(s.stack)));
    }
}
