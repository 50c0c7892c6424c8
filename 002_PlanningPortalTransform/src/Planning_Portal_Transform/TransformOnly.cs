/*
 * Flattens an incoming XML document into the tabular layout described by an output template file,
 * exposed to COM through IComTransform. String input is written to a temporary file so that every
 * path runs through DoTransform. DoTransform finds application elements with a stored XPath query,
 * then looks up the transfer tables for each application. For each table it runs the field
 * queries, formats and type-checks the results, fills one row on a fresh copy of the template and
 * merges that table into a combined DataSet, which is serialized back to XML. One XPathQueriesSA
 * instance is shared throughout, and its ppApplicationName and tableName must be set before each
 * LoadData call.
 */
using	System;
using	System.Collections;
using	System.Diagnostics;
using	System.Data;
using	System.Xml;
using	System.IO;
using	System.Runtime.InteropServices;
using Planning_Portal_Gateway;
using Planning_Portal_UI;
using Planning_Portal_Settings;
namespace Planning_Portal_Transform
{
	/// <summary>
	/// The fixed Guid and ProgId give COM clients a stable identity, and ClassInterfaceType.None
	/// exposes the class only through IComTransform.
	/// </summary>
	[Guid("84CB906A-C106-4F8A-863C-CA896B0DE434")]
	[ClassInterface(ClassInterfaceType.None)]
	[ProgId("Synenor.2004.PlanningPortal.TranformOnly")]
	public class TransformOnly : IComTransform
	{
		//
		//TransformOnly attributes
		//
		private ProgramLog progLog = new ProgramLog();
		/// <summary>
		/// Built with the default constructor; only readSetting is used here, to supply the
		/// planning table name, its flag column and the flag value.
		/// </summary>
		private XPathQuerySettings settings = new XPathQuerySettings();
		public TransformOnly()
		{}

		//
		//TransformOnly methods
		//
		public String FlattenXmlString
		(	String	inputXml
		,	String	transformFile
		,	String	outputTemplate)
		{
            // GetTempFileName creates an empty file, and the finally block deletes it even when
            // the transform throws.
            String tempFile = Path.GetTempFileName();
            try
            {
                // The using block closes the writer so the text is flushed and the file released
                // before it is read back.
                using (StreamWriter tempstream = new StreamWriter(tempFile))
                {
                    tempstream.Write(inputXml);
                }
                return FlattenXmlFromFile(tempFile, transformFile, outputTemplate);
            }
            finally
            {
                File.Delete(tempFile);
            }
		}

        public String FlattenXmlFromFile(String inputXmlName, String tranformFile, String outputTemplate)
        {
            XmlDocument outputXml = DoTransform(inputXmlName, tranformFile, outputTemplate);
            // The result is the DataSet's own XML serialization of the merged rows.
            return outputXml.OuterXml;
        }

        /// <summary>
        /// Each application element matched in the input is mapped, table by table, onto a freshly
        /// loaded copy of the output template, and each mapped table's rows are added to the result.
        /// </summary>
        public XmlDocument DoTransform(String xmlFileName, String transformFile, String outputTemplateFileName)
        {
            // Transforms the Incoming xml document into PlanningPortal flat format
            // Returns an XmlDocument containing the new xml data
            XmlDocument			returnXml			= null;
			// This single query object serves every lookup below, so state assigned for one table
			// carries over until it is reassigned.
			XPathQueriesSA		xPathDataSet		= new XPathQueriesSA(transformFile);
			// Gathers the rows of every application and table on the template's schema.
			DataSet				outputDataSet		= new DataSet();
			// ReadSchema loads the template's tables, columns and any rows; Clear then drops the
			// rows but keeps the structure for the merges below.
			outputDataSet.ReadXml(outputTemplateFileName,XmlReadMode.ReadSchema);
			outputDataSet.Clear();
			// Formulate XPATH query based on Root Element name of Incoming Schema
			DataSet				tableDataSet		= new DataSet();
			tableDataSet							= xPathDataSet.dtXPathQuery("", "user:applicationList");
			// Only the first row of the first table is used; if the lookup returns no rows,
			// Rows[0] throws.
			string				xPath				= tableDataSet.Tables[0].Rows[0]["xPath"].ToString();
			string				rootNS				= tableDataSet.Tables[0].Rows[0]["nameSpaces"].ToString();

			// Each matched node is treated as one application.
			XmlNodeList			matchingNodes		= xPathDataSet.XPathQuery(xPath,xmlFileName,rootNS);
			progLog.saveLogData("Information","Number of Appications = "+(matchingNodes.Count).ToString());
            // Process Application datasets
			foreach(XmlNode	incomingApplication in matchingNodes)
			{
				progLog.saveLogData("Information","Begin Processing Application  = "+incomingApplication.Name);
				// Load application dataset definition from definition file
				DataSet				applicationDataSet		= new DataSet();
				applicationDataSet.ReadXml(outputTemplateFileName,XmlReadMode.ReadSchema);
				// The template must carry at least one row in its first table, otherwise
				// processing stops with an exception.
				if(applicationDataSet.Tables[0].Rows.Count<=0)
					throw new ApplicationException("{76CF0A87-94A0-4091-A50A-EA1E6BEC9BA0} Empty output template DataSet");

				// array list for data and column names
				ArrayList []outputDataStructure;					// Array to hold field names and values
				// Names and values are parallel lists, so index i in one pairs with index i in the
				// other. Both are emptied for each transfer table.
				outputDataStructure		= new ArrayList[2];			// field names in first, values in second
				outputDataStructure[0]	= new ArrayList();			// Initialise the arrays
				outputDataStructure[1]	= new ArrayList();
				// Find name of transfer tables
				DataSet				transferTableDataSet	= new DataSet();
				// Transfer tables are looked up by the element's qualified name, including any
				// prefix.
				transferTableDataSet						= xPathDataSet.XPathTransferTables(incomingApplication.Name);
				// Process tables
				foreach(DataRow		tableRow				in transferTableDataSet.Tables[0].Rows)
				{
					DataSet				furnishDataSet		= new DataSet();
					string				tableName			= tableRow["tableName"].ToString();
					outputDataStructure[0].Clear();
					outputDataStructure[1].Clear();
					// Load furnish dataset structure
					furnishDataSet							= new DataSet();
					// The template is reloaded for each table, so any row it carries starts with
					// the template's values as defaults.
					furnishDataSet.ReadXml(outputTemplateFileName,XmlReadMode.ReadSchema);
					xPathDataSet.ppApplicationName			= incomingApplication.Name;
					xPathDataSet.tableName					= tableRow["tableName"].ToString();
					// The two assignments above select which field queries LoadData returns, so
					// they must come first.
					XPathQueriesSA[]	xml				=	xPathDataSet.LoadData();
					foreach(XPathQueriesSA	xPathQuery	in	xml)
					{
						string	ttt						= "RootNS:"+incomingApplication.Name +"/*";
						xPathQuery.xPath				= xPathQuery.xPath.Replace("*",ttt);
						ttt								= "RootNS "+incomingApplication.NamespaceURI .ToString();
						xPathQuery.nameSpaces			= xPathQuery.nameSpaces + " "+ttt;
						if(xPathQuery.condition!="")
						{
							ttt								= "RootNS:"+incomingApplication.Name.ToString()+"/*";
							xPathQuery.condition			= xPathQuery.condition.Replace("*",ttt);
						}
						string	res	= "";		// result variable
						string	stringResult				= "";						
						// When the condition fails, the field is left out entirely, so a template
						// row keeps its existing value for that column.
						if	(xPathDataSet.CheckCondition(xPathQuery.condition,xmlFileName,xPathQuery.nameSpaces))
						{
							// A query can hold several paths, and their results are joined with
							// single spaces: results "12" and "High St" give "12 High St".
							string[]	xpathTokens			= xPathDataSet.splitXPaths(xPathQuery.xPath);
							foreach(string	singleXpath	in xpathTokens)
							{
								// The "user:" prefix is tested on the whole query rather than the
								// current token; it marks a built-in value instead of an XPath.
								if(xPathQuery.xPath.Substring(0,5)!="user:")
								{
									progLog.saveLogData("Information","Execute XPath Query = "+xPathQuery.xPathName);
									res							= xPathDataSet.XPathSingleQuery(singleXpath,xmlFileName,xPathQuery.nameSpaces);
									progLog.saveLogData("Information","Received Value from XPath Query = "+res);
									// Process non-system variables (i.e. xpath calculated values)
									res							= xPathDataSet.ProcessFormat(res,xPathQuery.formatting);
									progLog.saveLogData("Information","Received Value from Process Formatter = "+res);
								}
								else
								{
									string	executable			= xPathQuery.xPath.Substring(5);
								// Only "System.DateTime.Now" is recognised, giving today's short
								// date in the current culture; any other name leaves res empty.
								switch(executable.ToString())
								{
									case "System.DateTime.Now":
									{
									res	= System.DateTime.Now.ToShortDateString();
									break;
									}
								}
								;
							}
								// An empty first result leaves stringResult empty, so the next
								// result starts the value without a leading space.
								if(stringResult!="")
								{
									stringResult				= stringResult+" "+res;
									res							= "";
								}
								else
								{
									stringResult				= res;
									res							= "";
								}
							}
							// check value for length and data type
							switch(furnishDataSet.Tables[tableName].Columns[xPathQuery.fieldName].DataType.ToString())
							{
								case "System.String":
								{
									// An over-long string is cut to the column's MaxLength: with
									// MaxLength 10, "123 High Street" becomes "123 High S".
									if(stringResult.Length>furnishDataSet.Tables[tableName].Columns[xPathQuery.fieldName.ToString()].MaxLength)
									{
										stringResult		= stringResult.Substring(0,furnishDataSet.Tables[tableName].Columns[xPathQuery.fieldName].MaxLength);
										progLog.saveLogData("Transfer Information","Original Value trimmed to - "+stringResult);
									}
									break;
								}
								case "System.DateTime":
								{
									try
									{
									// The parsed value is discarded in this and the numeric cases
									// below; parsing only validates, and a failure blanks the
									// value so it is not written.
									DateTime returnValue	= DateTime.Parse(stringResult);
									}
									catch
									{
										progLog.saveLogData("Transfer Information","Original Value was not a DateTime - "+stringResult+":"+xPathQuery.xPathName.ToString());
										stringResult		= "";
									}
									break;
								}
								case "System.Decimal":
								{
									try
									{
										decimal	returnValue	= decimal.Parse(stringResult);
									}
									catch
									{
										progLog.saveLogData("Transfer Information","Original Value was not a Decimal - "+stringResult+":"+xPathQuery.xPathName.ToString());
										stringResult		= "";
									}
									break;
								}
								case "System.Double":
								{
									try
									{
										double returnValue	= double.Parse(stringResult);
									}
									catch
									{
										progLog.saveLogData("Transfer Information","Original Value was not a Double - "+stringResult+":"+xPathQuery.xPathName.ToString());
										stringResult		= "";
									}
									break;
								}
								case "System.Int":
								{
									try
									{
										double returnValue	= double.Parse(stringResult);
									}
									catch
									{
										progLog.saveLogData("Transfer Information","Original Value was not a Double - "+stringResult+":"+xPathQuery.xPathName.ToString());
										stringResult		= "";
									}
									break;
								}
								case "System.Int32":
								{
									try
									{
										int returnValue		= int.Parse(stringResult);
									}
									catch
									{
										progLog.saveLogData("Transfer Information","Original Value was not a Int32 - "+stringResult+":"+xPathQuery.xPathName.ToString());
										stringResult		= "";
									}
									break;
								}
								case "System.Int16":
								{
									try
									{
										short returnValue	= short.Parse(stringResult);
									}
									catch
									{
										progLog.saveLogData("Transfer Information","Original Value was not a Int16 - "+stringResult+":"+xPathQuery.xPathName.ToString());
										stringResult		= "";
									}
									break;
								}
								case "System.Single":
								{
									try
									{
										float returnValue	= float.Parse(stringResult);
									}
									catch
									{
										progLog.saveLogData("Transfer Information","Original Value was not a Int16 - "+stringResult+":"+xPathQuery.xPathName.ToString());
										stringResult		= "";
									}
									break;
								}
							}
						;	// end switch on field data type
							// Empty values are not recorded, so the column keeps its template
							// value, or stays null on a new row.
							if(stringResult!="")
							{
								outputDataStructure[0].Add(xPathQuery.fieldName);
								outputDataStructure[1].Add(stringResult);
							}
						}		//	end if conditioen true
					}
					// Exactly one row per table per application is written: the template's first
					// row is updated in place if present, otherwise a new row is added.
					if(furnishDataSet.Tables[tableName].Rows.Count>0)
					{
						furnishDataSet.Tables[tableName].Rows[0].BeginEdit();
						for(int i=0;i<outputDataStructure[0].Count;i++)	furnishDataSet.Tables[tableName].Rows[0][outputDataStructure[0][i].ToString()]=outputDataStructure[1][i].ToString();
						// Rows of the planning application table also get the flag column set to
						// the configured flag value.
						if(tableName==settings.readSetting("PlanningApplicationTable"))furnishDataSet.Tables[tableName].Rows[0][settings.readSetting("flagField")]=settings.readSetting("ppFlagValue");
						furnishDataSet.Tables[tableName].Rows[0].EndEdit();
					}
					else
					{
						DataRow	dr							= furnishDataSet.Tables[tableName].NewRow();
						dr.BeginEdit();
						for(int i=0;i<outputDataStructure[0].Count;i++)	dr[outputDataStructure[0][i].ToString()]=outputDataStructure[1][i].ToString();
						if(tableName==settings.readSetting("PlanningApplicationTable"))dr[settings.readSetting("flagField")]=settings.readSetting("ppFlagValue");
						dr.EndEdit();
						furnishDataSet.Tables[tableName].Rows.Add(dr);
					}
					// AcceptChanges commits the edits before the merge. If the table has a primary
					// key, Merge overwrites an existing row with the same key instead of adding a
					// new one.
					furnishDataSet.AcceptChanges();
					outputDataSet.Merge(furnishDataSet.Tables[tableName]);
				}
			}
			// With no application or no transfer table the result holds no rows.
			returnXml								= new XmlDocument();
			MemoryStream	memStream				= new MemoryStream();		// Intermediate store for Transformed XML
			outputDataSet.WriteXml(memStream);
			memStream.Flush();
			// The stream must be rewound to the start; otherwise Load would begin reading at the
			// end of the written data.
			memStream.Seek(0,SeekOrigin.Begin);
			returnXml.Load(memStream);
			memStream.Close();
			return returnXml;
        }

	}
}
