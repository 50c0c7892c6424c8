/*
 * Declares a contract, fixed by a COM GUID, for flattening XML from a string or a file through a
 * transform file and an output template.
 */
using System;
using System.Runtime.InteropServices;

namespace Planning_Portal_Transform
{
	[Guid("6220EF7A-82B7-488C-8A14-FD9EA47072FA")]
	public interface IComTransform
	{
		string FlattenXmlString(string inputXml, string transformFile, string outputTemplate);
		string FlattenXmlFromFile(string inputXmlName, string tranformFile, string outputTemplate);
	}
}
