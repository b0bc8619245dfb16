/*
 * Stores and reads string values under a backslash-separated registry path, creating any missing
 * subkey on the way, and keeps a recently-used file list in the "UsedFiles" value.
 * RefreshUsedFiles reads that list with ReadFromRegistry, puts the new file first and writes it
 * back with WriteToRegistry, under the current-user hive at MainForm.strDPPath. Reading also
 * creates missing keys, so a read can change the registry.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Win32;


namespace BelreRia
{
    public class RegistryManager
    {
        public RegistryManager()
        {
            
        }

        public static void WriteToRegistry(RegistryKey regHive, string strRegPath, string strKeyName, string strKeyValue)
        {
            string[] subKeyArray = strRegPath.Split('\\');
            // Index 0 holds the hive and each later slot holds the child of the slot before it,
            // opened with write access or created if absent.
            RegistryKey[] keyArray = new RegistryKey[subKeyArray.Length + 1];

            keyArray[0] = regHive;

            for (int i = 0; i < subKeyArray.Length; i++)
            {
                keyArray[i + 1] = keyArray[i].OpenSubKey(subKeyArray[i], true);
                if (keyArray[i + 1] == null)
                {                    
                    keyArray[i + 1] = keyArray[i].CreateSubKey(subKeyArray[i]);
                    
                }
            }

            try
            {
                // The last slot is the deepest key; a null or access failure is rethrown as a
                // general Exception with only a short message.
                keyArray[subKeyArray.Length].SetValue(strKeyName, strKeyValue);
            }
            catch (System.NullReferenceException)
            {
                throw (new Exception("Null Reference"));
            }
            catch (System.UnauthorizedAccessException)
            {
                throw (new Exception("Unauthorized Access"));
            }
               
        }

        public static string ReadFromRegistry(RegistryKey regHive, string strRegPath, string strKeyName, string strDefValue)
        {
            string[] subKeyArray;
            string keyValue = "";

            subKeyArray = strRegPath.Split('\\');

            RegistryKey[] keyArray = new RegistryKey[subKeyArray.Length + 1];

            keyArray[0] = regHive;

            for (int i = 0; i < subKeyArray.Length; i++)
            {
                keyArray[i + 1] = keyArray[i].OpenSubKey(subKeyArray[i], true);
                if (keyArray[i + 1] == null)
                {
                    keyArray[i + 1] = keyArray[i].CreateSubKey(subKeyArray[i]);
                }

                // Only the deepest key is read; a missing value returns strDefValue.
                if (i == subKeyArray.Length - 1)
                {
                    keyValue = (string)keyArray[i + 1].GetValue(strKeyName, strDefValue);
                }
                
            }

            return keyValue;
        }

        public static string RefreshUsedFiles(string newFile)
        {
            string usedFiles = "";
            usedFiles = ReadFromRegistry(Registry.CurrentUser, MainForm.strDPPath, "UsedFiles", "");

            string[] filesArr = usedFiles.Split(';');

            // For stored "a;b;c;d" and newFile "b", "a" and "c" are kept, the match on "b" raises
            // fileCount to 4, and "d" is then kept, giving "b;a;c;d".
            int fileCount = Math.Min(3, filesArr.Length);

            usedFiles = newFile;
            for (int i = 0; i < fileCount; i++)
            {
                if (filesArr[i] != newFile)
                {
                    if (filesArr[i] != "")
                    {
                        usedFiles = usedFiles + ";" + filesArr[i];
                    }
                }
                else
                {
                    // A duplicate uses up one slot, so one extra stored entry is taken when
                    // available, keeping up to three others after the new file.
                    if (filesArr.Length > fileCount)
                    {
                        fileCount = fileCount + 1;
                    }
                }
            }

            RegistryManager.WriteToRegistry(Registry.CurrentUser, MainForm.strDPPath, "UsedFiles", usedFiles);

            return usedFiles;
        }
    }
}
