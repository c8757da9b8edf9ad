// Stand-in for the outside Bravemex.Shared library (logging, application path, helpers), which
// can't be had. Only the members that Engine.MultiThreading calls, doing the real work.
using System;
using System.IO;
using System.Text;
using System.Xml.Serialization;
using Newtonsoft.Json;

namespace Bravemex.Shared
{
	public enum LoggerLevel
	{
		DEBUG,
		INFO,
		WARNING,
		ERROR
	}

	public class FileLoggerSettings
	{
		public string AppFolder;
		public bool AsynchronousWriting;
		public int MaxLineCount;
		public int PageFilterCount;
		public LoggerLevel LogLevel;
		/// <summary>
		/// A {0} in the name is filled with the date.
		/// </summary>
		public string FileName;
	}

	/// <summary>
	/// Writes log lines to AppFolder + FileName. Lines below LogLevel are dropped.
	/// </summary>
	public static class FileLogger
	{
		private static readonly object syncRoot = new object();
		private static FileLoggerSettings settings;
		private static StreamWriter writer;

		public static void SetSettings(FileLoggerSettings fileLoggerSettings)
		{
			lock (syncRoot)
			{
				Dispose();
				settings = fileLoggerSettings;
			}
		}

		public static void WriteInfo(string message)
		{
			Write(LoggerLevel.INFO, message);
		}

		public static void WriteError(string message)
		{
			Write(LoggerLevel.ERROR, message);
		}

		private static void Write(LoggerLevel level, string message)
		{
			lock (syncRoot)
			{
				if (settings == null || level < settings.LogLevel)
				{
					return;
				}
				if (writer == null)
				{
					string path = Path.Combine(settings.AppFolder, string.Format(settings.FileName, DateTime.Now.ToString("yyyy-MM-dd")).TrimStart('/', '\\'));
					Directory.CreateDirectory(Path.GetDirectoryName(path));
					writer = new StreamWriter(path, true, Encoding.UTF8) { AutoFlush = !settings.AsynchronousWriting };
				}
				writer.WriteLine("{0:yyyy-MM-dd HH:mm:ss.fff} {1} {2}", DateTime.Now, level, message);
			}
		}

		/// <summary>
		/// Flushes and closes the log file; the next line opens it again.
		/// </summary>
		public static void Dispose()
		{
			lock (syncRoot)
			{
				if (writer != null)
				{
					writer.Dispose();
					writer = null;
				}
			}
		}
	}

	public class EnginePart
	{
		public static readonly EnginePart Instance = new EnginePart();

		/// <summary>
		/// The application's folder, ending with a separator.
		/// </summary>
		public string AppPath
		{
			get { return AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/', '\\') + Path.DirectorySeparatorChar; }
		}
	}

	public static class ExceptionHelper
	{
		public static string ExceptionDetailsAsString(Exception ex, bool withStackTrace, bool withInnerExceptions)
		{
			StringBuilder text = new StringBuilder();
			for (Exception e = ex; e != null; e = withInnerExceptions ? e.InnerException : null)
			{
				text.Append(e.GetType().FullName).Append(": ").Append(e.Message);
				if (withStackTrace && e.StackTrace != null)
				{
					text.AppendLine().Append(e.StackTrace);
				}
				text.AppendLine();
			}
			return text.ToString();
		}
	}

	public static class XmlHelper
	{
		public static string XmlSerializeToString<T>(T value)
		{
			using (StringWriter writer = new StringWriter())
			{
				new XmlSerializer(typeof(T)).Serialize(writer, value);
				return writer.ToString();
			}
		}

		public static T XmlDeserializeFromString<T>(string xml)
		{
			using (StringReader reader = new StringReader(xml))
			{
				return (T)new XmlSerializer(typeof(T)).Deserialize(reader);
			}
		}
	}

	public static class EngineJsonSerializer
	{
		public static string Serialize(object value)
		{
			return JsonConvert.SerializeObject(value);
		}
	}
}
