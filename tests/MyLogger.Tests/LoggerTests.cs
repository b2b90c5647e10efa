using System;
using System.IO;
using System.Threading;
using Xunit;
namespace MyLogger.Tests
{
	public class LoggerTests
	{
		/// <summary>
		/// Polls the file until it holds the expected text or ten seconds pass. The appender holds
		/// the file open, so it is read with FileShare.ReadWrite.
		/// </summary>
		private static string ReadWhenHolds(string path,string expected)
		{
			string text=String.Empty;
			for(int i=0;i<100 && !text.Contains(expected);i++)
			{
				Thread.Sleep(100);
				if(File.Exists(path))
					using(StreamReader reader=new StreamReader(new FileStream(path,FileMode.Open,FileAccess.Read,FileShare.ReadWrite)))
						text=reader.ReadToEnd();
			}
			return text;
		}

		// Logger's state is static and ShutDownLogger can't be undone, so the steps stay in one test.
		[Fact]
		public void MessagesLandInTheirOwnFilesUntilShutDown()
		{
			Logger.loggerFileName="test_"+Guid.NewGuid().ToString("N");
			string tracePath=Path.Combine(AppDomain.CurrentDomain.BaseDirectory,Logger.loggerFileName+"_Trace.txt");
			string errorPath=Path.Combine(AppDomain.CurrentDomain.BaseDirectory,Logger.loggerFileName+"_Error.txt");
			Logger.StartLoggingThread();
			Logger.LogMessage("first trace",Logger.LOG_TRACE);
			Logger.LogMessage("only error",Logger.LOG_ERROR);
			Logger.LogMessage("a warning","Warning");
			Logger.LogMessage("second trace",Logger.LOG_TRACE);

			string trace=ReadWhenHolds(tracePath,"second trace");
			string error=ReadWhenHolds(errorPath,"only error");
			Assert.StartsWith(Environment.NewLine+"---Starts Here---"+Environment.NewLine,trace);
			Assert.Matches(@"\d{4}-\d{2}-\d{2} [\d:,]+ first trace",trace);
			Assert.Contains("second trace",trace);
			Assert.DoesNotContain("only error",trace);
			Assert.StartsWith(Environment.NewLine+"---Starts Here---"+Environment.NewLine,error);
			Assert.DoesNotContain("trace",error);
			Assert.DoesNotContain("a warning",trace+error);

			Logger.ShutDownLogger();
			Assert.EndsWith("---Ends---",ReadWhenHolds(tracePath,"---Ends---"));
			Assert.EndsWith("---Ends---",ReadWhenHolds(errorPath,"---Ends---"));
		}
	}
}
