/*
 * Routes game log messages through named channels, each with a minimum verbosity, to either the
 * Unity console or replaceable handler delegates. The public Log, LogWarning, LogError and Assert
 * overloads build a message string and pass it to the private LogMessage. LogMessage looks up the
 * channel in s_channels and filters on verbosity. It then stamps the text with time, channel and
 * verbosity, and picks an output by log level. Afterwards it raises EventHandler with the
 * unformatted message, whether or not the filter let it through. Channel thresholds live in the
 * shared static dictionary and can be changed at any time through EnableChannel.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;

public static class ChannelLogger
{
    /// <summary>
    /// Payload for EventHandler subscribers; it carries the raw message before FormatMessage adds
    /// the timestamp prefix, and its properties are fixed once constructed.
    /// </summary>
    public class LogEventArgs : EventArgs
    {
        public LogEventArgs(ELogLevel _level, EChannel _channel, EVerbosity _verbosity, string _msg)
        {
            Level = _level;
            Channel = _channel;
            this.Verbosity = _verbosity;
            this.Message = _msg;
        }

        public ELogLevel Level { get; private set; }
        public EChannel Channel { get; private set; }
        public EVerbosity Verbosity { get; private set; }
        public string Message { get; private set; }
    }

    public delegate void LogEventHandler(LogEventArgs _event);


    public delegate void LogHandler(string _message);
    public delegate void LogExceptionHandler(Exception _ex);

    public enum EChannel
    {
        Default,
        Cache,
        UnityTrace,
        AssetBundleHelper,
        Rendering,
        AssetBundleManager,
        Mission,
        AudioManager,
        Combat,
        StateMachineControlling,
        Input,
        TappedMesh,
        UIMain,
        Localization,
        ScreenManager,
        AnimCtrlGen,
        RuntimeAssetBundleCreator,
        Network,
    }

    /// <summary>
    /// Chooses the output sink (log, warning or error) and is independent of EVerbosity, which only
    /// drives filtering; Log overloads that take a verbosity still go out at Info level.
    /// </summary>
    public enum ELogLevel
    {
        Info,
        Warning,
        Error,
    }

    /// <summary>
    /// Filtering compares these numeric values, so their order matters: a message passes a channel
    /// whose threshold is at or below the message's value. Disable is checked as a separate off
    /// switch rather than used as the lowest threshold.
    /// </summary>
    public enum EVerbosity
    {
        Disable = 0,
        Debug = 100,
        Verbose = 200,
        Info = 300,
        Warning = 400,
        Error = 500,
        Critical = 600,
    }

    public sealed class Channel
    {
        public Channel(string _name, EVerbosity _verbosity)
        {
            Name = _name;
            Verbosity = _verbosity;
        }

        public string Name { get; private set; }
        public EVerbosity Verbosity { get; set; }
    }

    /// <summary>
    /// Keyed by the enum value cast to int, and every EChannel member starts at Info. An EChannel
    /// member without an entry here is reported as unregistered on every log call and is filtered
    /// by the Default entry's threshold instead.
    /// </summary>
    private static readonly Dictionary<int, Channel> s_channels = new Dictionary<int, Channel>()
    {
        { (int)EChannel.Default, new Channel("default", EVerbosity.Info) },
        { (int)EChannel.Cache, new Channel("Cache", EVerbosity.Info) },
        { (int)EChannel.UnityTrace, new Channel("UnityTrace", EVerbosity.Info) },
        { (int)EChannel.AssetBundleHelper, new Channel("AssetBundleHelper", EVerbosity.Info) },
        { (int)EChannel.Rendering, new Channel("Rendering", EVerbosity.Info) },
        { (int)EChannel.AssetBundleManager, new Channel("AssetBundleManager", EVerbosity.Info) },
        { (int)EChannel.Mission, new Channel("Mission", EVerbosity.Info) },
        { (int)EChannel.AudioManager, new Channel("AudioManager", EVerbosity.Info) },
        { (int)EChannel.Combat, new Channel("Combat", EVerbosity.Info) },
        { (int)EChannel.StateMachineControlling, new Channel("StateMachineControlling", EVerbosity.Info) },
        { (int)EChannel.Input, new Channel("Input", EVerbosity.Info) },
        { (int)EChannel.TappedMesh, new Channel("TappedMesh", EVerbosity.Info) },
        { (int)EChannel.UIMain, new Channel("UIMain", EVerbosity.Info) },
        { (int)EChannel.Localization, new Channel("Localization", EVerbosity.Info) },
        { (int)EChannel.ScreenManager, new Channel("ScreenManager", EVerbosity.Info) },
        { (int)EChannel.AnimCtrlGen, new Channel("AnimCtrlGen", EVerbosity.Info) },
        { (int)EChannel.RuntimeAssetBundleCreator, new Channel("RuntimeAssetBundleCreator", EVerbosity.Info) },
        { (int)EChannel.Network, new Channel("Network", EVerbosity.Info) }
    };

    /// <summary>
    /// Raised synchronously from OnNewLogMessage for every message, including those suppressed by
    /// channel filtering; exceptions sent through LogException never raise it.
    /// </summary>
    public static event LogEventHandler EventHandler;

    #region Log Handlers

    /// <summary>
    /// When set, each handler fully replaces the matching UnityEngine.Debug call and receives only
    /// the formatted string, without the GameObject context.
    /// </summary>
    public static LogHandler CustomLogHandler { get; set; }
    public static LogHandler CustomLogWarningHandler { get; set; }
    public static LogHandler CustomLogErrorHandler { get; set; }
    public static LogExceptionHandler CustomLogExceptionHandler { get; set; }

    #endregion Log Handlers

    /// <summary>
    /// Calls to methods with this attribute are compiled away, argument evaluation included, unless
    /// CHANNEL_LOGGER is defined where the call is made. Setting Disable silences a channel, except
    /// Default, which always prints.
    /// </summary>
    [Conditional("CHANNEL_LOGGER")]
    public static void EnableChannel(EChannel _channel, EVerbosity _level)
    {
        EnableChannelInternal(_channel, _level);
    }

    public static Channel[] Channels()
    {
        // The array is a new snapshot, but the Channel objects in it are the live registry
        // entries, so setting Verbosity on them changes filtering immediately.
        return s_channels.Select(_kvp => _kvp.Value).ToList().ToArray();
    }

    static void EnableChannelInternal(EChannel _channel, EVerbosity _level)
    {
        // Unknown channels are ignored rather than added.
        if (s_channels.ContainsKey((int)_channel))
            s_channels[(int)_channel].Verbosity = _level;
    }

    [Conditional("CHANNEL_LOGGER")]
    public static void Log(object _obj)
    {
        // ToString is called before any filtering, so a null object throws NullReferenceException
        // here.
        LogMessage(ELogLevel.Info, EChannel.Default, EVerbosity.Info, _obj.ToString());
    }

    [Conditional("CHANNEL_LOGGER")]
    public static void Log(EVerbosity _verbosity, object _obj)
    {
        LogMessage(ELogLevel.Info, EChannel.Default, _verbosity, _obj.ToString());
    }

    [Conditional("CHANNEL_LOGGER")]
    public static void Log(EVerbosity _verbosity, string _msg, params object[] _args)
    {
        // Empty _args keeps _msg verbatim, so braces in plain text are not parsed; with arguments,
        // string.Format throws FormatException on placeholders that don't match them.
        LogMessage(ELogLevel.Info, EChannel.Default, _verbosity, _args.Length == 0 ? _msg : string.Format(_msg, _args));
    }

    [Conditional("CHANNEL_LOGGER")]
    public static void Log(EChannel _channel, GameObject _go, string _msg, params object[] _args)
    {
        // The GameObject reaches UnityEngine.Debug as the context object only when no custom
        // handler is set.
        LogMessage(ELogLevel.Info, _channel, EVerbosity.Info,_go, _args.Length == 0 ? _msg : string.Format(_msg, _args));
    }


    [Conditional("CHANNEL_LOGGER")]
    public static void Log(EChannel _channel, object _obj)
    {
        LogMessage(ELogLevel.Info, _channel, EVerbosity.Info, _obj.ToString());
    }

    [Conditional("CHANNEL_LOGGER")]
    public static void Log(EChannel _channel, EVerbosity _verbosity, object _obj)
    {
        LogMessage(ELogLevel.Info, _channel, _verbosity, _obj.ToString());
    }

    [Conditional("CHANNEL_LOGGER")]
    public static void Log(EChannel _channel, EVerbosity _verbosity, string _msg, params object[] _args)
    {
        LogMessage(ELogLevel.Info, _channel, _verbosity, _args.Length == 0 ? _msg : string.Format(_msg, _args));
    }

    [Conditional("CHANNEL_LOGGER")]
    public static void Log(string _msg, params object[] _args)
    {
        LogMessage(ELogLevel.Info, EChannel.Default, EVerbosity.Info, _args.Length == 0 ? _msg : string.Format(_msg, _args));
    }

    [Conditional("CHANNEL_LOGGER")]
    public static void Log(EChannel _channel, string _msg, params object[] _args)
    {
        LogMessage(ELogLevel.Info, _channel, EVerbosity.Info, _args.Length == 0 ? _msg : string.Format(_msg, _args));
    }

    [Conditional("CHANNEL_LOGGER")]
    public static void LogWarning(object _obj)
    {
        LogMessage(ELogLevel.Warning, EChannel.Default, EVerbosity.Warning, _obj.ToString());
    }

    [Conditional("CHANNEL_LOGGER")]
    public static void LogWarning(EChannel _channel, object _obj)
    {
        LogMessage(ELogLevel.Warning, _channel, EVerbosity.Warning, _obj.ToString());
    }

    [Conditional("CHANNEL_LOGGER")]
    public static void LogWarning(string _msg, params object[] _args)
    {
        LogMessage(ELogLevel.Warning, EChannel.Default, EVerbosity.Warning, _args.Length == 0 ? _msg : string.Format(_msg, _args));
    }

    [Conditional("CHANNEL_LOGGER")]
    public static void LogWarning(EChannel _channel, string _msg, params object[] _args)
    {
        LogMessage(ELogLevel.Warning, _channel, EVerbosity.Warning, _args.Length == 0 ? _msg : string.Format(_msg, _args));
    }

    [Conditional("CHANNEL_LOGGER")]
    public static void LogWarning(EChannel _channel, GameObject _go, string _msg, params object[] _args)
    {
        LogMessage(ELogLevel.Warning, _channel, EVerbosity.Warning, _go, _args.Length == 0 ? _msg : string.Format(_msg, _args));
    }

    [Conditional("CHANNEL_LOGGER")]
    public static void LogError(object _obj)
    {
        LogMessage(ELogLevel.Error, EChannel.Default, EVerbosity.Error, _obj.ToString());
    }

    [Conditional("CHANNEL_LOGGER")]
    public static void LogError(EChannel _channel, object _obj)
    {
        LogMessage(ELogLevel.Error, _channel, EVerbosity.Error, _obj.ToString());
    }

    [Conditional("CHANNEL_LOGGER")]
    public static void LogError(EVerbosity _verbosity, object _obj)
    {
        LogMessage(ELogLevel.Error, EChannel.Default, _verbosity, _obj.ToString());
    }

    [Conditional("CHANNEL_LOGGER")]
    public static void LogError(string _msg, params object[] _args)
    {
        LogMessage(ELogLevel.Error, EChannel.Default, EVerbosity.Warning, _args.Length == 0 ? _msg : string.Format(_msg, _args));
    }

    [Conditional("CHANNEL_LOGGER")]
    public static void LogException(Exception _e)
    {
        // Walks the InnerException chain from outermost to innermost and reports each exception
        // separately; this path skips channels, verbosity filtering, formatting and EventHandler.
        for (; _e != null; _e = _e.InnerException)
            OutputLogException(_e);
    }


    [Conditional("CHANNEL_LOGGER")]
    public static void LogError(EChannel _channel, string _msg, params object[] _args)
    {
        LogMessage(ELogLevel.Error, _channel, EVerbosity.Error, _args.Length == 0 ? _msg : string.Format(_msg, _args));
    }

    [Conditional("CHANNEL_LOGGER")]
    public static void LogError(EChannel _channel, GameObject _go, string _msg, params object[] _args)
    {
        LogMessage(ELogLevel.Error, _channel, EVerbosity.Error, _go, _args.Length == 0 ? _msg : string.Format(_msg, _args));
    }



    [Conditional("CHANNEL_LOGGER")]
    public static void Assert(bool _condition)
    {
        // The three-argument AssertInternal treats all-null arguments as no formatting, so these
        // messages are used as written.
        AssertInternal(_condition, ChannelLogger.EChannel.Default, "Assert", null, null, null);
    }

    [Conditional("CHANNEL_LOGGER")]
    public static void Assert(bool _condition, string _msg)
    {
        AssertInternal(_condition, ChannelLogger.EChannel.Default, _msg, null, null, null);
    }

    [Conditional("CHANNEL_LOGGER")]
    public static void Assert(bool _condition, EChannel _channel, string _msg)
    {
        AssertInternal(_condition, _channel, _msg, null, null, null);
    }

    [Conditional("CHANNEL_LOGGER")]
    public static void Assert(bool _condition, string _msg, params object[] _args)
    {
        // A null _args array throws when the assertion fails.
        AssertInternal(_condition, ChannelLogger.EChannel.Default, _msg, _args);
    }

    [Conditional("CHANNEL_LOGGER")]
    public static void Assert(bool _condition, ChannelLogger.EChannel _channel, string _msg, params object[] _args)
    {
        AssertInternal(_condition, _channel, _msg, _args);
    }

    /// <summary>
    /// Nothing is built or logged while _condition is true. Failures are logged at Error level and
    /// Error verbosity, so they pass any channel threshold except Disable, and are followed by the
    /// caller's callstack.
    /// </summary>
    public static void AssertInternal(bool _condition, ChannelLogger.EChannel _channel, object _obj, object[] _args)
    {
        if (!_condition)
        {
            string _msg = _obj is string ? (string)_obj : _obj.ToString();
            // Formatted before the callstack is appended, and used verbatim with no args, so braces
            // in the message or in frame text cannot break string.Format.
            _msg = (_args.Length == 0 ? _msg : string.Format(_msg, _args)) + "\n" + GenerateCallstack();

            LogMessage(ChannelLogger.ELogLevel.Error, _channel, ChannelLogger.EVerbosity.Error, _msg);
        }
    }

    public static void AssertInternal(bool _condition, ChannelLogger.EChannel _channel, object _obj, object _arg0, object _arg1, object _arg2)
    {
        if (!_condition)
        {
            string _msg = _obj is string ? (string)_obj : _obj.ToString();
            // Formatting happens only if at least one argument is non-null; a message with
            // placeholders and all-null arguments is logged unformatted.
            _msg = (_arg0 == null && _arg1 == null && _arg2 == null ? _msg : string.Format(_msg, _arg0, _arg1, _arg2)) + "\n" + GenerateCallstack();

            LogMessage(ChannelLogger.ELogLevel.Error, _channel, ChannelLogger.EVerbosity.Error, _msg);
        }
    }

    /// <summary>
    /// Captures the current stack with file information and lists the frames outside the file of
    /// frame 0, one line per frame in the form [file:line] method.
    /// </summary>
    public static string GenerateCallstack()
    {
        StringBuilder sb = new StringBuilder();

        System.Diagnostics.StackTrace st = new System.Diagnostics.StackTrace(true);
        sb.Append("StackTrace:\n");

        // Skips the leading frames that share frame 0's file, which are this logger's own methods.
        // For example, if frames 0 to 2 (GenerateCallstack, AssertInternal, Assert) are in
        // ChannelLogger.cs and frame 3 is in the caller's file, start becomes 3. If every frame
        // shares one file, only the header is returned.
        int start = 0;
        for (; start < st.FrameCount; ++start)
        {
            System.Diagnostics.StackFrame frame = st.GetFrame(start);
            if (frame.GetFileName() != st.GetFrame(0).GetFileName())
                break;
        }

        for (int i = start; i < st.FrameCount; ++i)
        {
            System.Diagnostics.StackFrame frame = st.GetFrame(i);
            sb.AppendFormat("[{0}:{1}] {2}\n", System.IO.Path.GetFileName(frame.GetFileName()), frame.GetFileLineNumber(), frame.GetMethod());
        }

        return sb.ToString();
    }


    private static string FormatMessage(string _channel, string _msg, EVerbosity _verbosity)
    {
        // Placeholder order differs from argument order, because {3} is the verbosity; this gives,
        // for example, [time]-[Combat:Warning] : text, with the time taken as local time.
        return string.Format("[{0}]-[{1}:{3}] : {2}", DateTime.Now, _channel, _msg, _verbosity);
    }

    private static void LogMessage(ELogLevel _level, EChannel _channel, EVerbosity _verbosity, UnityEngine.GameObject _go, string _msg)
    {
        Channel channel;
        var found = s_channels.TryGetValue((int)_channel, out channel);

        // An unregistered channel reports an error through the error sink on every call, then
        // borrows the Default entry's threshold; the printed channel name is still the enum name
        // passed in.
        if (!found)
        {
            OutputLogError("Could not find LogChannel \"" + _channel + "\". Please register your channel first.");
            channel = s_channels[(int)EChannel.Default];
        }

        // Default always prints, whatever its stored verbosity. Other channels print when they are
        // not disabled and the message verbosity is at least the threshold. For example, Combat
        // set to Warning (400) drops Log at Info (300) but prints LogWarning (400) and LogError
        // (500).
        if ((int)_channel == (int)EChannel.Default || (channel.Verbosity != EVerbosity.Disable && _verbosity >= channel.Verbosity))
        {
            switch (_level)
            {
                case ELogLevel.Info:
                    OutputLog(FormatMessage(_channel.ToString(), _msg, _verbosity), _go);
                    break;

                case ELogLevel.Warning:
                    OutputLogWarning(FormatMessage(_channel.ToString(), _msg, _verbosity), _go);
                    break;

                case ELogLevel.Error:
                    OutputLogError(FormatMessage(_channel.ToString(), _msg, _verbosity), _go);
                    break;

                // Reached only by ELogLevel values cast from integers outside the three defined
                // members.
                default: throw new Exception("Bad log level " + _level);
            }
        }

        // Runs after the filter, so subscribers see every message, suppressed ones included.
        OnNewLogMessage(_level, _channel, _verbosity, _msg);
    }

    private static void LogMessage(ELogLevel _level, EChannel _channel, EVerbosity _verbosity, string _msg)
    {
        LogMessage(_level, _channel, _verbosity, null, _msg);
    }

    public static void OnNewLogMessage(ELogLevel _level, EChannel _channel, EVerbosity _verbosity, string _msg)
    {
        if (EventHandler != null)
        {
            var data = new LogEventArgs(_level, _channel, _verbosity, _msg);

            // Each subscriber is run through DynamicInvoke; an exception thrown by one surfaces
            // wrapped in TargetInvocationException and stops the remaining subscribers from
            // running.
            var delegates = EventHandler.GetInvocationList();
            for (int i = 0; i < delegates.Length; ++i)
                delegates[i].DynamicInvoke(data);
        }
    }

    #region Output
    static void OutputLog(string _str, GameObject _go)
    {
        if (CustomLogHandler != null)
            CustomLogHandler(_str);
        else
            UnityEngine.Debug.Log(_str, _go);
    }

    static void OutputLog(string _str)
    {
        OutputLog(_str, null);
    }

    static void OutputLogWarning(string _str, GameObject _go)
    {
        if (CustomLogWarningHandler != null)
            CustomLogWarningHandler(_str);
        else
            UnityEngine.Debug.LogWarning(_str, _go);
    }

    static void OutputLogWarning(string _str)
    {
        OutputLogWarning(_str, null);
    }

    static void OutputLogError(string _str, GameObject _go)
    {
        if (CustomLogErrorHandler != null)
            CustomLogErrorHandler(_str);
        else
            UnityEngine.Debug.LogError(_str, _go);
    }

    static void OutputLogError(string _str)
    {
        OutputLogError(_str, null);
    }

    /// <summary>
    /// Exceptions bypass formatting, and a custom handler receives the exception object itself.
    /// </summary>
    static void OutputLogException(Exception _ex)
    {
        if (CustomLogExceptionHandler != null)
            CustomLogExceptionHandler(_ex);
        else
            UnityEngine.Debug.LogException(_ex);
    }
    #endregion
}
