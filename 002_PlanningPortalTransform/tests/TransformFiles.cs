/*
 * Builds the input files for one transform test in a fresh temporary folder: a SQLite database
 * with an XPathQueries table, an application XML file and a DataSet-style output template. The
 * constructor creates the table and adds query 1, which selects each application under the root.
 * Tests then add rows with AddQuery and write the other two files before running the transform.
 * Dispose removes the whole folder.
 */
using System;
using System.IO;
using Microsoft.Data.Sqlite;

namespace PlanningPortalTransform.Tests
{
	/// <summary>
	/// Writes a transform database, an application XML file and an output template into a
	/// temporary folder for one test.
	/// </summary>
	public class TransformFiles : IDisposable
	{
		/// <summary>
		/// Namespace prefix and URI in the "prefix uri" form used by the nameSpaces column; the URI
		/// matches the Householder element that Application writes.
		/// </summary>
		public const string Householder = "h urn:test:householder";

		/// <summary>
		/// A new GUID per instance keeps each test's files apart.
		/// </summary>
		private string folder = Path.Combine(Path.GetTempPath(), "ppt-" + Guid.NewGuid().ToString("N"));

		public TransformFiles()
		{
			Directory.CreateDirectory(folder);
			// Opening the connection creates transform.db if it is not there yet.
			using (SqliteConnection connection = new SqliteConnection("Data Source=" + Database))
			{
				connection.Open();
				SqliteCommand command = connection.CreateCommand();
				command.CommandText = "CREATE TABLE XPathQueries (xPathID INTEGER PRIMARY KEY, xPathName TEXT NOT NULL, " +
					"ppApplicationName TEXT NOT NULL, tableName TEXT, fieldName TEXT, xPath TEXT, nameSpaces TEXT, condition TEXT, formatting TEXT)";
				command.ExecuteNonQuery();
			}
			// Query 1 applies to every application ("*") and uses prefix a to select each child of
			// the ApplicationsType root.
			AddQuery(1, "user:applicationList", "*", null, null, "/a:ApplicationsType/*", "a urn:test:applications", "", "");
		}

		public string Database
		{
			get { return Path.Combine(folder, "transform.db"); }
		}

		/// <summary>
		/// Inserts one XPathQueries row. Table and field may be null and are stored as NULL. An id
		/// already used breaks the primary key and makes the insert throw.
		/// </summary>
		public void AddQuery(int id, string name, string application, string table, string field, string xPath, string nameSpaces, string condition, string formatting)
		{
			using (SqliteConnection connection = new SqliteConnection("Data Source=" + Database))
			{
				connection.Open();
				SqliteCommand command = connection.CreateCommand();
				command.CommandText = "INSERT INTO XPathQueries VALUES ($id, $name, $application, $table, $field, $xPath, $nameSpaces, $condition, $formatting)";
				command.Parameters.AddWithValue("$id", id);
				command.Parameters.AddWithValue("$name", name);
				command.Parameters.AddWithValue("$application", application);
				// The cast to object lets ?? pick between a string and DBNull.Value.
				command.Parameters.AddWithValue("$table", (object)table ?? DBNull.Value);
				command.Parameters.AddWithValue("$field", (object)field ?? DBNull.Value);
				command.Parameters.AddWithValue("$xPath", xPath);
				command.Parameters.AddWithValue("$nameSpaces", nameSpaces);
				command.Parameters.AddWithValue("$condition", condition);
				command.Parameters.AddWithValue("$formatting", formatting);
				command.ExecuteNonQuery();
			}
		}

		/// <summary>
		/// One Householder application whose form holds the given elements.
		/// </summary>
		public string Application(string formElements)
		{
			return "<ApplicationsType xmlns=\"urn:test:applications\"><Householder xmlns=\"urn:test:householder\"><Form>" +
				formElements + "</Form></Householder></ApplicationsType>";
		}

		public string WriteApplication(string formElements)
		{
			// Always writes application.xml, so a second call replaces the first file.
			string path = Path.Combine(folder, "application.xml");
			File.WriteAllText(path, Application(formElements));
			return path;
		}

		/// <summary>
		/// A Planning_Applications table with string columns of maxLength 10, a decimal Fee and an
		/// int Flags, holding one row unless empty is set, and an Agents table with no row.
		/// </summary>
		public string WriteTemplate(bool empty)
		{
			string columns = "";
			// Six string columns, each limited to 10 characters by the schema.
			foreach (string name in new string[] { "Reference", "Name", "Site", "Full", "Outline", "Received" })
			{
				columns += "<xs:element name=\"" + name + "\" minOccurs=\"0\"><xs:simpleType><xs:restriction base=\"xs:string\">" +
					"<xs:maxLength value=\"10\" /></xs:restriction></xs:simpleType></xs:element>";
			}
			string path = Path.Combine(folder, "template.xml");
			// The inline schema carries msdata:IsDataSet, so the file reads as a DataSet with
			// Planning_Applications and Agents tables; unless empty is set, one
			// Planning_Applications row follows it with Fee 7 and Flags 0.
			File.WriteAllText(path, "<Out><xs:schema id=\"Out\" xmlns=\"\" xmlns:xs=\"http://www.w3.org/2001/XMLSchema\" " +
				"xmlns:msdata=\"urn:schemas-microsoft-com:xml-msdata\"><xs:element name=\"Out\" msdata:IsDataSet=\"true\"><xs:complexType>" +
				"<xs:choice minOccurs=\"0\" maxOccurs=\"unbounded\"><xs:element name=\"Planning_Applications\"><xs:complexType><xs:sequence>" +
				columns + "<xs:element name=\"Fee\" type=\"xs:decimal\" minOccurs=\"0\" /><xs:element name=\"Flags\" type=\"xs:int\" minOccurs=\"0\" />" +
				"</xs:sequence></xs:complexType></xs:element><xs:element name=\"Agents\"><xs:complexType><xs:sequence>" +
				"<xs:element name=\"Agent\" minOccurs=\"0\"><xs:simpleType><xs:restriction base=\"xs:string\"><xs:maxLength value=\"10\" />" +
				"</xs:restriction></xs:simpleType></xs:element></xs:sequence></xs:complexType></xs:element></xs:choice></xs:complexType></xs:element></xs:schema>" +
				(empty ? "" : "<Planning_Applications><Fee>7</Fee><Flags>0</Flags></Planning_Applications>") + "</Out>");
			return path;
		}

		public void Dispose()
		{
			// Pooled SQLite connections can keep transform.db open, which would stop the folder
			// from being deleted.
			SqliteConnection.ClearAllPools();
			Directory.Delete(folder, true);
		}
	}
}
