/*
 * Appends text lines to a file. The file is opened on the first write, and the writer stays open
 * between writes.
 */
using System.IO;

namespace Orbit
{
	public class LogFile
	{
		private string fileName;
		private StreamWriter writer;

		public LogFile()
		{
		}

		public LogFile(string fileName)
		{
			this.fileName = fileName;
		}

		public string FileName
		{
			get
			{
				return fileName;
			}
			set
			{
				// The next Write opens the new file.
				if (writer != null) writer.Close();
				writer = null;
				fileName = value;
			}
		}

		private StreamWriter getWriter()
		{
			if (writer == null)
			{
				writer = File.AppendText(fileName);
			}

			return writer;
		}

		public void Write(string message)
		{
			StreamWriter writer = getWriter();
			writer.WriteLine(message);
			// Flushing after every line puts each message on disk before Write returns, even
			// though the writer stays open.
			writer.Flush();
		}
	}
}
