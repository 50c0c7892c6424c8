/*
 * Collects, at construction, a directory and every subdirectory beneath it, depth-first with each
 * parent before its children and each path ending in a separator.
 */
using System.IO;
using System.Collections;

namespace Orbit
{
    public class RecurseDirectories
    {
        public ArrayList m_Directories = new ArrayList();

        public RecurseDirectories(string dirName)
        {
            AddDirectories(dirName);
        }

        private void AddDirectories(string dirName)
        {
            if(dirName[dirName.Length-1] != Path.DirectorySeparatorChar)
            {
                m_Directories.Add(dirName + Path.DirectorySeparatorChar);
            }
            else
            {
                m_Directories.Add(dirName);
            }
			
            // Exceptions from GetDirectories, such as for a missing or unreadable folder,
            // propagate out of the constructor.
            string[] subDir = Directory.GetDirectories(dirName);
            foreach(string createdSubDir in subDir)
            {
                AddDirectories(createdSubDir);
            }		
        }
    }
}
