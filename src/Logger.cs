using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Collections;
using log4net.Core;
using log4net;
using log4net.Appender;
using log4net.Layout;
using log4net.Config;
using log4net.Repository.Hierarchy;
namespace MyLogger
{
	public class Logger
	{
		#region "Global Declaration"
		public static readonly string LOG_TRACE="Trace";
		public static readonly string LOG_ERROR="Error";
		
		
		public static string loggerFileName=null;
		private static Queue messageQueue=new Queue();
		/// <summary>
		/// The synchronized wrapper lets LogMessage enqueue from any thread while the logging
		/// thread dequeues.
		/// </summary>
		private static Queue threadSafeMessageQueue=Queue.Synchronized(messageQueue);
		private static ManualResetEvent threadSyncResetEvent=new ManualResetEvent(false);
		private static bool IsPolling=true;
		/// <summary>
		/// Char 18 joins message and destination into one queued string, so the queue holds plain
		/// strings only.
		/// </summary>
		private static char loggerDelimiter = Convert.ToChar(18);
		
		private static FileAppender traceFileAppender=null;
		private static FileAppender errorFileAppender=null;
		private static ILog traceLog=null;
		private static ILog errorLog=null;

		private static ArrayList logList=null;
		
		#endregion
		
		#region "Constructor"

		public Logger()
		{
		}
		
		#endregion
		
		#region "Private Methods"

		private static void LogEntry(ILog log,LogSettings logSetting , string Msg)
		{
			try
			{
				switch (logSetting)
				{
					case LogSettings.Debug:
						if (log.IsDebugEnabled)
							log.Debug(Msg);
						break;
					case LogSettings.Info:
						log.Info(Msg);
						break;
					case LogSettings.Warning:
						log.Warn(Msg);
						break;
					case LogSettings.Error:
						log.Error(Msg);
						break;
					case LogSettings.Fatal:
						log.Fatal(Msg);
						break;
					default:
						break;
				}
			}
			catch
			{
				return;
			}
		}
		
		#endregion
		
		#region "Public Methods"

	
		/// <summary>
		/// Add log message to the file. This method is thread safe.
		/// </summary>
		/// <param name="message"/>
		public static void LogMessage(string message,string logDestination)
		{
			//Combine message with the log destination and enqueue the message.
			string curMessage=message+loggerDelimiter+logDestination;
			threadSafeMessageQueue.Enqueue(curMessage);
			threadSyncResetEvent.Set();
		}


		/// <summary>
		/// Configure Logging based on the log destination type
		/// </summary>
		/// <param name="logDestination"/>
		private static void ConfigureLogging(string logDestination)
		{
			try
			{
				if(logList==null)
					logList=new ArrayList();

				if(!logList.Contains(logDestination))
				{
					logList.Add(logDestination);
					switch(logDestination)
					{
						case "Trace":
							// loggerFileName must be set before the first message of this type is
							// queued. The file path is fixed once the appender is created.
							traceFileAppender = CreateAppender(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, loggerFileName + "_Trace.txt"), LOG_TRACE);
							CreateLogger(traceFileAppender, LOG_TRACE);
							traceLog = LogManager.GetLogger(LOG_TRACE);
							break;
						case "Error":
							errorFileAppender = CreateAppender(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, loggerFileName + "_Error.txt"), LOG_ERROR);
							CreateLogger(errorFileAppender, LOG_ERROR);
							errorLog = LogManager.GetLogger(LOG_ERROR);
							break;
					}
				}
			}
			catch
			{
			}
		}
		
		
		public static void StartLoggingThread()
		{
			Thread logProcessor = new Thread(new ThreadStart(StartLogger));
			logProcessor.Priority=ThreadPriority.Lowest;
			logProcessor.Start();
		}

		/// <summary>
		/// Process the queue and write it out to a file.
		/// </summary>
		private static void StartLogger()
		{
			// An exception drops only the pass it comes in, such as the Dequeue on an empty queue
			// after ShutDownLogger; the loop goes on while IsPolling is set.
			string curMessage=null;
			do
			{
				try
				{
					if(threadSafeMessageQueue.Count==0)
						threadSyncResetEvent.WaitOne();
					
					// Reset runs after the wait and before the dequeue, so a Set from LogMessage
					// that lands after this point still wakes the next WaitOne. A message queued
					// between WaitOne returning and this Reset is still picked up, because the
					// next pass sees a non-zero Count and skips the wait.
					threadSyncResetEvent.Reset();
					curMessage=threadSafeMessageQueue.Dequeue().ToString();
					// Split relies on the message text not containing char 18, since the
					// destination is read from index 1. A message holding that char sends its
					// later text to the wrong destination or to none.
					string[] messageList = curMessage.Split(loggerDelimiter);
					// Runs for every message but sets up each destination only once, so appenders
					// are created lazily on the first message of that type.
					ConfigureLogging(messageList[1]);
			
					switch(messageList[1])
					{
						case "Trace":
							LogEntry(traceLog,LogSettings.Info,messageList[0]);
							break;
						case "Error":
							LogEntry(errorLog,LogSettings.Info,messageList[0]);
							break;
					}


				}
				catch
				{
				}
			}while(IsPolling);
		}

		/// <summary>
		/// Create file appender with the give file name and appender name.
		/// </summary>
		/// <param name="fileName"/>
		/// <param name="appenderName"/>
		/// <returns>FileAppender</returns>
		private static FileAppender CreateAppender(string fileName,string appenderName)
		{
			FileAppender fAppender=new FileAppender();
			//Layout
			PatternLayout ly = new PatternLayout();
			ly.Header = Environment.NewLine + "---Starts Here---" + Environment.NewLine;
			ly.Footer ="---Ends---";
			ly.ConversionPattern = "%d %m%n";
			ly.ActivateOptions();
			fAppender.Layout=ly;
			fAppender.AppendToFile=true;
			fAppender.File=fileName;
			fAppender.Name=appenderName;
			fAppender.ActivateOptions();
			return fAppender;
		}

		/// <summary>
		/// Create File Appender with the given file appender reference, logger name.
		/// </summary>
		/// <param name="fileAppender"/>
		/// <param name="loggerName"/>
		private static void CreateLogger(FileAppender fileAppender,string loggerName)
		{
			// Setting Configured marks the repository as usable without any XML configuration.
			Hierarchy hierarchy=(Hierarchy)LogManager.GetRepository();
			log4net.Repository.Hierarchy.Logger log= (log4net.Repository.Hierarchy.Logger)hierarchy.GetLogger(loggerName);
			log.AddAppender(fileAppender);
			hierarchy.Configured=true;
		}
		
		
		private static string GetDateString()
		{
			string date=DateTime.Today.Day.ToString()+"_";
			date=date+DateTime.Today.Month+"_";
			date=date+DateTime.Today.Year.ToString();
			return date;
		}

		/// <summary>
		/// Closing writes the layout footer. Messages queued afterwards are not written to these
		/// appenders.
		/// Waking the logging thread with IsPolling cleared lets it leave its loop and end.
		/// </summary>
		public static void ShutDownLogger()
		{
			IsPolling=false;
			threadSyncResetEvent.Set();
			if(traceFileAppender!=null)
				traceFileAppender.Close();
			if(errorFileAppender!=null)
				errorFileAppender.Close();
		}
		#endregion

	}
	enum LogSettings : int
	{
		Debug,
		Info,
		Warning,
		Error,
		Fatal
	}
}
