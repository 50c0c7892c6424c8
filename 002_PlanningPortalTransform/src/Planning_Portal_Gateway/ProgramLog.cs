namespace Planning_Portal_Gateway
{
	/// <summary>
	/// Every method body is empty, so the log calls in XPathQueriesSA record nothing.
	/// </summary>
	public class ProgramLog
	{
		public void saveLogData(string messageType, string messageContent)
		{
		}

		public void saveLogError(string messageContent)
		{
		}

		public ProgramLog()
		{
		}
	}
}
