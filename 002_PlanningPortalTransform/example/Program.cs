using System;
using System.Diagnostics;
using System.IO;
using Planning_Portal_Transform;

namespace Planning_Portal_Example
{
	/// <summary>
	/// Does a COM client's part: creates the transform through its COM interface and flattens an
	/// application XML string with a transform database and an output template. The transform's
	/// log lines go to standard error, the flattened XML to standard output.
	/// </summary>
	public class Program
	{
		public static int Main(string[] args)
		{
			if (args.Length != 3)
			{
				Console.Error.WriteLine("usage: Example <application.xml> <transform.db> <template.xml>");
				return 2;
			}
			Trace.Listeners.Add(new TextWriterTraceListener(Console.Error));
			IComTransform transform = new TransformOnly();
			string inputXml = File.ReadAllText(args[0]);
			Console.WriteLine(transform.FlattenXmlString(inputXml, args[1], args[2]));
			return 0;
		}
	}
}
