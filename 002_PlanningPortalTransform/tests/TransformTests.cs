/*
 * Tests the flattening of application XML into output template rows, and the query helper behind
 * it. Each test first builds a database of query definitions with TransformFiles. Each AddQuery
 * call gives, in order: an ID, a definition name, the application it serves ("*" for any), the
 * output table and field, the XPath, its namespaces, a condition and formatting options. The test
 * then runs TransformOnly or XPathQueriesSA and compares the result. The UpgradeFor2003Schema test
 * works on plain strings only.
 */
using System;
using System.Data;
using System.IO;
using System.Xml;
using Planning_Portal_Transform;
using Planning_Portal_UI;
using Synenor.Cynoren.Xpath;
using Xunit;

namespace PlanningPortalTransform.Tests
{
	public class TransformTests
	{
		private const string PinsTypes = "http://www.govtalk.gov.uk/planning/PINSTypes-2003";
		/// <summary>
		/// These are the A to D prefix declarations expected after any upgraded namespace list. The
		/// database tests expect them appended to the namespaces they stored, so definitions come
		/// back upgraded when read.
		/// </summary>
		private const string Letters = " A http://www.govtalk.gov.uk/people/bs7666 B " + PinsTypes +
			" C http://www.govtalk.gov.uk/people/AddressAndPersonalDetails D http://www.planningportal.gov.uk/schema/XForm-2003";

		[Fact]
		public void FlattenXmlStringMapsEachDefinitionIntoTheTemplateRow()
		{
			using (TransformFiles files = new TransformFiles())
			{
				// UPPERCASE formatting turns pp-1 into the PP-1 asserted below.
				files.AddQuery(2, "Reference", "Householder", "Planning_Applications", "Reference", "//*/h:Ref", TransformFiles.Householder, "", "UPPERCASE");
				files.AddQuery(3, "Name", "Householder", "Planning_Applications", "Name", "//*/h:Name", TransformFiles.Householder, "", "");
				// Two paths joined with + give their matches separated by a space, so 12 and Elm
				// become 12 Elm.
				files.AddQuery(4, "Site", "Householder", "Planning_Applications", "Site", "//*/h:Num+//*/h:Street", TransformFiles.Householder, "", "");
				// Type holds Full, so this condition holds and the next one fails. The failed one
				// leaves the Outline element out of the row entirely rather than empty.
				files.AddQuery(5, "Full", "Householder", "Planning_Applications", "Full", "//*/h:Type", TransformFiles.Householder, "if(//*/h:Type == Full)", "");
				files.AddQuery(6, "Outline", "Householder", "Planning_Applications", "Outline", "//*/h:Type", TransformFiles.Householder, "if(//*/h:Type == Outline)", "");
				// The test expects this user: expression to give today's date in short form.
				files.AddQuery(7, "Received", "*", "Planning_Applications", "Received", "user:System.DateTime.Now", TransformFiles.Householder, "", "");
				files.AddQuery(8, "Fee", "Householder", "Planning_Applications", "Fee", "//*/h:Fee", TransformFiles.Householder, "", "");
				string input = files.Application("<Ref>pp-1</Ref><Name>  Jane   Smithson\n</Name><Num>12</Num><Street>Elm</Street><Type>Full</Type><Fee>abc</Fee>");

				IComTransform transform = new TransformOnly();
				XmlDocument output = new XmlDocument();
				output.LoadXml(transform.FlattenXmlString(input, files.Database, files.WriteTemplate(false)));

				XmlNode row = output.SelectSingleNode("/Out/Planning_Applications");
				Assert.Equal("PP-1", row["Reference"].InnerText);
				Assert.Equal("Jane Smith", row["Name"].InnerText);
				Assert.Equal("12 Elm", row["Site"].InnerText);
				Assert.Equal("Full", row["Full"].InnerText);
				Assert.Null(row["Outline"]);
				Assert.Equal(DateTime.Now.ToShortDateString(), row["Received"].InnerText);
				// Fee is expected to read 7 although the input holds abc, and Flags to read 2 with
				// no query for it. The next test expects the same two values with no Fee or Flags
				// query at all.
				Assert.Equal("7", row["Fee"].InnerText);
				Assert.Equal("2", row["Flags"].InnerText);
			}
		}

		[Fact]
		public void EachApplicationAndTransferTableAddsItsOwnRow()
		{
			using (TransformFiles files = new TransformFiles())
			{
				files.AddQuery(2, "Reference", "Householder", "Planning_Applications", "Reference", "//*/h:Ref", TransformFiles.Householder, "", "");
				files.AddQuery(3, "Agent", "Householder", "Agents", "Agent", "//*/h:Agent", TransformFiles.Householder, "", "");
				// Definitions are picked by application name: this one only for the Advert
				// element, the Agent one only for Householder. The Advert element therefore adds a
				// Planning_Applications row but no Agents row.
				files.AddQuery(4, "Advert", "Advert", "Planning_Applications", "Reference", "//*/h:Ref", TransformFiles.Householder, "", "");
				string input = "<ApplicationsType xmlns=\"urn:test:applications\"><Householder xmlns=\"urn:test:householder\"><Form><Ref>h-1</Ref>" +
					"<Agent>Ann</Agent></Form></Householder><Advert xmlns=\"urn:test:householder\"><Form><Ref>a-1</Ref></Form></Advert></ApplicationsType>";
				TransformOnly transform = new TransformOnly();
				string template = files.WriteTemplate(false);

				// The expected string also fixes the order. Rows are grouped by table, with both
				// Planning_Applications rows in input order ahead of the Agents row, even though
				// the agent came from the first application.
				Assert.Equal("<Out><Planning_Applications><Reference>h-1</Reference><Fee>7</Fee><Flags>2</Flags></Planning_Applications>" +
					"<Planning_Applications><Reference>a-1</Reference><Fee>7</Fee><Flags>2</Flags></Planning_Applications><Agents><Agent>Ann</Agent></Agents></Out>",
					transform.FlattenXmlString(input, files.Database, template));
				Assert.Equal("<Out />", transform.FlattenXmlString("<ApplicationsType xmlns=\"urn:test:applications\" />", files.Database, template));
			}
		}

		[Fact]
		public void AnOutputTemplateWithNoRowIsRefused()
		{
			using (TransformFiles files = new TransformFiles())
			{
				files.AddQuery(2, "Reference", "Householder", "Planning_Applications", "Reference", "//*/h:Ref", TransformFiles.Householder, "", "");
				TransformOnly transform = new TransformOnly();
				ApplicationException error = Assert.Throws<ApplicationException>(() =>
					transform.FlattenXmlFromFile(files.WriteApplication("<Ref>1</Ref>"), files.Database, files.WriteTemplate(true)));
				Assert.Contains("Empty output template", error.Message);
			}
		}

		/// <summary>
		/// Type and Copy both hold Full. "else" is false. A path is compared through its first
		/// match, on either side. A path with no match equals null and differs from any literal, so
		/// "== Full" is false and "!= Full" is true.
		/// </summary>
		[Theory]
		[InlineData("else", false)]
		[InlineData("if(//h:Type != Outline)", true)]
		[InlineData("if(//h:Type != Full)", false)]
		[InlineData("if(//h:Type == //h:Copy)", true)]
		[InlineData("if(//h:Missing == null)", true)]
		[InlineData("if(//h:Missing != null)", false)]
		[InlineData("if(//h:Missing != Full)", true)]
		[InlineData("if(//h:Missing == Full)", false)]
		public void CheckConditionComparesTheFirstMatchOrAbsence(string condition, bool expected)
		{
			using (TransformFiles files = new TransformFiles())
			{
				string input = files.WriteApplication("<Type>Full</Type><Copy>Full</Copy>");
				XPathQueriesSA queries = new XPathQueriesSA(files.Database);
				Assert.Equal(expected, queries.CheckCondition(condition, input, TransformFiles.Householder));
			}
		}

		[Fact]
		public void QueriesAcceptAnEmptyNamespaceString()
		{
			using (TransformFiles files = new TransformFiles())
			{
				string input = files.WriteApplication("<Type>Full</Type>");
				XPathQueriesSA queries = new XPathQueriesSA(files.Database);
				// With an empty namespace string, two paths that both match nothing still count as
				// different.
				Assert.True(queries.CheckCondition("if(//Missing != //Other)", input, ""));
				Assert.Equal(1, queries.XPathQuery("/*/*", input, "").Count);
			}
		}

		/// <summary>
		/// Options run left to right, so UPPERCASE then LOWERCASE turns Ab into AB and then ab.
		/// NOSPACE drops the space from a b.
		/// </summary>
		[Theory]
		[InlineData("a b", "NOSPACE", "ab")]
		[InlineData("Ab", "UPPERCASE;LOWERCASE", "ab")]
		public void ProcessFormatAppliesOptionsThenTidiesSpaces(string value, string formatting, string expected)
		{
			// No definitions are added here: ProcessFormat works from its two arguments alone.
			XPathQueriesSA queries = new XPathQueriesSA("unused.db");
			Assert.Equal(expected, queries.ProcessFormat(value, formatting));
		}

		[Fact]
		public void UpgradeFor2003SchemaRewritesNamespacesAndXPaths()
		{
			string proposal = "http://www.planningportal.gov.uk/schema/XForm/Proposal";
			// With upgrading on, the Proposal namespace gains -2003, the bare XForm namespace
			// becomes XForm-2003, and the A to D declarations are appended. With it off, the
			// string comes back unchanged.
			Assert.Equal("p " + proposal + "-2003 q http://www.planningportal.gov.uk/schema/XForm-2003" + Letters,
				UpgradeFor2003Schema.ModifyNamespacesString("p " + proposal + " q http://www.planningportal.gov.uk/schema/XForm", true));
			Assert.Equal("p " + proposal, UpgradeFor2003Schema.ModifyNamespacesString("p " + proposal, false));
			// Because x is bound to PinsTypes, each step moves to the A to D prefixes. Telephone
			// gains an EmailTelephoneFax parent, InternationalCode becomes TelCountryCode, and the
			// trailing slash is kept.
			Assert.Equal("/B:Applicant/B:EmailTelephoneFax/C:Telephone/C:TelCountryCode/",
				UpgradeFor2003Schema.ModifyXpathString("/x:Applicant/x:Telephone/x:InternationalCode/", "x " + PinsTypes, true));
			Assert.Equal("/x:County", UpgradeFor2003Schema.ModifyConditionString("/x:County", "x urn:other", true));
			// A prefix declared without a namespace is refused. Yet the next line's prefix x,
			// which the upgraded list does not declare, passes through unchanged.
			Assert.Throws<ApplicationException>(() => UpgradeFor2003Schema.ModifyXpathString("/x:a", "x", true));
			Assert.Equal("/x:a", UpgradeFor2003Schema.ModifyXpathString("/x:a", UpgradeFor2003Schema.ModifyNamespacesString("", true), true));
		}

		[Fact]
		public void LoadDataFiltersByExample()
		{
			using (TransformFiles files = new TransformFiles())
			{
				files.AddQuery(2, "Reference", "Householder", "Planning_Applications", "Reference", "//*/h:Ref", TransformFiles.Householder, "", "UPPERCASE");
				files.AddQuery(3, "Received", "*", "Planning_Applications", "Received", "user:System.DateTime.Now", TransformFiles.Householder, "", "");
				files.AddQuery(4, "Advert", "Advert", "Planning_Applications", "Reference", "//*/h:Ref", TransformFiles.Householder, "", "");
				files.AddQuery(5, "Agent", "Householder", "Agents", "Reference", "//*/h:Ref", TransformFiles.Householder, "", "");
				XPathQueriesSA queries = new XPathQueriesSA(files.Database);
				// Five rows come back for the four added here, so one definition is already
				// present before the test adds any.
				Assert.Equal(5, queries.LoadData().Length);

				// The instance fields act as the filter: setting fieldName keeps only ID 3. That
				// setting stays in force, so also setting xPathName narrows the result to nothing.
				queries.fieldName = "Received";
				Assert.Equal(3, Assert.Single(queries.LoadData()).xPathID);
				queries.xPathName = "nothing";
				Assert.Empty(queries.LoadData());
			}
		}

		[Fact]
		public void LoadDataByIdFillsTheInstance()
		{
			using (TransformFiles files = new TransformFiles())
			{
				files.AddQuery(2, "Reference", "Householder", "Planning_Applications", "Reference", "//*/h:Ref", TransformFiles.Householder, "if(//*/h:Ref != null)", "UPPERCASE");
				XPathQueriesSA queries = new XPathQueriesSA(files.Database);
				// LoadData(id) copies the definition's columns into the instance fields, with
				// nameSpaces upgraded as described above.
				queries.LoadData(2);
				Assert.Equal("Reference", queries.xPathName);
				Assert.Equal("Householder", queries.ppApplicationName);
				Assert.Equal("Planning_Applications", queries.tableName);
				Assert.Equal("//*/h:Ref", queries.xPath);
				Assert.Equal("if(//*/h:Ref != null)", queries.condition);
				Assert.Equal(TransformFiles.Householder + Letters, queries.nameSpaces);
				Assert.Throws<IndexOutOfRangeException>(() => queries.LoadData(99));
			}
		}

		[Fact]
		public void QueriesReadTablesAndDefinitionsByName()
		{
			using (TransformFiles files = new TransformFiles())
			{
				files.AddQuery(2, "Reference", "Householder", "Planning_Applications", "Reference", "//*/h:Ref", TransformFiles.Householder, "", "");
				files.AddQuery(3, "Received", "*", "Agents", "Received", "user:System.DateTime.Now", TransformFiles.Householder, "", "");
				files.AddQuery(4, "Advert", "Advert", "Adverts", "Reference", "//*/h:Ref", TransformFiles.Householder, "", "");
				files.AddQuery(5, "Blank", "Householder", "", "Reference", "//*/h:Ref", TransformFiles.Householder, "", "");
				XPathQueriesSA queries = new XPathQueriesSA(files.Database);

				// Householder's tables include Agents through the "*" definition, and leave out
				// both Adverts and the blank table name. They are expected as Agents then
				// Planning_Applications, which is not the order they were added.
				DataTable tables = queries.XPathTransferTables("Householder").Tables["XPathQueries"];
				Assert.Equal(new object[] { "Agents", "Planning_Applications" }, Array.ConvertAll(tables.Select(), delegate(DataRow r) { return r[0]; }));

				// For a lookup with no match, the two-argument form gives an empty table. The
				// one-argument form below throws instead.
				Assert.Empty(queries.dtXPathQuery("Name", "Reference").Tables[0].Rows);

				string[] reference = queries.dtXPathQuery("Received");
				Assert.Equal(new string[] { "user:System.DateTime.Now", TransformFiles.Householder + Letters }, reference);
				Assert.Throws<IndexOutOfRangeException>(() => queries.dtXPathQuery("Nothing"));
			}
		}
	}
}
