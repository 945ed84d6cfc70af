using System;
using System.IO;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// One XML file a saved type in the persistent data folder. Saves come from timer threads as well,
/// so reads and writes take a lock.
/// </summary>
public class XmlOperationUtil
{
    private static readonly XmlOperationUtil instance = new XmlOperationUtil();
    private readonly object sync = new object();

    public static XmlOperationUtil GetInstance()
    {
        return instance;
    }

    private string FilePath(Type type)
    {
        string name = type.Name.Split('`')[0];
        foreach (Type arg in type.GetGenericArguments())
        {
            name += "_" + arg.Name;
        }
        return Path.Combine(Application.persistentDataPath, name + ".xml");
    }

    /// <summary>
    /// Null when there is no file or it can't be read.
    /// </summary>
    public object LoadXML(Type type)
    {
        lock (sync)
        {
            try
            {
                using (FileStream stream = File.OpenRead(FilePath(type)))
                {
                    return new XmlSerializer(type).Deserialize(stream);
                }
            }
            catch (Exception)
            {
                return null;
            }
        }
    }

    /// <summary>
    /// Written whole once serialized, so a failed save leaves the last file as it was.
    /// </summary>
    public void SaveData(object data, Type type)
    {
        lock (sync)
        {
            using (MemoryStream buffer = new MemoryStream())
            {
                new XmlSerializer(type).Serialize(buffer, data);
                File.WriteAllBytes(FilePath(type), buffer.ToArray());
            }
        }
    }
}
