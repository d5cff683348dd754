/*
 * Wraps one INI file path for reading and writing values through the Win32 profile-string
 * functions, and offers a static pass that collapses repeated keys in any file. IniReadValue and
 * IniWriteValue act on the path given at construction; removeDuplicates works on its own file
 * argument and shares no state with instances.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Runtime.InteropServices;
using System.Collections;
using System.IO;


namespace Ini
{

    public class IniFile
    {
        public string path;

        //set Ini File
        [DllImport("kernel32")]
        private static extern long WritePrivateProfileString(string section, string key, string val, string filePath);

        [DllImport("kernel32")]
        private static extern int GetPrivateProfileString(string section, string key, string def, StringBuilder retVal, int size, string filePath);


        public IniFile(string INIPath)
        {
            path = INIPath;
        }
        public void IniWriteValue(string Section, string Key, string Value)
        {
            WritePrivateProfileString(Section, Key, Value, this.path);
        }



        /// <summary>
        /// Keeps the last value seen for each key across all sections and rewrites the whole file
        /// under one [Parameters] header. Lines containing '[' anywhere are skipped, and blank
        /// lines and lines without '=' are dropped. The key is the raw text before the first '=',
        /// so "a =1" and "a=2" stay distinct. Output order follows the Hashtable, not the file. A
        /// missing file is left untouched.
        /// </summary>
        public static void removeDuplicates(string file)
        {
            Hashtable hash = new Hashtable();
            FileInfo myFile = new FileInfo(file);
            if (myFile.Exists)
            {

                //Read all lines to HT
                StreamReader reader = new StreamReader(myFile.FullName);
                string line = "";
                while ((line = reader.ReadLine()) != null)
                {
                    if (!line.Contains("["))
                    {
                        if (line.Trim().Length < 1) continue;


                        if (line.Contains("="))
                        {
                            string key = line.Substring(0, line.IndexOf('='));
                            string value = line.Substring(line.IndexOf('=') + 1);

                            // Removing before Add lets a later line override an earlier one, since
                            // Add throws on a repeated key; a=1 then a=2 leaves a=2.
                            if (hash.ContainsKey(key))
                            {
                                hash.Remove(key);
                            }
                            hash.Add(key, value);



                        }
                    }
                }

                reader.Close();

                StreamWriter writer = new StreamWriter(myFile.FullName);




                //Write all lines to new file, w/o duplicates
                writer.WriteLine("[Parameters]");
                foreach (string key in hash.Keys)
                {
                    writer.WriteLine(key + "=" + hash[key]);

                }
                writer.Flush();
                writer.Close();
            }
        }

        /// <summary>
        /// Reads into a 255-character buffer, so longer values come back cut short; a missing
        /// section, key or file yields the empty default.
        /// </summary>
        public string IniReadValue(string Section, string Key)
        {
            StringBuilder temp = new StringBuilder(255);
            GetPrivateProfileString(Section, Key, "", temp, 255, this.path);
            return temp.ToString();
        }


    }

}
