/*
 * Maps a fixed set of setting keys to table, column and value names used by the transform, and
 * holds a connection string chosen by the constructor. The default constructor keeps the built-in
 * SQL Server connection string, while the other constructor replaces it with a Jet OLE DB string
 * whose data source is the given file.
 */
using	System;
namespace Planning_Portal_Settings
{
	internal class XPathQuerySettings
	{
		
		public		string			connectionString = "data source=.\\SYNENOR_INT01;initial catalog=ISP_PP_Gateway;integrated security=false;persist security info=False;user id=sa;packet size=4096;password=<password>;Initial File Name=U:\\misc\\2004Q2\\DB-WORK\\attached\\ISP_PP_Gateway_Data.MDF";
		public XPathQuerySettings()
		{}
		public XPathQuerySettings	(String mdbFile)
		{
			// The caller's file path is spliced into the Data Source entry unchanged, so a path
			// containing a semicolon would split the connection string.
			connectionString		= "Provider=Microsoft.Jet.OLEDB.4.0;User ID=Admin;Data Source="+mdbFile+";Mode=Read|Share Exclusive;Extended Properties=\""+""+"\";Locale Identifier=1033;Persist Security Info=False;Jet OLEDB:System database=\""+""+"\";Jet OLEDB:Registry Path=\""+""+"\";Jet OLEDB:Database Password=\""+""+"\";Jet OLEDB:Engine Type=3;Jet OLEDB:Database Locking Mode=0;Jet OLEDB:Global Partial Bulk Ops=2;Jet OLEDB:Global Bulk Transactions=1;Jet OLEDB:New Database Password=\""+""+"\";Jet OLEDB:Create System Database=False;Jet OLEDB:Encrypt Database=False;Jet OLEDB:Don't Copy Locale on Compact=False;Jet OLEDB:Compact Without Replica Repair=False;Jet OLEDB:SFP=False;";
		}
		//
		// method readSetting
		//
		public	String			readSetting(string	settingKey)
		{
			// Both the key and each candidate are upper-cased, so matching ignores case:
			// "planningapplicationtable" returns "Planning_Applications". A null key throws
			// NullReferenceException here.
			string	key		= settingKey.ToUpper();
			if(key=="XPathQueries".ToUpper())
			{
				return "XPathQueries";
			}
			else if(key=="PlanningApplicationTable".ToUpper())
			{
				return "Planning_Applications";
			}
			else if(key=="flagField".ToUpper())
			{
				return "Flags";
			}
			else if(key=="ppFlagValue".ToUpper())
			{
				return "2";
			}
			else if(key=="fpApplicationTable".ToUpper())
			{
				return "FPApplication";
			}
			else if(key=="xPathTable".ToUpper())
			{
				// Two keys, "XPathQueries" and "xPathTable", both resolve to the same name.
				return "XPathQueries";
			}
			else
			{
				// Any key not listed above throws instead of returning a default.
				throw new ApplicationException("{EAD074AA-8750-4F9E-8241-AE8B92484F76} Unknown setting value");
			}
		}
	}
}
