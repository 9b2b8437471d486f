/*
 * Gives the parent of the application base directory, ending in a backslash.
 */
using System;

namespace SELVOLIN.Utli
{
    public class Path
    {
        public static string AppDir
        {
            get {
               
                return new System.IO.DirectoryInfo(AppDomain.CurrentDomain.SetupInformation.ApplicationBase).Parent.FullName + "\\";
            }
        }
    }
}
