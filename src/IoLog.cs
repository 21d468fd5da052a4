using System;
using System.Diagnostics;
using System.IO;

namespace Agilent.TMFramework.Connectivity
{
	/// <summary>
	/// The program's log. Every entry goes to Trace; errors also go to standard error. When
	/// LogFile is set (or the environment variable IOCONFIG_LOG names a file) entries are appended
	/// to that file as well. Indent/Unindent nest the entries of one operation.
	/// </summary>
	public static class IoLog
	{
		private static readonly object s_lock = new object();
		private static int s_indent;
		private static string s_logFile = Environment.GetEnvironmentVariable("IOCONFIG_LOG");

		/// <summary>
		/// The file entries are appended to; null or empty for none.
		/// </summary>
		public static string LogFile
		{
			get { return s_logFile; }
			set { s_logFile = value; }
		}

		/// <summary>
		/// Logs an informational message.
		/// </summary>
		/// <param name="text">The message.</param>
		/// <param name="source">Where it comes from (class.method or a short caption).</param>
		public static void Message(string text, string source)
		{
			Write("MSG", text, source);
		}

		/// <summary>
		/// Logs an error.
		/// </summary>
		/// <param name="text">The error text.</param>
		/// <param name="source">Where it comes from.</param>
		public static void Error(string text, string source)
		{
			string line = Write("ERR", text, source);
			try
			{
				Console.Error.WriteLine(line);
			}
			catch (IOException)
			{
			}
		}

		/// <summary>
		/// Indents the following entries one level.
		/// </summary>
		public static void Indent()
		{
			lock (s_lock)
			{
				s_indent++;
			}
		}

		/// <summary>
		/// Undoes one Indent; never goes below no indent.
		/// </summary>
		public static void Unindent()
		{
			lock (s_lock)
			{
				if (s_indent > 0)
				{
					s_indent--;
				}
			}
		}

		private static string Write(string kind, string text, string source)
		{
			string line;
			lock (s_lock)
			{
				line = string.Format("{0:yyyy-MM-dd HH:mm:ss.fff} {1} {2}[{3}] {4}", DateTime.Now, kind,
					new string(' ', 2 * s_indent), source, text);
				if (!string.IsNullOrEmpty(s_logFile))
				{
					try
					{
						File.AppendAllText(s_logFile, line + Environment.NewLine);
					}
					catch (Exception e)
					{
						Trace.WriteLine(string.Format("IoLog: cannot write {0}: {1}", s_logFile, e.Message));
					}
				}
			}
			Trace.WriteLine(line);
			return line;
		}
	}
}
