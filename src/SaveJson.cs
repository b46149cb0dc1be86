/*
 * Reads and writes objects as JSON with LitJson: saving writes path.json under the project's
 * Resources folder, and loading reads the Resources text asset at path.
 */
using LitJson;
using System.IO;
using System.Text;
using UnityEngine;

public class SaveJson : MonoBehaviour
{
    static string storagePath;

    void Awake()
    {
        storagePath = Application.dataPath + "/Resources/";
    }

    public static void Save<T>(T item, string path)
    {
        string filePath = storagePath + path + ".json";
        string json = JsonMapper.ToJson(item);
        File.WriteAllText(filePath, json, Encoding.UTF8);
    }

    /// <summary>
    /// item only fixes T; a missing asset leaves jsonText null.
    /// </summary>
    public static T Load<T>(T item, string path)
    {
        TextAsset jsonText = Resources.Load(path) as TextAsset;
        return JsonMapper.ToObject<T>(jsonText.ToString());
    }
}
