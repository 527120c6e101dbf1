/*
 * A logging contract that takes a severity, a format string and arguments.
 */
namespace AlmeLix.Utilities {
  public interface ILogger {
    void Log(LogLevel level, string format, params object[] args);
  }

  public enum LogLevel {
    Trace = 0,
    Debug = 1,
    Info = 2,
    Warn = 3,
    Error = 4,
    Fatal = 5,
  }
}
