/*
 * Runs namespace-aware XPath queries against XML files or nodes, and reads stored query
 * definitions from an OLE DB table whose name comes from the "xPathTable" setting. Namespace lists
 * are strings of space-separated prefix and URI pairs, which every query method parses the same
 * way into an XmlNamespaceManager. XPathQuery and the methods that read stored rows pass
 * namespaces, XPaths and conditions through UpgradeFor2003Schema when upgradedSchemas is set,
 * while XPathSingleQuery and CheckCondition pass false and use their arguments unchanged. Query
 * failures are rethrown as plain Exceptions carrying chained messages; database failures are
 * logged and then rethrown.
 */
using System;
using Planning_Portal_Settings;
using System.Xml;
using System.Xml.Xsl;
using System.Data.SqlClient;
using System.Data;
using System.Data.OleDb;
using System.Collections;
using System.IO;
using Synenor.Cynoren.Xpath;
using Planning_Portal_Gateway;
namespace Planning_Portal_UI
{
	public class XPathQueriesSA
	{
		/// <summary>
		/// Kept so that LoadData() can build each result instance from the same transform, and so
		/// with the same settings.
		/// </summary>
		private string transformDocument;
		private ProgramLog progLog;
		private XPathQuerySettings settings = new XPathQuerySettings();
		/// <summary>
		/// Set to true, so stored namespaces, XPaths and conditions are rewritten for the 2003
		/// schemas; XPathSingleQuery and CheckCondition never read it.
		/// </summary>
		private bool upgradedSchemas = true;

		/// <summary>
		/// These public fields hold one loaded row after LoadData(int), and they act as filters for
		/// LoadData(), where 0 and empty strings mean no filter.
		/// </summary>
		public int xPathID = 0;
		public string xPathName = "";
		public string ppApplicationName = "";
		public string tableName = "";
		public string fieldName = "";
		public string xPath = "";
		public string nameSpaces = "";
		public string condition = "";
		public string formatting = "";
		
		public XPathQueriesSA(string transform)
		{
			transformDocument = transform;
			// The settings built from the transform supply the table name and the connection
			// string that every database method uses.
			settings = new XPathQuerySettings(transform);
			progLog = new ProgramLog();
		}

		/// <summary>
		/// Returns the InnerText of the first node that matches in the file, or an empty string
		/// when nothing matches; the false flags return the namespaces and the path unchanged.
		/// </summary>
		public string XPathSingleQuery(string _xPath, string fileLocation, string _nameSpaces)
		{
			try
			{
				XmlDocument xDoc = new XmlDocument();
				xDoc.Load(fileLocation);

				string nameSpaces = UpgradeFor2003Schema.ModifyNamespacesString(_nameSpaces, false);
				string xPath = UpgradeFor2003Schema.ModifyXpathString(_xPath, nameSpaces, false);

				// Add a name table into the document
				XmlNamespaceManager nsmgr = new XmlNamespaceManager(xDoc.NameTable);

				// Add namespace declaration to the manager
				string xPathNamespace = "";
				string xPathNamespaceURI = "";
				// Characters before a space form the prefix, and the characters after it, up to
				// the next space, form the URI. For "A u1 B u2", q=1 finds a space, u1 is read up
				// to index 4, (A, u1) is added, and the outer q++ then moves to B. A final prefix
				// with no space after it is never added, and an empty string adds no namespaces.
				for(int q = 0;q < nameSpaces.Length;q++)
				{
					if (nameSpaces.Substring(q, 1) == " ")
					{
						// Steps past the separating space so that it does not become part of the
						// URI.
						q ++;
						for(; q < nameSpaces.Length; q++)
						{
							if (nameSpaces.Substring(q, 1) == " ") break; 
							xPathNamespaceURI += nameSpaces.Substring(q, 1);
						}

						nsmgr.AddNamespace(xPathNamespace, xPathNamespaceURI);
						xPathNamespace = "";
						xPathNamespaceURI = "";
					}
					else
						xPathNamespace += nameSpaces.Substring(q, 1);
				}
						
				// Parse the xPath string 
				XmlNodeList xPathNodes = xDoc.SelectNodes(xPath, nsmgr);
				
				// check your xpath to the xml
				string elementValue = "";
				// Only the first match counts; any later matches are ignored.
				if (xPathNodes.Count > 0) 
					elementValue += xPathNodes[0].InnerText.ToString();
				
				// return the result
				return(elementValue);

			} 
			catch ( XmlException xe )
			{
				// Each handler throws a new plain Exception without an InnerException, so callers
				// can tell the cause only from the message prefix.
				throw new Exception("ERROR: XML Parse error occured because " + PrintError( xe, null ));
			}
			catch ( FileNotFoundException fe )
			{
				throw new Exception("ERROR: " + PrintError(fe, null));
			}
			catch ( System.Xml.XPath.XPathException xXPPe )
			{
				throw new Exception("ERROR: The following error occured while querying the document: " + PrintError(xXPPe, null));
			}
			catch ( Exception e )
			{
				throw new Exception("UNEXPECTED ERROR" + PrintError(e, null));
			}
		}
		
		/// <summary>
		/// Joins the message of e and of every inner exception, outermost first, with no separator;
		/// errStr starts as null, which string concatenation treats as empty. An outer "Bad file"
		/// wrapping "Not found" gives "Bad fileNot found".
		/// </summary>
		private static string PrintError(Exception e, string errStr) 
		{ 
			if(e == null) 
				return errStr;
			return PrintError(e.InnerException, errStr + e.Message);
		}

		/// <summary>
		/// Returns all matches under baseNode. Unlike XPathSingleQuery, it upgrades the namespaces
		/// and the path when upgradedSchemas is set, and it builds the manager on a fresh NameTable
		/// because no document is loaded here.
		/// </summary>
		public XmlNodeList XPathQuery(string _xPath, XmlNode baseNode, string _nameSpaces)
		{
			try
			{
				// The namespace string is upgraded first, because ModifyXpathString rewrites
				// prefixes by comparing them with its URIs.
				string nameSpaces = UpgradeFor2003Schema.ModifyNamespacesString(_nameSpaces, this.upgradedSchemas);
				string xPath = UpgradeFor2003Schema.ModifyXpathString(_xPath, nameSpaces, this.upgradedSchemas);

				// Add a name table into the document
				XmlNamespaceManager nsmgr = new XmlNamespaceManager(new NameTable());

				// Add namespace declaration to the manager
				string xPathNamespace = "";
				string xPathNamespaceURI = "";
				for(int q = 0;q < nameSpaces.Length;q++)
				{
					if (nameSpaces.Substring(q, 1) == " ")
					{
						q ++;
						for(; q < nameSpaces.Length; q++)
						{
							if (nameSpaces.Substring(q, 1) == " ") break; 
							xPathNamespaceURI += nameSpaces.Substring(q, 1);
						}

						nsmgr.AddNamespace(xPathNamespace, xPathNamespaceURI);
						xPathNamespace = "";
						xPathNamespaceURI = "";
					}
					else
						xPathNamespace += nameSpaces.Substring(q, 1);
				}
						
				// Parse the xPath string 
				XmlNodeList xPathNodes = baseNode.SelectNodes(xPath, nsmgr);
				
				// return the result
				return(xPathNodes);

			} 
			catch ( XmlException xe )
			{
				throw new Exception("ERROR: XML Parse error occured because " + PrintError( xe, null ));
			}
			catch ( FileNotFoundException fe )
			{
				throw new Exception("ERROR: " + PrintError(fe, null));
			}
			catch ( System.Xml.XPath.XPathException xXPPe )
			{
				throw new Exception("ERROR: The following error occured while querying the document: " + PrintError(xXPPe, null));
			}
			catch ( Exception e )
			{
				throw new Exception("UNEXPECTED ERROR" + PrintError(e, null));
			}
		}

		/// <summary>
		/// Works like the node overload, but it loads the file first and builds the manager on the
		/// document's own name table.
		/// </summary>
		public XmlNodeList XPathQuery(string _xPath, string fileName, string _nameSpaces)
		{
			try
			{
				XmlDocument xDoc = new XmlDocument();
				xDoc.Load(fileName);

				string nameSpaces = UpgradeFor2003Schema.ModifyNamespacesString(_nameSpaces, this.upgradedSchemas);
				string xPath = UpgradeFor2003Schema.ModifyXpathString(_xPath, nameSpaces, this.upgradedSchemas);

				// Add a name table into the document
				XmlNamespaceManager nsmgr = new XmlNamespaceManager(xDoc.NameTable);

				// Add namespace declaration to the manager
				string xPathNamespace = "";
				string xPathNamespaceURI = "";
				for(int q = 0;q < nameSpaces.Length;q++)
				{
					if (nameSpaces.Substring(q, 1) == " ")
					{
						q ++;
						for(; q < nameSpaces.Length; q++)
						{
							if (nameSpaces.Substring(q, 1) == " ") break; 
							xPathNamespaceURI += nameSpaces.Substring(q, 1);
						}

						nsmgr.AddNamespace(xPathNamespace, xPathNamespaceURI);
						xPathNamespace = "";
						xPathNamespaceURI = "";
					}
					else
						xPathNamespace += nameSpaces.Substring(q, 1);
				}
						
				// Parse the xPath string 
				XmlNodeList xPathNodes = xDoc.SelectNodes(xPath, nsmgr);
				
				// return the result
				return(xPathNodes);

			} 
			catch ( XmlException xe )
			{
				throw new Exception("ERROR: XML Parse error occured because " + PrintError( xe, null ));
			}
			catch ( FileNotFoundException fe )
			{
				throw new Exception("ERROR: " + PrintError(fe, null));
			}
			catch ( System.Xml.XPath.XPathException xXPPe )
			{
				throw new Exception("ERROR: The following error occured while querying the document: " + PrintError(xXPPe, null));
			}
			catch ( Exception e )
			{
				throw new Exception("UNEXPECTED ERROR" + PrintError(e, null));
			}
		}

		/// <summary>
		/// Reads the first row whose fieldName matches and returns {upgraded XPath, upgraded
		/// namespace string}. With no matching row, Rows[0] throws, and the error is logged and
		/// rethrown.
		/// </summary>
		public string[] dtXPathQuery(string fieldName)
		{
			string[] xPathQuery = null;
			// get the connection string and sqlcommand string 
			OleDbDataAdapter myCommand = new OleDbDataAdapter();
			DataSet xPathTable = new DataSet();

			string xTab = settings.readSetting("xPathTable");
			// OLE DB binds ? placeholders by position, not by the names given to AddWithValue, so
			// here and below parameters must be added in placeholder order.
			string mySelectQuery = "Select * from " + xTab + " Where fieldName = ?";

			// connection objects and dataadapter 

			try
			{
				OleDbConnection myConnection = new OleDbConnection(settings.connectionString);
				OleDbCommand selectCommand = new OleDbCommand(mySelectQuery, myConnection);
				selectCommand.Parameters.AddWithValue("@fieldName", fieldName ?? "");
				myCommand = new OleDbDataAdapter(selectCommand);
				xPathTable = new DataSet();
				((OleDbDataAdapter)myCommand).Fill(xPathTable,xTab);
				myCommand.FillSchema(xPathTable, System.Data.SchemaType.Source);
				myConnection.Close();
				
				if(xPathTable.Tables[xTab].Rows.Count >= 0)
				{
					xPathQuery = new string[2];
					// Element 1 holds the upgraded namespace string, whose URIs the XPath in
					// element 0 was rewritten against.
					string modifiedNamespacesString1 = UpgradeFor2003Schema.ModifyNamespacesString((string)(xPathTable.Tables[xTab].Rows[0]["Namespaces"]), upgradedSchemas);
					xPathQuery[0] = UpgradeFor2003Schema.ModifyXpathString( (string)(xPathTable.Tables[xTab].Rows[0]["XPath"]), modifiedNamespacesString1, upgradedSchemas);
					xPathQuery[1] = modifiedNamespacesString1;
				}
			
			}
			catch (Exception e)
			{
				// The full exception text, including the stack trace, is traced before the
				// rethrow.
				progLog.saveLogError(e.ToString());
				throw e;
			}
			return(xPathQuery);
		}

		/// <summary>
		/// Returns every row for XPathName, narrowed to fieldName unless that is empty, ordered by
		/// TableName then FieldName. The values come back raw, without the 2003 upgrade, and errors
		/// are not caught or logged here.
		/// </summary>
		public DataSet dtXPathQuery(string fieldName, string XPathName)
		{
			// get the connection string and sqlcommand string 
			OleDbDataAdapter myCommand = new OleDbDataAdapter();
			DataSet xPathTable = new DataSet();

			string xTab = settings.readSetting("xPathTable");
			string mySelectQuery = ""; 
			if (fieldName == "")
				mySelectQuery = "Select * from " + xTab + " Where XpathName = ? order by TableName, FieldName"; 
			else mySelectQuery = "Select * from " + xTab + " Where XpathName = ? and FieldName = ? order by TableName, FieldName"; 

			// connection objects and dataadapter 
			
			OleDbConnection myConnection = new OleDbConnection(settings.connectionString);
			OleDbCommand selectCommand = new OleDbCommand(mySelectQuery, myConnection);
			// XPathName is added before FieldName to match the placeholder order in both forms of
			// the query. A null fieldName picks the two-placeholder form and is sent as "".
			selectCommand.Parameters.AddWithValue("@XPathName", XPathName ?? "");
			if (fieldName != "")
				selectCommand.Parameters.AddWithValue("@FieldName", fieldName ?? "");
			myCommand = new OleDbDataAdapter(selectCommand);
			xPathTable = new DataSet();
			((OleDbDataAdapter)myCommand).Fill(xPathTable,xTab);
			myCommand.FillSchema(xPathTable, System.Data.SchemaType.Source);
			myConnection.Close();
			
			return(xPathTable);
		}

		/// <summary>
		/// Lists the distinct non-empty TableName values for the application, including rows marked
		/// '*', which apply to every application.
		/// </summary>
		public DataSet XPathTransferTables(string PPApplicationName)
		{
			// get the connection string and sqlcommand string 
			OleDbDataAdapter myCommand = new OleDbDataAdapter();
			DataSet xPathTable = new DataSet();

			string xTab = settings.readSetting("xPathTable");
			string mySelectQuery = "Select Distinct TableName from " + xTab + " Where (PPApplicationName = ? OR PPApplicationName = '*') AND not (TableName is null or TableName = '') order by TableName";

			// connection objects and dataadapter 
			
			OleDbConnection myConnection = new OleDbConnection(settings.connectionString);
			OleDbCommand selectCommand = new OleDbCommand(mySelectQuery, myConnection);
			selectCommand.Parameters.AddWithValue("@PPApplicationName", PPApplicationName ?? "");
			myCommand = new OleDbDataAdapter(selectCommand);
			xPathTable = new DataSet();
			((OleDbDataAdapter)myCommand).Fill(xPathTable,xTab);
			myCommand.FillSchema(xPathTable, System.Data.SchemaType.Source);
			myConnection.Close();
			
			return(xPathTable);
		}
		
		/// <summary>
		/// Always throws ApplicationException, so rows cannot be written back through this class.
		/// </summary>
		public void SaveData()
		{
			throw new System.ApplicationException("{5CBC5497-0C7B-489F-A73E-C0FF21EA3A96} SaveData() method is not in operation");
		}

		/// <summary>
		/// Copies the row with the given ID into this instance's fields. The namespaces are
		/// upgraded first, so that the XPath and the condition are rewritten against them. Columns
		/// are cast without DBNull checks, so a null column or a missing row throws, and the error
		/// is logged and rethrown.
		/// </summary>
		public void LoadData(int xPathID)
		{
			// get the connection string and sqlcommand string 
			OleDbDataAdapter myCommand = new OleDbDataAdapter();
			DataSet xPathTable = new DataSet();

			string xTab = settings.readSetting("xPathTable");
			string mySelectQuery = "Select * from " + xTab + " Where xPathID = ?";

			// connection objects and dataadapter 
			
			try
			{
				OleDbConnection myConnection = new OleDbConnection(settings.connectionString);
				OleDbCommand selectCommand = new OleDbCommand(mySelectQuery, myConnection);
				selectCommand.Parameters.AddWithValue("@xPathID", xPathID.ToString());
				myCommand = new OleDbDataAdapter(selectCommand);
				xPathTable = new DataSet();
				((OleDbDataAdapter)myCommand).Fill(xPathTable,xTab);
				myCommand.FillSchema(xPathTable, System.Data.SchemaType.Source);
				myConnection.Close();

				if(xPathTable.Tables[xTab].Rows.Count >= 0)
				{
					this.xPathID = (int)xPathTable.Tables[xTab].Rows[0]["xPathID"];
					this.xPathName = (string)xPathTable.Tables[xTab].Rows[0]["xPathName"];
					this.ppApplicationName = (string)xPathTable.Tables[xTab].Rows[0]["ppApplicationName"];
					this.tableName = (string)xPathTable.Tables[xTab].Rows[0]["tableName"];
					this.fieldName = (string)xPathTable.Tables[xTab].Rows[0]["fieldName"];
					this.nameSpaces = UpgradeFor2003Schema.ModifyNamespacesString((string)xPathTable.Tables[xTab].Rows[0]["nameSpaces"], upgradedSchemas);
					this.xPath = UpgradeFor2003Schema.ModifyXpathString((string)xPathTable.Tables[xTab].Rows[0]["xPath"], this.nameSpaces, upgradedSchemas);
					this.condition = UpgradeFor2003Schema.ModifyConditionString((string)xPathTable.Tables[xTab].Rows[0]["condition"], nameSpaces, upgradedSchemas);
					this.formatting = (string)xPathTable.Tables[xTab].Rows[0]["formatting"];
				
				} 
			}
			catch (Exception e)
			{
				progLog.saveLogError(e.ToString());
				throw e;
			}
		}	
		
		/// <summary>
		/// Query by example: each field that is set adds one AND clause and one parameter, and each
		/// returned row becomes a new instance built from the same transform. With xPathName "X"
		/// and tableName "T", the SQL ends "Where 1=1  and xPathName = ? and tableName = ?", with
		/// the values X then T.
		/// </summary>
		public XPathQueriesSA[] LoadData()
		{
			XPathQueriesSA[] x = null;
			// get the connection string and sqlcommand string 
			OleDbDataAdapter myCommand = new OleDbDataAdapter();
			DataSet xPathTable = new DataSet();

			string xTab = settings.readSetting("xPathTable");
				
			// 1=1 lets every optional clause begin with "and", whichever filters are set.
			string mySelectQuery = "Select * from " + xTab + " Where 1=1 ";
			ArrayList queryValues = new ArrayList();
			if (xPathID != 0)
			{
				mySelectQuery += " and xPathID = ?";
				queryValues.Add(xPathID.ToString());
			}
			if(xPathName != "")
			{
				mySelectQuery += " and xPathName = ?";
				// A null field is not equal to "", so it still adds a clause, which is then
				// matched against an empty string.
				queryValues.Add(xPathName ?? "");
			}
			if(ppApplicationName != "")
			{
				// Rows marked '*' match any application name.
				mySelectQuery += " and (ppApplicationName = ? or ppApplicationName = '*')";
				queryValues.Add(ppApplicationName ?? "");
			}
			if(tableName != "")
			{
				mySelectQuery += " and tableName = ?";
				queryValues.Add(tableName ?? "");
			}
			if(fieldName != "")
			{
				mySelectQuery += " and fieldName = ?";
				queryValues.Add(fieldName ?? "");
			}
			if(xPath != "")
			{
				mySelectQuery += " and xPath = ?";
				queryValues.Add(xPath ?? "");
			}
			if(nameSpaces != "")
			{
				mySelectQuery += " and nameSpaces = ?";
				queryValues.Add(nameSpaces ?? "");
			}
			if(condition != "")
			{
				mySelectQuery += " and condition = ?";
				queryValues.Add(condition ?? "");
			}
			if(formatting != "")
			{
				mySelectQuery += " and formatting = ?";
				queryValues.Add(formatting ?? "");
			}

			// connection objects and dataadapter 
			
			try
			{
				OleDbConnection myConnection = new OleDbConnection(settings.connectionString);
				OleDbCommand selectCommand = new OleDbCommand(mySelectQuery, myConnection);
				// The names @p0, @p1 and so on are only labels; binding follows the order of the
				// values, which matches the order in which the clauses were appended.
				for (int p = 0; p < queryValues.Count; p++)
					selectCommand.Parameters.AddWithValue("@p" + p, (string)queryValues[p]);
				myCommand = new OleDbDataAdapter(selectCommand);
				xPathTable = new DataSet();
				((OleDbDataAdapter)myCommand).Fill(xPathTable,xTab);
				myCommand.FillSchema(xPathTable, System.Data.SchemaType.Source);
				myConnection.Close();
				
				if(xPathTable.Tables[xTab].Rows.Count >= 0)
				{
					// An empty result gives an empty array, not null.
					x = new XPathQueriesSA[xPathTable.Tables[xTab].Rows.Count];
					for (int i = 0; i < xPathTable.Tables[xTab].Rows.Count; i++)
					{
						x[i] = new XPathQueriesSA(transformDocument);
						// xPathID, xPathName and ppApplicationName are cast without DBNull checks;
						// the other columns keep their empty defaults when they are null.
						x[i].xPathID = (int)xPathTable.Tables[xTab].Rows[i]["xPathID"];
						x[i].xPathName = (string)xPathTable.Tables[xTab].Rows[i]["xPathName"];
						x[i].ppApplicationName = (string)xPathTable.Tables[xTab].Rows[i]["ppApplicationName"];
						if (xPathTable.Tables[xTab].Rows[i]["tableName"] != System.DBNull.Value)
							x[i].tableName = (string)xPathTable.Tables[xTab].Rows[i]["tableName"];
						if (xPathTable.Tables[xTab].Rows[i]["fieldName"] != System.DBNull.Value)
							x[i].fieldName = (string)xPathTable.Tables[xTab].Rows[i]["fieldName"];
						if (xPathTable.Tables[xTab].Rows[i]["nameSpaces"] != System.DBNull.Value)
							x[i].nameSpaces = UpgradeFor2003Schema.ModifyNamespacesString((string)xPathTable.Tables[xTab].Rows[i]["nameSpaces"], upgradedSchemas);
						if (xPathTable.Tables[xTab].Rows[i]["xPath"] != System.DBNull.Value)
							x[i].xPath = UpgradeFor2003Schema.ModifyXpathString((string)xPathTable.Tables[xTab].Rows[i]["xPath"], x[i].nameSpaces, upgradedSchemas);
						if (xPathTable.Tables[xTab].Rows[i]["condition"] != System.DBNull.Value)
							x[i].condition = UpgradeFor2003Schema.ModifyConditionString((string)xPathTable.Tables[xTab].Rows[i]["condition"], x[i].nameSpaces, upgradedSchemas);
						if (xPathTable.Tables[xTab].Rows[i]["formatting"] != System.DBNull.Value)
							x[i].formatting = (string)xPathTable.Tables[xTab].Rows[i]["formatting"];
					}
				}
			}
			catch (Exception e)
			{
				progLog.saveLogError(e.ToString());
				throw e;
			}
			return(x);
		}
		
		/// <summary>
		/// Checks a condition of the form if(&lt;xpath&gt; &lt;op&gt; &lt;value&gt;) against the
		/// file. An empty condition passes, one that does not start with "if" fails, and only ==
		/// and != can pass. No upgrade is applied.
		/// </summary>
		public bool CheckCondition(string _Condition, string fileLocation, string _NameSpaces)
		{
			// check if there are namespaces formatting issues with the 2003 schema upgrade 
			string nameSpaces = UpgradeFor2003Schema.ModifyNamespacesString(_NameSpaces, false);
			string condition = UpgradeFor2003Schema.ModifyConditionString(_Condition, nameSpaces, false);
			
			bool conditionPass = false;
			if(condition == "") 
			{
				conditionPass = true;
				return(conditionPass);
			}
			if(condition.Substring(0,2) == "if")
			{
				// For "if(//A:S == V)", the first space after index 3 is at 8, so xPath is the 5
				// characters from index 3, "//A:S". The operator is the 2 characters after the
				// first space, "==". rValue starts 3 past the operator, at 12, and drops the last
				// character, giving "V". The XPath can hold no spaces, and single spaces are
				// needed around the operator.
				int endXPath = condition.IndexOf(" ", 3) - 3;
				String xPath = condition.Substring(3, endXPath);

				string opperator = condition.Substring(condition.IndexOf(" ") + 1, 2);

				int endRValue = condition.IndexOf(opperator)+3;
				endXPath = condition.Length - endRValue - 1;
				string rValue = condition.Substring(endRValue, endXPath);

				/* if the right-side value is an xpath then read its value 
				 * from the same document */
				if(rValue.Substring(0,2) == "//")
				{
					// A right value that starts with // is itself an XPath, so it is replaced by
					// the text of its first match in the same file, or by "" if nothing matches.
					string tempString = XPathSingleQuery(rValue, fileLocation, nameSpaces);
					rValue = tempString;
				}

				// Check Case XPath and Variable Pairs
				XmlDocument xDoc = new XmlDocument();
				xDoc.Load(fileLocation);

				// Add a name table into the document
				XmlNamespaceManager nsmgr = new XmlNamespaceManager(xDoc.NameTable);

				// Add namespace declaration to the manager
				String xPathNamespace = "";
				String xPathNamespaceURI = "";
				for(int q = 0;q < nameSpaces.Length;q++)
				{
					if (nameSpaces.Substring(q, 1) == " ")
					{
						q ++;
						for(; q < nameSpaces.Length; q++)
						{
							if (nameSpaces.Substring(q, 1) == " ") break; 
							xPathNamespaceURI += nameSpaces.Substring(q, 1);
						}

						nsmgr.AddNamespace(xPathNamespace, xPathNamespaceURI);
						xPathNamespace = "";
						xPathNamespaceURI = "";
					}
					else
						xPathNamespace += nameSpaces.Substring(q, 1);
				}
						
				// Parse the xPath string 
				XmlNodeList xPathNodes = xDoc.SelectNodes(xPath, nsmgr);
				
				// check your xpath to the xml
				if (xPathNodes.Count > 0)
				{
					// With a match, the first node's text is compared as a plain string: text "V"
					// passes == V and fails != V.
					switch(opperator.ToString())
					{
						case "==":
							if(xPathNodes[0].InnerText.ToString() == rValue)
								conditionPass = true;
							break;
						case "!=":
							if(xPathNodes[0].InnerText.ToString() != rValue)
								conditionPass = true;
							break;
					}
				}
				else
				{
					// With no match, the literal value "null" stands for the missing node: !=
					// passes for any value except null, and == passes only for null.
					if(opperator.ToString() == "!=")
					{
						if(rValue == "null")
							conditionPass = false;
						else conditionPass = true;
					}
					if(opperator.ToString() == "==" && rValue == "null")
						conditionPass = true;
				}
			}
			return(conditionPass);
		}


		/* this process will read the application schema file and take out the 
		 * application types to display in the application types dropdown list */
		public ArrayList PPAppTypes(string FileName)
		{
			// Each child of the root ApplicationsType element becomes a "name namespaceURI"
			// string, so a child <Householder xmlns="u"> gives "Householder u". The manager holds
			// no prefixes, so the path matches only a root element in no namespace; otherwise the
			// list is empty.
			ArrayList PPType = new ArrayList();
			XmlDocument xDoc = new XmlDocument();
			xDoc.Load(FileName);

			// Add a name table into the document
			XmlNamespaceManager nsmgr = new XmlNamespaceManager(xDoc.NameTable);
						
			// Parse the xPath string 
			XmlNodeList xPathNodes = xDoc.SelectNodes("/ApplicationsType/*", nsmgr);
			
			for(int d = 0;d < xPathNodes.Count;d++)
			{
				PPType.Add(xPathNodes[d].Name.ToString()+" "+xPathNodes[d].NamespaceURI.ToString());
			}
			return(PPType);
		}
		
		public string[] splitXPaths(string XPath) 
		{
			// this is an attampt to provide a multiple xpaths for each xml element
			string xpath = XPath;
			// A string with no '+' gives a one-element array, and adjacent or edge '+' characters
			// give empty entries: "a+b" gives ["a", "b"].
			string[] xpathArray = xpath.Split(new char[]{'+'});
			return xpathArray;
		}
		
		/// <summary>
		/// Applies the ';'-separated options NOSPACE, UPPERCASE and LOWERCASE in the order they are
		/// listed, ignoring unknown items. It then removes newline characters, collapses each run
		/// of spaces to one, and trims the result.
		/// </summary>
		public string ProcessFormat(string XPathRecivedValue, string Formatting)
		{
			string xFormatting = Formatting;
			string[] xFormattingArray = xFormatting.Split(new char[]{';'});
			foreach( string formatItem in xFormattingArray)
			{
				switch(formatItem)
				{
					case "NOSPACE":
						XPathRecivedValue = XPathRecivedValue.Replace(" ", "");
						break;
					case "UPPERCASE":
						XPathRecivedValue = XPathRecivedValue.ToUpper();
						break;
					case "LOWERCASE":
						XPathRecivedValue = XPathRecivedValue.ToLower();
						break;
				}
			}
			// tempArray is sized to the input and filled from the front. Unused slots stay '\0'
			// and are skipped when the string is rebuilt, which also drops any '\0' in the input.
			char[] tempArray = new Char[XPathRecivedValue.Length];
			char[] tempArray2 = new Char[1]; 
			// tempArray3 holds the last non-newline character seen. It starts as '\0', so a
			// leading space is kept until the final Trim.
			char[] tempArray3 = new Char[1]; 
			int counter = 0;

			for(int q = 0;q < XPathRecivedValue.Length;q++)
			{
				XPathRecivedValue.CopyTo(q, tempArray2, 0, 1);
				// Newlines are skipped without updating the previous character, so spaces on
				// either side of one collapse: "a \n b" becomes "a b". Carriage returns are kept.
				if(tempArray2[0] != '\n')
				{
					// replace more than one space preceding space or CR
					if(tempArray2[0] == ' ' )
					{
						if(tempArray2[0] != tempArray3[0])
						{
							XPathRecivedValue.CopyTo(q, tempArray, counter, 1);
							counter++;
						}
					}
					else 
					{
						XPathRecivedValue.CopyTo(q, tempArray, counter, 1);
						counter++;
					}
					// populate array that stores previous values
					XPathRecivedValue.CopyTo(q, tempArray3, 0, 1);
				}
			}
			// reset the string 
			XPathRecivedValue = "";
			// For "  Hi   there\n ", the loop keeps " Hi there ", and Trim returns "Hi there".
			for(int q = 0;q < tempArray.Length; q++)
				if(tempArray[q] != 0) 
					XPathRecivedValue = XPathRecivedValue + tempArray[q].ToString();
			// trim down the trailing left-over spaces
			XPathRecivedValue = XPathRecivedValue.Trim();
			return XPathRecivedValue;
		}
	}
}
