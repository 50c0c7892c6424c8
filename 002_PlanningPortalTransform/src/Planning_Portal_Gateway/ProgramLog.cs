using System.Diagnostics;

namespace Planning_Portal_Gateway
{
	/// <summary>
	/// Records the transform's messages as traces; the library's host decides where they go.
	/// </summary>
	public class ProgramLog
	{
		public void saveLogData(string messageType, string messageContent)
		{
			Trace.WriteLine(messageContent, messageType);
		}

		public void saveLogError(string messageContent)
		{
			Trace.WriteLine(messageContent, "Error");
		}

		public ProgramLog()
		{
		}
	}
}
