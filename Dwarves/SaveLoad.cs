/*
 * Writes PointlessData to a file with BinaryFormatter and reads it back. Saving creates or
 * overwrites the file and swallows any exception. Loading lets open and deserialization exceptions
 * reach the caller, but it closes the stream once the file is open. Reading goes through a binder
 * that resolves each type named in the stream and refuses any type outside a fixed set.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Runtime.Serialization;

namespace Dwarves
{


    public class SaveLoad
    {

        const int VERSION = 1;

        public static void SavePointlessData(PointlessData xPointlessData, string fileName)
        {
            Stream stream = null;
            try
            {
                IFormatter formatter = new BinaryFormatter();
                // FileMode.Create truncates an existing file, and FileShare.None blocks other
                // opens until Close.
                stream = new FileStream(fileName,
                    FileMode.Create,
                    FileAccess.Write,
                    FileShare.None);
                formatter.Serialize(stream, xPointlessData);
            }
            catch
            {}
            finally
            {
                if (stream != null)
                    stream.Close();
            }
        }

        public static PointlessData LoadPointlessData(string fileName)
        {
            Stream stream = null;
            PointlessData xPointlessData = null;
            IFormatter formatter = new BinaryFormatter();
            formatter.Binder = new PointlessDataBinder();
            
            // Open throws if the file is missing. This happens outside the try, so the exception
            // reaches the caller with no stream left open.
            stream = new FileStream(fileName,
                FileMode.Open,
                FileAccess.Read,
                FileShare.None);


            stream.Seek(0, SeekOrigin.Begin);
            // Closed in finally: a broken file left open with FileShare.None would block the
            // defaults that LoadContent writes back over it.
            try
            {
                xPointlessData = (PointlessData)formatter.Deserialize(stream);
            }
            finally
            {
                stream.Close();
            }
            return xPointlessData;
        }

        // Only the statistics types may be created when reading a save file.
        private sealed class PointlessDataBinder : SerializationBinder
        {
            /// <summary>
            /// Array types are listed because each List&lt;T&gt; is serialized with its backing
            /// array. DateTime is listed for HighScoreEntry.xDate.
            /// </summary>
            private static readonly HashSet<Type> s_xAllowedTypes = new HashSet<Type>
            {
                typeof(PointlessData), typeof(HighScoreEntry),
                typeof(List<HighScoreEntry>), typeof(List<int>), typeof(List<string>),
                typeof(HighScoreEntry[]), typeof(int[]), typeof(string[]), typeof(DateTime)
            };

            public override Type BindToType(string assemblyName, string typeName)
            {
                // With throwOnError set to false, an unresolvable name yields null, and null is
                // rejected the same way as a type outside the set.
                Type xType = Type.GetType(typeName + ", " + assemblyName, false);
                if (xType == null || !s_xAllowedTypes.Contains(xType))
                    throw new SerializationException("Unexpected type in save data: " + typeName);
                return xType;
            }
        }

    }

}
