/*
 * Logs through NLog into three files under local application data: the running session, the
 * previous session and a permanent history. Setup moves the current file into the previous slot
 * once per process, builds the targets and rules, and trims the history file when it is oversized.
 * Every logging method calls Setup until Setup succeeds. The byte getters read the files under the
 * same lock the move uses, and each entry records the caller's file, member and line.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;
using Microsoft.AppCenter.Crashes;
using NLog;
using NLog.Config;
using NLog.Layouts;
using NLog.Targets;

namespace LantaTix.Base.Helpers
{
    #region using

    #endregion

    public static class LogHelper
    {
        #region Fields

        /// <summary>
        /// The rules in Setup route events by these logger names, so the constants and the rules
        /// must stay in step.
        /// </summary>
        private static Logger _logger = LogManager.GetLogger(LoggerName);
        private static Logger _permanentlogger = LogManager.GetLogger(PermanentLoggerName);

        private static string _previousFilePath = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
            "LastSessionLog.log");

        private static string _currentFilePath = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
            "CurrentSessionLog.log");

        /// <summary>
        /// This file carries over between sessions. Only the size check at the end of Setup limits
        /// its size; no archiving is set for it.
        /// </summary>
        private static string _permanentFilePath = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
            "AllHistoryLog.log");

        /// <summary>
        /// Set after the first move and never reset, so later Setup calls in the same process leave
        /// both session files in place.
        /// </summary>
        private static bool _moved;

        /// <summary>
        /// Stays false until Setup has configured NLog, including after Setup returned early on an
        /// IOException; while it is false, every logging method calls Setup.
        /// </summary>
        private static bool _setuped;

        /// <summary>
        /// Keeps GetLogBytes from reading while Setup is moving the session files.
        /// </summary>
        private static object _fileLocker = new object();

        #endregion

        #region Constants

        private const string LoggerName = "logger";

        private const string PermanentLoggerName = "permanentLoger";

        /// <summary>
        /// The current-session file is archived once it grows past 7,000,000 bytes.
        /// </summary>
        private const int FileLimitLow = 7 * 1000 * 1000;

        /// <summary>
        /// GetLogBytes returns a file only while it is under this bound: 7,200,000 bytes is
        /// returned, 7,300,000 bytes gives null.
        /// </summary>
        private const int FileLimitHigh = 7300000;

        /// <summary>
        /// At Setup, a history file over 100,000,000 bytes is deleted; one of exactly that size is
        /// kept.
        /// </summary>
        private const int PermanentFileLimit = 100 * 1000 * 1000;
        #endregion

        #region Public methods

        public static void Setup()
        {
            // Cleared first, so logging calls made while Setup is unfinished or has failed start
            // another attempt.
            _setuped = false;

            try
            {
                if (File.Exists(_currentFilePath))
                {
                    lock (_fileLocker)
                    {
                        // Only the first setup of a run moves the log aside, so a second one, from
                        // another thread logging at the same time, keeps the prior session's file.
                        if (!_moved)
                        {
                            if (File.Exists(_previousFilePath))
                            {
                                File.Delete(_previousFilePath);
                            }

                            File.Move(_currentFilePath, _previousFilePath);
                            _moved = true;
                        }
                    }
                }
            }
            catch (IOException e)
            {
                // The failure goes to App Center because no logging is configured yet. Returning
                // leaves _setuped false, so the next log call retries.
                Crashes.TrackError(e, new System.Collections.Generic.Dictionary<string, string>() { { "Failed to setup logger.", string.Empty } });
                return;
            }

            var config = new LoggingConfiguration();

            //Target of log file
            var fileTargetInformaion = new FileTarget
            {
                FileName = _currentFilePath,
                Header = "date: ${date}",
                Layout = "${time} ${level} ${event-properties:item=calledPlace} ${message}",
                ArchiveAboveSize = FileLimitLow,
                ArchiveNumbering = ArchiveNumberingMode.Sequence,
                KeepFileOpen = true,
                ConcurrentWrites = true
                
            };

            // Second file log in case of error
            var fileTargetError = new FileTarget
            {
                FileName = _currentFilePath,
                Header = "date: ${date}",
                Layout = "${time} ${level} ${event-properties:item=calledPlace} ${message} ${exception:format=ToString,Data:maxInnerExceptionLevel=10} ${newline} stacktrace: ${stacktrace:topFrames=10}",
                ArchiveAboveSize = FileLimitLow,
                ArchiveNumbering = ArchiveNumberingMode.Sequence,
                KeepFileOpen = true,
                ConcurrentWrites = true
            };

            //Target of permanent log file
            var fileTargetErrorPermanent = new FileTarget
            {
                FileName = _permanentFilePath,
                Layout = "${date} ${level} ${event-properties:item=calledPlace} ${message} ${exception:format=ToString,Data:maxInnerExceptionLevel=10} ${newline} stacktrace: ${stacktrace:topFrames=10}",
                DeleteOldFileOnStartup = false
            };

            // Writes the permanent logger's entries as date plus message, into the same history
            // file the error target above writes to.
            var fileTargetInformaionPermanent = new FileTarget
            {
                FileName = _permanentFilePath,
                Layout = "${date} ${message}",
                DeleteOldFileOnStartup = false
            };
            // Copies Debug and higher into the debugger output, with exception text but no stack
            // trace.
            var debuggerTarget = new DebuggerTarget
            {
                Layout = "${time} ${level} ${event-properties:item=calledPlace} ${message} ${exception:format=ToString,Data:maxInnerExceptionLevel=10}"
            };

            // Debug to Warn go to the current file without exception data. Error and Fatal go to
            // that same file with the exception and ten stack frames, and also to the history
            // file. No rule starts below Debug, so Trace events reach no target.
            config.AddRule(LogLevel.Debug, LogLevel.Warn, fileTargetInformaion, LoggerName);
            config.AddRule(LogLevel.Error, LogLevel.Fatal, fileTargetError, LoggerName);
            config.AddRule(LogLevel.Error, LogLevel.Fatal, fileTargetErrorPermanent, LoggerName);
            config.AddRule(LogLevel.Debug, LogLevel.Fatal, debuggerTarget, LoggerName);
            config.AddRuleForAllLevels(fileTargetInformaionPermanent, PermanentLoggerName);

            LogManager.Configuration = config;

            // Set before the trim and the session marker below; otherwise PermanentLog and Error
            // would call Setup again from inside Setup.
            _setuped = true;

            try
            {
                var permFileInfo = new FileInfo(_permanentFilePath);
                // The Exists check runs first because FileInfo.Length throws for a missing file.
                if (File.Exists(_permanentFilePath) && (permFileInfo.Length > PermanentFileLimit))
                {
                    File.Delete(_permanentFilePath);
                    PermanentLog("----------------------Old file overflowed----------------------");
                }
            }
            catch (IOException e)
            {
                Error(e);
            }
            
            PermanentLog("----------------------Start session----------------------");
        }

        /// <summary>
        /// Each level method follows one pattern: Setup if needed, then an event whose calledPlace
        /// property, built by GetCalledPlace from the Caller* arguments, feeds the calledPlace item
        /// in the layouts.
        /// </summary>
        public static void Trace(string message = null, [CallerFilePath] string callerFilePath = null, [CallerMemberName] string callerName = null, [CallerLineNumber] int callerLine = -1)
        {
            if (!_setuped)
            {
                Setup();
            }

            LogEventInfo theEvent = new LogEventInfo();
            theEvent.Properties["calledPlace"] = GetCalledPlace(callerFilePath, callerName, callerLine);
            theEvent.Message = message;
            _logger.Trace(theEvent);
        }

        public static void Debug(string message = null, [CallerFilePath] string callerFilePath = null, [CallerMemberName] string callerName = null, [CallerLineNumber] int callerLine = -1)
        {
            if (!_setuped)
            {
                Setup();
            }

            LogEventInfo theEvent = new LogEventInfo();
            theEvent.Properties["calledPlace"] = GetCalledPlace(callerFilePath, callerName, callerLine);
            theEvent.Message = message;
            _logger.Debug(theEvent);
        }

        public static void Info(string message = null, [CallerFilePath] string callerFilePath = null, [CallerMemberName] string callerName = null, [CallerLineNumber] int callerLine = -1)
        {
            if (!_setuped)
            {
                Setup();
            }

            LogEventInfo theEvent = new LogEventInfo();
            theEvent.Properties["calledPlace"] = GetCalledPlace(callerFilePath, callerName, callerLine);
            theEvent.Message = message;
            _logger.Info(theEvent);
        }

        public static void Warn(string message = null, [CallerFilePath] string callerFilePath = null, [CallerMemberName] string callerName = null, [CallerLineNumber] int callerLine = -1)
        {
            if (!_setuped)
            {
                Setup();
            }

            LogEventInfo theEvent = new LogEventInfo();
            theEvent.Properties["calledPlace"] = GetCalledPlace(callerFilePath, callerName, callerLine);
            theEvent.Message = message;
            _logger.Warn(theEvent);
        }

        /// <summary>
        /// The only level method that takes an exception. Because the exception comes first, a
        /// message-only call must name the argument, as in Error(message: "...").
        /// </summary>
        public static void Error(Exception exception = null, string message = null, [CallerFilePath] string callerFilePath = null, [CallerMemberName] string callerName = null, [CallerLineNumber] int callerLine = -1)
        {
            if (!_setuped)
            {
                Setup();
            }

            LogEventInfo theEvent = new LogEventInfo();
            theEvent.Properties["calledPlace"] = GetCalledPlace(callerFilePath, callerName, callerLine);
            theEvent.Message = message;
            theEvent.Exception = exception;
            _logger.Error(theEvent);

        }

        public static void Fatal(string message = null, [CallerFilePath] string callerFilePath = null, [CallerMemberName] string callerName = null, [CallerLineNumber] int callerLine = -1)
        {
            if (!_setuped)
            {
                Setup();
            }

            LogEventInfo theEvent = new LogEventInfo();
            theEvent.Properties["calledPlace"] = GetCalledPlace(callerFilePath, callerName, callerLine);
            theEvent.Message = message;
            _logger.Fatal(theEvent);
        }

        /// <summary>
        /// Writes at Info through the permanent logger with no caller details, so the text goes
        /// only to the history file.
        /// </summary>
        public static void PermanentLog(string message)
        {
            if (!_setuped)
            {
                Setup();
            }

            _permanentlogger.Info(message);
        }

        public static byte[] GetPermanentLogBytes()
        {
            return GetLogBytes(_permanentFilePath);
        }

        public static byte[] GetCurrentLogBytes()
        {
            return GetLogBytes(_currentFilePath);
        }

        public static byte[] GetLastSessionLogBytes()
        {
            return GetLogBytes(_previousFilePath);
        }

        /// <summary>
        /// If this process moved the prior log aside, the previous file holds the last session. If
        /// no move happened, the current file is the only candidate.
        /// </summary>
        public static byte[] GetLogForCrashReport()
        {
            if (!_moved)
            {
                return GetLogBytes(_currentFilePath);
            }
            else
            {
                return GetLogBytes(_previousFilePath);
            }
        }
        #endregion

        #region Private methods
        /// <summary>
        /// Returns null for a missing file, a file of FileLimitHigh bytes or more, or an
        /// IOException, which is reported to App Center.
        /// </summary>
        private static byte[] GetLogBytes(string filename)
        {
            lock (_fileLocker)
            {
                try
                {
                    if (File.Exists(filename))
                    {
                        var bytes = File.ReadAllBytes(filename);
                        if (bytes.Length < FileLimitHigh)
                        {
                            return bytes;
                        }

                        return null;
                    }

                    return null;
                }
                catch (IOException e)
                {
                    Crashes.TrackError(e, new System.Collections.Generic.Dictionary<string, string>() { { "Failed to setup logger.", string.Empty } });
                }

                return null;
            }
        }

        /// <summary>
        /// Builds "file|member|line": "/src/Views/MainPage.cs", "OnAppearing" and 42 give
        /// "MainPage.cs|OnAppearing|42".
        /// </summary>
        private static string GetCalledPlace(string callerFilePath, string callerName, int callerLine)
        {
            StringBuilder sb = new StringBuilder();

            if (callerFilePath != null)
            {
                // Handles both slash styles. With no separator, LastIndexOfAny gives -1, the
                // position becomes 0, and the whole path is kept.
                int fileNameTakePosition = callerFilePath.LastIndexOfAny(new[] { '/', '\\' }) + 1;
                sb.Append(callerFilePath.Substring(fileNameTakePosition, callerFilePath.Length - fileNameTakePosition));
            }

            if (callerName != null)
            {
                sb.Append("|" + callerName);
            }

            // The line is always appended, so an entry without caller line info shows the default
            // -1.
            sb.Append($"|{callerLine}");

            return sb.ToString();
        }
        #endregion
    }
}
