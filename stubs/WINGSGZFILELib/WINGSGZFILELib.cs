// Stand-in for WINGSGZFILELib, the COM type library of the engine that turns OS MasterMap GML files
// into indexable files and indexes them. Only the members Orbit calls are served.
//
// The indexable (.gzp) form written here: a first text line "GZP <length> <length> ...\n" giving
// the byte length of each patch, then the patches one after another. Each patch is a gzip member
// holding an XML document: the source's root element (with its attributes and namespace
// declarations) and at most elementsPerPatch of its feature members, so it reads on its own.
//
// The index under FileDNFSystem.BasePath: one file per hash bucket that has entries,
// "<bucket as 8 hex digits>.idx", with a line per feature "fid<TAB>start date<TAB>.gzp path<TAB>patch
// number", and LOADED.LST listing the .gzp files indexed there.
using System;
using System.Collections;
using System.IO;
using System.IO.Compression;
using System.Text;
using System.Xml;
using System.Xml.Schema;

namespace WINGSGZFILELib
{
	public enum LOAD_STATE
	{
		NOT_LOADED,
		LOADED
	}

	public interface FileDNFSystem
	{
		string BasePath { get; set; }
		int HashBits { get; set; }
		LOAD_STATE CheckLoaded(string gzpFileName);
	}

	public interface GMLParser
	{
		string StartDateAttribute { get; set; }
		void ReadSchema(string xsdFileName);
		void ConvertGZToIndexableGZ(string gzFileName, string gzpFileName, ushort elementsPerPatch);
		void GenerateIndex(string gzpFileName, FileDNFSystem dnfSystem);
	}

	public class FileDNFSystemClass : FileDNFSystem
	{
		private string basePath;
		private int hashBits;

		public string BasePath
		{
			get { return basePath; }
			set { basePath = value; }
		}

		public int HashBits
		{
			get { return hashBits; }
			set { hashBits = value; }
		}

		internal string LoadedListPath
		{
			get { return Path.Combine(basePath, "LOADED.LST"); }
		}

		/// <summary>
		/// LOADED exactly when the .gzp was indexed under BasePath and still exists.
		/// </summary>
		public LOAD_STATE CheckLoaded(string gzpFileName)
		{
			string fullName = Path.GetFullPath(gzpFileName);
			if (File.Exists(fullName) && File.Exists(LoadedListPath) && Array.IndexOf(File.ReadAllLines(LoadedListPath), fullName) >= 0)
			{
				return LOAD_STATE.LOADED;
			}
			return LOAD_STATE.NOT_LOADED;
		}
	}

	public class GMLParserClass : GMLParser
	{
		private string startDateAttribute = "";

		public string StartDateAttribute
		{
			get { return startDateAttribute; }
			set { startDateAttribute = value; }
		}

		public void ReadSchema(string xsdFileName)
		{
			try
			{
				XmlSchemaSet set = new XmlSchemaSet();
				set.Add(null, xsdFileName);
				set.Compile();
			}
			catch (Exception ex)
			{
				throw new ApplicationException(string.Format("Unable to read the schema \"{0}\": {1}", xsdFileName, ex.Message), ex);
			}
		}

		public void ConvertGZToIndexableGZ(string gzFileName, string gzpFileName, ushort elementsPerPatch)
		{
			XmlDocument source = new XmlDocument();
			try
			{
				using (FileStream file = File.OpenRead(gzFileName))
				{
					if (file.ReadByte() != 0x1f || file.ReadByte() != 0x8b)
					{
						throw new ApplicationException(string.Format("\"{0}\" is not a gzip file.", gzFileName));
					}
					file.Position = 0;
					using (GZipStream stream = new GZipStream(file, CompressionMode.Decompress))
					{
						source.Load(stream);
					}
				}
			}
			catch (XmlException ex)
			{
				throw new ApplicationException(string.Format("\"{0}\" is not well-formed XML: {1}", gzFileName, ex.Message), ex);
			}
			ArrayList members = new ArrayList();
			foreach (XmlNode node in source.DocumentElement.ChildNodes)
			{
				if (node is XmlElement)
				{
					members.Add(node);
				}
			}
			ArrayList patches = new ArrayList();
			for (int first = 0; first < members.Count || first == 0; first += Math.Max((int)elementsPerPatch, 1))
			{
				XmlDocument patch = new XmlDocument();
				XmlNode root = patch.AppendChild(patch.ImportNode(source.DocumentElement, false));
				for (int i = first; i < members.Count && i < first + elementsPerPatch; i++)
				{
					root.AppendChild(patch.ImportNode((XmlNode)members[i], true));
				}
				MemoryStream buffer = new MemoryStream();
				using (GZipStream stream = new GZipStream(buffer, CompressionMode.Compress))
				{
					patch.Save(stream);
				}
				patches.Add(buffer.ToArray());
			}
			StringBuilder header = new StringBuilder("GZP");
			foreach (byte[] patch in patches)
			{
				header.Append(" " + patch.Length);
			}
			header.Append("\n");
			using (FileStream output = File.Create(gzpFileName))
			{
				byte[] headerBytes = Encoding.ASCII.GetBytes(header.ToString());
				output.Write(headerBytes, 0, headerBytes.Length);
				foreach (byte[] patch in patches)
				{
					output.Write(patch, 0, patch.Length);
				}
			}
		}

		/// <summary>
		/// Replaces any entries the .gzp already has under BasePath, then records it as loaded.
		/// </summary>
		public void GenerateIndex(string gzpFileName, FileDNFSystem dnfSystem)
		{
			string fullName = Path.GetFullPath(gzpFileName);
			if (!File.Exists(fullName))
			{
				throw new FileNotFoundException(string.Format("The indexable file \"{0}\" does not exist.", gzpFileName), gzpFileName);
			}
			if (!Directory.Exists(dnfSystem.BasePath))
			{
				throw new DirectoryNotFoundException(string.Format("The index folder \"{0}\" does not exist.", dnfSystem.BasePath));
			}
			Hashtable buckets = new Hashtable();
			byte[] data = File.ReadAllBytes(fullName);
			int headerEnd = Array.IndexOf(data, (byte)'\n');
			string[] lengths = Encoding.ASCII.GetString(data, 0, headerEnd < 0 ? 0 : headerEnd).Split(' ');
			if (lengths[0] != "GZP")
			{
				throw new ApplicationException(string.Format("\"{0}\" is not an indexable file.", gzpFileName));
			}
			int offset = headerEnd + 1;
			for (int patchNumber = 0; patchNumber < lengths.Length - 1; patchNumber++)
			{
				int length = int.Parse(lengths[patchNumber + 1]);
				XmlDocument patch = new XmlDocument();
				using (GZipStream stream = new GZipStream(new MemoryStream(data, offset, length), CompressionMode.Decompress))
				{
					patch.Load(stream);
				}
				offset += length;
				foreach (XmlNode member in patch.DocumentElement.ChildNodes)
				{
					foreach (XmlNode feature in member.ChildNodes)
					{
						XmlElement element = feature as XmlElement;
						if (element == null || !element.HasAttribute("fid"))
						{
							continue;
						}
						string fid = element.GetAttribute("fid");
						string bucket = (hash(fid) & (uint)((1L << dnfSystem.HashBits) - 1)).ToString("X8");
						if (!buckets.ContainsKey(bucket))
						{
							buckets[bucket] = new StringBuilder();
						}
						((StringBuilder)buckets[bucket]).Append(fid + "\t" + startDate(element) + "\t" + fullName + "\t" + patchNumber + "\n");
					}
				}
			}
			removeEntries(dnfSystem.BasePath, fullName);
			foreach (DictionaryEntry bucket in buckets)
			{
				File.AppendAllText(Path.Combine(dnfSystem.BasePath, bucket.Key + ".idx"), bucket.Value.ToString());
			}
			File.AppendAllText(((FileDNFSystemClass)dnfSystem).LoadedListPath, fullName + "\n");
		}

		private string startDate(XmlElement feature)
		{
			if (feature.HasAttribute(startDateAttribute))
			{
				return feature.GetAttribute(startDateAttribute);
			}
			foreach (XmlNode child in feature.ChildNodes)
			{
				if (child is XmlElement && child.LocalName == startDateAttribute)
				{
					return child.InnerText.Trim();
				}
			}
			return "";
		}

		private static void removeEntries(string basePath, string fullName)
		{
			ArrayList files = new ArrayList(Directory.GetFiles(basePath, "*.idx"));
			files.Add(Path.Combine(basePath, "LOADED.LST"));
			foreach (string file in files)
			{
				if (!File.Exists(file))
				{
					continue;
				}
				StringBuilder kept = new StringBuilder();
				foreach (string line in File.ReadAllLines(file))
				{
					if (line != fullName && line.IndexOf("\t" + fullName + "\t") < 0)
					{
						kept.Append(line + "\n");
					}
				}
				File.WriteAllText(file, kept.ToString());
			}
		}

		/// <summary>
		/// FNV-1a over the fid's UTF-8 bytes, stable from run to run.
		/// </summary>
		private static uint hash(string fid)
		{
			uint value = 2166136261;
			foreach (byte b in Encoding.UTF8.GetBytes(fid))
			{
				value = (value ^ b) * 16777619;
			}
			return value;
		}
	}
}
