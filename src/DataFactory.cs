using System.IO;
using UnityEngine;

/// <summary>
/// Keeps one object of type T in a JSON file under the persistent data path.
/// </summary>
public class DataFactory<T> where T : new()
{
    private string m_name;

    public T Data { get; set; }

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

    public void Save(bool a_notifyListeners)
    {
        File.WriteAllText(FilePath(), JsonUtility.ToJson(Data));
        if (a_notifyListeners)
        {
            DataFactoryEventHelper.RaiseOnSave();
        }
    }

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
