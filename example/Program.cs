using System;
using System.IO;
using System.Threading;
using MyLogger;

Logger.loggerFileName="example";
Logger.StartLoggingThread();
Logger.LogMessage("First trace message", Logger.LOG_TRACE);
Logger.LogMessage("Second trace message", Logger.LOG_TRACE);
Logger.LogMessage("An error message", Logger.LOG_ERROR);
// Give the logging thread a moment to write the queued messages.
Thread.Sleep(1000);
Logger.ShutDownLogger();
Console.WriteLine(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "example_Trace.txt"));
Console.WriteLine(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "example_Error.txt"));
