/*
 * Read-only event data pairing a source file with its .gzp output path and a message that defaults
 * to empty. The copy constructors reuse another instance's two paths, so the stages for one file
 * can report different messages.
 */
using System;
using WINGSGZFILELib;

namespace Orbit
{
    public class OSMasterMapSystemEventArgs : EventArgs
    {
        public OSMasterMapSystemEventArgs(string fileName, string gzpFileName, string message)
        {
            this.fileName = fileName;
            this.gzpFileName = gzpFileName;
            this.message = message;
        }

        public OSMasterMapSystemEventArgs(string fileName, string gzpFileName) : this(fileName, gzpFileName, string.Empty) { }

        /// <summary>
        /// The message is not carried over; it resets to empty.
        /// </summary>
        public OSMasterMapSystemEventArgs(OSMasterMapSystemEventArgs copyFrom) : this(copyFrom.FileName, copyFrom.GZPFileName, string.Empty) { }

        public OSMasterMapSystemEventArgs(OSMasterMapSystemEventArgs copyFrom, string message) : this(copyFrom.FileName, copyFrom.GZPFileName, message) { }

        public string FileName
        {
            get { return fileName; }
        }

        public string GZPFileName
        {
            get { return gzpFileName; }
        }

        public string Message
        {
            get { return message; }
        }

        private string fileName;
        private string gzpFileName;
        private string message;
    }
}
