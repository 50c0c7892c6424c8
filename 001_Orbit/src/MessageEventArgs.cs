/*
 * Carries one text message with an event; without an argument, Message stays null until it is set.
 */
using System;

namespace Orbit
{
	public class MessageEventArgs : EventArgs
	{
		private string message;

		public MessageEventArgs()
		{
		}

		public MessageEventArgs(string message)
		{
			this.message = message;
		}

		public string Message
		{
			get
			{
				return message;
			}
			set
			{
				message = value;
			}
		}
	}
}
