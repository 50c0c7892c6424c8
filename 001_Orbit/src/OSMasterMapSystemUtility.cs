/*
 * Converts each listed source file into a .gzp file in a cache directory and then registers that
 * file through a FileDNFSystem, raising an event at each stage so a caller can report progress.
 * For every file AddFiles raises ProcessFile, then GenerateGZPFile and converts or
 * SkipGenerateGZPFile, then RegisterGZPFile and indexes or SkipRegisterGZPFile, and finally
 * ProcessedFile. A failure in either stage is caught and reported through the skip event and
 * Error, and the loop goes on. Schema must be set before AddFiles, because each file's parser
 * reads it.
 */
using System;

using WINGSGZFILELib;
using System.IO;

namespace Orbit
{
    public class OSMasterMapSystemUtility
    {
        public delegate void OSMasterMapSystemEventHandler(object sender, OSMasterMapSystemEventArgs e);

        public string Schema
        {
            get { return schema; }
            set { schema = value; }
        }

        /// <summary>
        /// cacheFilePath must be non-empty, since its last character is read; a separator is
        /// appended when it is missing. The two always flags force conversion or registration even
        /// when the output already exists or is already loaded.
        /// </summary>
        public void AddFiles(string[] fileNameList, string cacheFilePath, bool generateCache, bool alwaysGenerateGZPFiles, bool alwaysRegisterGZPFiles, int hashBits, string basePath)
        {
            if (cacheFilePath[cacheFilePath.Length - 1] != Path.DirectorySeparatorChar)
            {
                cacheFilePath += Path.DirectorySeparatorChar;
            }

            string extension;
            string gzpFileName;

            foreach (string fileName in fileNameList)
            {
                extension = ".gzp";
                // For example, source C:\data\tile1.gz with cache D:\cache gives
                // D:\cache\tile1.gzp. Sources with the same file name in different folders map to
                // the same .gzp path, so the later one is skipped unless conversion is forced.
                gzpFileName = Path.ChangeExtension(cacheFilePath + Path.GetFileName(fileName), extension);

                OSMasterMapSystemEventArgs e = new OSMasterMapSystemEventArgs(fileName, gzpFileName);
                OnProcessFile(e);

                FileDNFSystem dnfSystem = new FileDNFSystemClass();
                dnfSystem.BasePath = basePath;
                dnfSystem.HashBits = hashBits;
                GMLParser parser = new GMLParserClass();
                parser.ReadSchema(this.Schema);
                parser.StartDateAttribute = "versionDate";

                // Conversion runs when forced or when no .gzp file exists yet; a file left by an
                // earlier run is reused as it is.
                if (alwaysGenerateGZPFiles || !File.Exists(gzpFileName))
                {
                    OnGenerateGZPFile(e);
                    try
                    {
                        ushort elementsPerPatch = ushort.MaxValue;
                        parser.ConvertGZToIndexableGZ(fileName, gzpFileName, elementsPerPatch);
                    }
                    catch (Exception ex)
                    {
                        // A failed conversion is reported twice with only the exception message,
                        // and registration is still tried for this file.
                        OnSkipGenerateGZPFile(new OSMasterMapSystemEventArgs(e, ex.Message));
                        OnError(new MessageEventArgs(ex.Message));
                    }
                }
                else
                {
                    OnSkipGenerateGZPFile(new OSMasterMapSystemEventArgs(e, "The file has already been regenerated."));
                }

                // Registration is skipped only when it is not forced and CheckLoaded already
                // reports LOADED, even if conversion has just failed.
                if (alwaysRegisterGZPFiles || dnfSystem.CheckLoaded(gzpFileName) != LOAD_STATE.LOADED)
                {
                    OnRegisterGZPFile(e);
                    try
                    {
                        parser.GenerateIndex(gzpFileName, dnfSystem);
                    }
                    catch (Exception ex)
                    {
                        OnSkipRegisterGZPFile(new OSMasterMapSystemEventArgs(e, ex.Message));
                        // Here Error gets the full exception text, stack trace included, while the
                        // skip event gets only the message.
                        OnError(new MessageEventArgs(ex.ToString()));
                    }
                }
                else
                {
                    OnSkipRegisterGZPFile(new OSMasterMapSystemEventArgs(e, "The file has already been indexed."));
                }

                // Raised for every file, whether its stages ran, were skipped or failed.
                OnProcessedFile(e);
            }
        }

        public event OSMasterMapSystemEventHandler ProcessFile;
        public event OSMasterMapSystemEventHandler ProcessedFile;
        public event OSMasterMapSystemEventHandler GenerateGZPFile;
        public event OSMasterMapSystemEventHandler SkipGenerateGZPFile;
        public event OSMasterMapSystemEventHandler RegisterGZPFile;
        public event OSMasterMapSystemEventHandler SkipRegisterGZPFile;
        public event MessageEventHandler Error;

        /// <summary>
        /// Each On method raises its event only when a handler is attached; handlers run
        /// synchronously inside AddFiles, on its thread.
        /// </summary>
        protected void OnError(MessageEventArgs e)
        {
            if (Error != null)
            {
                Error(this, e);
            }
        }

        protected void OnProcessFile(OSMasterMapSystemEventArgs e)
        {
            if (ProcessFile != null)
            {
                ProcessFile(this, e);
            }
        }
        protected void OnProcessedFile(OSMasterMapSystemEventArgs e)
        {
            if (ProcessedFile != null)
            {
                ProcessedFile(this, e);
            }
        }
        protected void OnGenerateGZPFile(OSMasterMapSystemEventArgs e)
        {
            if (GenerateGZPFile != null)
            {
                GenerateGZPFile(this, e);
            }
        }
        protected void OnSkipGenerateGZPFile(OSMasterMapSystemEventArgs e)
        {
            if (SkipGenerateGZPFile != null)
            {
                SkipGenerateGZPFile(this, e);
            }
        }
        protected void OnRegisterGZPFile(OSMasterMapSystemEventArgs e)
        {
            if (RegisterGZPFile != null)
            {
                RegisterGZPFile(this, e);
            }
        }
        protected void OnSkipRegisterGZPFile(OSMasterMapSystemEventArgs e)
        {
            if (SkipRegisterGZPFile != null)
            {
                SkipRegisterGZPFile(this, e);
            }
        }

        private string schema;
    }
}
