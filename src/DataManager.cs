/*
 * Saves and loads the player's record, money and purchased-palette flags as one binary file in the
 * persistent data folder. SaveData builds a DataToSave, whose constructor copies those values from
 * GameManager.Instance at that moment, so GameManager must already exist and hold the values to
 * keep. LoadData hands back a new DataToSave read from the file, or null when no file exists.
 */
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using UnityEngine;

public class DataManager : MonoBehaviour
{
    public static DataManager instance { get; private set; }

    private void Start()
    {
        instance = this;
    }

    public void SaveData()
    {

        BinaryFormatter formatter = new BinaryFormatter();
        // The constructor reads GameManager.Instance, so whatever record, money and buyed hold
        // right now is what gets written.
        DataToSave data = new DataToSave();
        FileStream saveFile = File.Create(Path);

        formatter.Serialize(saveFile, data);
        saveFile.Close();
        Debug.Log("Data will be saved");
    }

    public DataToSave LoadData()
    {
        if (File.Exists(Path))
        {

            BinaryFormatter formatter = new BinaryFormatter();
            using FileStream saveFile = File.Open(Path, FileMode.Open);

            DataToSave data = (DataToSave)formatter.Deserialize(saveFile);
            saveFile.Close();

            Debug.Log("Data will be loaded");
            return data;

        }
        else
        {
            Debug.LogError("error not file");
            // Callers treat null as "no save yet" and keep their own defaults.
            return null;
        }
    }

    public string Path
    {
        get
        {
            return Application.persistentDataPath + "/Game.dat";
        }
    }
}


/// <summary>
/// puntuation stores the best score (GameManager.record), not the points of the current round.
/// </summary>
[System.Serializable]
public class DataToSave
{
    public int puntuation;
    public int money;
    public bool[] buyed;

    public DataToSave()
    {
        puntuation = GameManager.Instance.record;
        money = GameManager.Instance.money;
        buyed = GameManager.Instance.buyed;
    }
}
