using System;

namespace Synenor.Cynoren.Xpath
{
	/// <summary>
	/// Rewrites stored namespace strings and XPaths from the older form schemas to the 2003 ones.
	/// </summary>
	public class UpgradeFor2003Schema
	{
		/// <summary>
		/// Letters A–D stand for these URIs after the upgrade, and replacementXPaths is written
		/// with those letters.
		/// </summary>
		const string BS7666 = "http://www.govtalk.gov.uk/people/bs7666";
		const string PinsTypes = "http://www.govtalk.gov.uk/planning/PINSTypes-2003";
		const string Apd = "http://www.govtalk.gov.uk/people/AddressAndPersonalDetails";
		const string XForm = "http://www.planningportal.gov.uk/schema/XForm-2003";

		//this is a list of pairs -- the namspaces
		private static string[][] replacementNamespaces = 
		{
			new string[]{"http://www.planningportal.gov.uk/schema/XForm/Proposal", "http://www.planningportal.gov.uk/schema/XForm/Proposal-2003"},
			new string[]{"http://www.planningportal.gov.uk/schema/XForm/Householder", "http://www.planningportal.gov.uk/schema/XForm/Householder-2003"},
			new string[]{"http://www.planningportal.gov.uk/schema/XForm", XForm},
			new string[]{"http://GovTalk/Schemas/ChangeOfAddress00f.xsd", BS7666},
			new string[]{"http://www.planningportal.gov.uk/schema/XForm/Advert", "http://www.planningportal.gov.uk/schema/XForm/Advert-2003"},
			new string[]{"http://www.planningportal.gov.uk/schema/XForm/ListedBuilding", "http://www.planningportal.gov.uk/schema/XForm/ListedBuilding-2003"},
			new string[]{"PINSTypesv06.xsd", PinsTypes},
			new string[]{"http://www.planningportal.gov.uk/schema/XForm/PlanningApp1", "http://www.planningportal.gov.uk/schema/XForm/PlanningApp1-2003"},
		};

		// this is a list to switch between the old single letters and the new ones
		// each successive (?even) pair makes up a pattern-replacement pair
		private static string[] namespaceLetterMapping = 
		{
			"A", BS7666, 
			"B", PinsTypes, 
			"C", Apd, 
			"D", XForm, 
		};

		//same as for the namespaces, bu  for each of the xpaths in the saved XForm templates
		private static string[][] replacementXPaths = 
		{
			new string[]{"/B:Telephone/B:InternationalCode/", "/B:EmailTelephoneFax/C:Telephone/C:TelCountryCode/" },
			new string[]{"/B:Fax/B:InternationalCode/", "/B:EmailTelephoneFax/C:Fax/C:FaxCountryCode/" },
			new string[]{"/B:Telephone/B:ExtensionNo/", "/B:EmailTelephoneFax/C:Telephone/C:TelExtensionNumber/" },
			new string[]{"/B:Fax/B:ExtensionNo/", "/B:EmailTelephoneFax/C:Fax/C:FaxExtensionNumber/" },
			new string[]{"/B:Telephone/B:NationalTelCode/", "/B:EmailTelephoneFax/C:Telephone/C:DO_NOT_FIND_ELEMENT_SO_XPATH_RESULTS_BLANK_AS_NATIONAL_CODE_NO_LONGER_AVAILABLE/" },
			new string[]{"/B:Fax/B:NationalTelCode/", "/B:EmailTelephoneFax/C:Fax/C:DO_NOT_FIND_ELEMENT_SO_XPATH_RESULTS_BLANK_AS_NATIONAL_CODE_NO_LONGER_AVAILABLE/" },
			new string[]{"/B:Telephone/B:LocalTelNo/", "/B:EmailTelephoneFax/C:Telephone/C:TelNationalNumber/" },
			new string[]{"/B:Fax/B:LocalTelNo/", "/B:EmailTelephoneFax/C:Fax/C:FaxNationalNumber/" },
			new string[]{"/D:DayTimeTelNo/B:NationalTelCode/", "/D:DayTimeTelNo/C:DO_NOT_FIND_ELEMENT_SO_XPATH_RESULTS_BLANK_AS_NATIONAL_CODE_NO_LONGER_AVAILABLE/"},
			new string[]{"/D:DayTimeTelNo/B:LocalTelNo/", "/D:DayTimeTelNo/C:TelNationalNumber/" },
			new string[]{"/B:Email/", "/B:EmailTelephoneFax/C:Email/C:EmailAddress/" },
			new string[]{"/D:DayTimeTelNo/B:InternationalCode/", "/D:DayTimeTelNo/C:TelCountryCode/"},
			new string[]{"/D:DayTimeTelNo/B:ExtensionNo/", "/D:DayTimeTelNo/C:TelExtensionNumber/"},
			new string[]{"A:Postcode", "A:PostCode"},
			new string[]{"A:Posttown", "A:PostTown"},
			new string[]{"A:County", "A:AdministrativeArea"}
		};
		
		public static string ModifyNamespacesString(string namespaces, bool upgrade)
		{
			if (upgrade)
				return ModifyNamespacesString(namespaces);
			else
				return namespaces;
		}

		public static string ModifyNamespacesString(string namespaces)
		{
			//upgrade Proposal and Householder namespaces where found
			string newNamespaces = namespaces;
			// The padding makes each pair match whole space-delimited tokens only, so the bare
			// XForm URI does not rewrite inside ".../XForm/Proposal".
			newNamespaces= " " + newNamespaces + " ";
			foreach (string[] pair in replacementNamespaces)
			{
				newNamespaces = newNamespaces.Replace(" " + pair[0] + " ", " " + pair[1] + " ");
			}
			newNamespaces= newNamespaces.Trim();

			//reset letter mapping

			for (int i = 0; i < namespaceLetterMapping.Length; i += 2)
			{
				// Each letter/URI pair is appended even if already present, so prefixes A–D always
				// resolve after the upgrade.
				string letter = namespaceLetterMapping[i];
				string uri = namespaceLetterMapping[i + 1];

				//this won't work out all the time when names continue after the spaces!
				newNamespaces= newNamespaces + " " + letter + " " + uri;
			}
			
			// An empty input would otherwise keep a leading space, which gives ModifyXpathString an
			// odd token count.
			return newNamespaces.Trim();
		}

		public static string ModifyConditionString(string condition, string namespaces, bool upgrade) 
		{
			if (upgrade)
				return ModifyConditionString(condition, namespaces);
			else
				return condition;
		}

		public static string ModifyConditionString(string condition, string namespaces)
		{
			return ModifyXpathString(condition, namespaces);
		}

		public static string ModifyXpathString(string xpath, string namespaces, bool upgrade)
		{

			if (upgrade)
				return ModifyXpathString(xpath, namespaces);
			else
				return xpath;
		}

		public static string ModifyXpathString(string xpath, string namespaces)
		{
			string modified = xpath;
			
			//fix up any namespaces letters
			string[] mappings = namespaces.Split(' ');

			// Split uses single spaces, so a double space or leading space adds an empty token and
			// can trip this check.
			if (mappings.Length % 2 != 0) // number of mappings must be even
				throw new ApplicationException("{E6E47F5A-332E-42D9-86C5-AEECB5C7C09A} Invalid namespace prefix mapping string");

			for (int i = 0; i < mappings.Length; i += 2)// this loop starts at 0 and incriments by 2
			{
				string prefix = mappings[i];//1st assignment of i = 0
				string uri = mappings[i + 1];//1st assigment of i+1 = 1

				for (int j = 0; j < namespaceLetterMapping.Length; j += 2)//starts at 0 and incriments 2 each pass
				{
					string oldUri = namespaceLetterMapping[j + 1];
					if (oldUri == uri)
					{
						string oldPrefix = namespaceLetterMapping[j];
						// The marker keeps a prefix rewritten here from being rewritten again by a
						// later pair.
						if (oldPrefix != prefix)
							modified = modified.Replace("/" + prefix + ":", "/\u0001" + oldPrefix + ":");
					}
				}
				
			}
			modified = modified.Replace("/\u0001", "/");

			//change any differing xpaths
			foreach (string[] pair in replacementXPaths)
				modified = modified.Replace(pair[0], pair[1]);

			return modified;
		}
	}
}
