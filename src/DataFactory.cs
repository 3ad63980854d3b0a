using System.IO;
using UnityEngine;

/// <summary>
/// Keeps one object of type T in a JSON file under the persistent data path.
/// </summary>
public class DataFactory<T> where T : new()
{
    private string m_name;

    public T Data { get; private set; }

    /// <summary>
    /// Loads the file named a_name, or starts with a new T when there is none.
    /// </summary>
    public DataFactory(string a_name)
    {
        m_name = a_name;
        string path = FilePath();
        if (File.Exists(path))
        {
            Data = JsonUtility.FromJson<T>(File.ReadAllText(path));
        }
        if (Data == null)
        {
            Data = new T();
        }
    }

    /// <summary>
    /// Writes Data; a_notifyListeners raises the on-save listeners of DataFactoryEventHelper.
    /// </summary>
    public void Save(bool a_notifyListeners)
    {
        File.WriteAllText(FilePath(), JsonUtility.ToJson(Data));
        if (a_notifyListeners)
        {
            DataFactoryEventHelper.RaiseOnSave();
        }
    }

    /// <summary>
    /// Replaces Data with a_data and writes it under a_name, which this factory uses from then on.
    /// </summary>
    public void Save(string a_name, T a_data, bool a_notifyListeners)
    {
        m_name = a_name;
        Data = a_data;
        Save(a_notifyListeners);
    }

    private string FilePath()
    {
        return Path.Combine(Application.persistentDataPath, m_name + ".json");
    }
}
