/*
 * Keeps the saved game in memory and in save.xml under Application.persistentDataPath. Awake
 * replaces the scene's new-game save with the file whenever one exists. SaveFile writes the whole
 * save again, and XmlSerializer holds only public fields and properties.
 */
using System.IO;
using System.Xml.Serialization;
using UnityEngine;

public class SaveDataManager : MonoBehaviour
{
    #region singleton
    public static SaveDataManager singleton { get; private set; }
    #endregion

    // The new-game save, as the scene sets it. A save file from an earlier session replaces it.
    public SaveData saveData;

    private static readonly XmlSerializer serializer = new XmlSerializer(typeof(SaveData));

    private string SavePath
    {
        get { return Path.Combine(Application.persistentDataPath, "save.xml"); }
    }

    void Awake()
    {
        singleton = this;
        if (File.Exists(SavePath))
        {
            using (FileStream stream = File.OpenRead(SavePath))
            {
                saveData = (SaveData)serializer.Deserialize(stream);
            }
        }
    }

    public void SaveFile()
    {
        using (FileStream stream = File.Create(SavePath))
        {
            serializer.Serialize(stream, saveData);
        }
    }
}
