using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using UnityEngine.SceneManagement;
using System.IO;
using UnityEngine.UI;
#if UNITY_EDITOR
using UnityEditor;
#endif

public class StartScene : MonoBehaviour
{
    public Text sav1;
    public Text sav2;
    public Text sav3;

    public void StartSceneByIndex(int SceneIndex)
    {
        SceneManager.LoadScene(SceneIndex);  //Use this when you want to send the index of the scene to be stated.
    }

    public void NewGame(int index)
    {
        FileStream tempFile = File.Create(Application.persistentDataPath + "/temp");
        tempFile.WriteByte(0);
        tempFile.Close();
        StartSceneByIndex(index);
    }
    public void LoadGame(int fileIndex)
    {
        switch (fileIndex)
        {
            case 1:
                if (!File.Exists(Application.persistentDataPath + "/save1" + ".sav")) return;
                break;
            case 2:
                if (!File.Exists(Application.persistentDataPath + "/save2" + ".sav")) return;
                break;
            case 3:
                if (!File.Exists(Application.persistentDataPath + "/save3" + ".sav")) return;
                break;
            default:
                return;
        }
        FileStream tempFile = File.Create(Application.persistentDataPath + "/temp");
        tempFile.WriteByte((byte)fileIndex);
        tempFile.Close();
        StartSceneByIndex(1);
    }

    public void ReadSaves()
    {
        if(File.Exists(Application.persistentDataPath + "/save1" + ".sav"))
        {
            BinaryFormatter bf = new BinaryFormatter { Binder = new SaveBinder() };
            FileStream file = File.Open(Application.persistentDataPath + "/save1" + ".sav", FileMode.Open);
            Save save = (Save)bf.Deserialize(file);
            file.Close();
            sav1.text = ((int)save.time / 60).ToString() + ":" + ((int)save.time % 60).ToString("D2");
        } else
        {
            sav1.text = "No Save";
        }
        if (File.Exists(Application.persistentDataPath + "/save2" + ".sav"))
        {
            BinaryFormatter bf = new BinaryFormatter { Binder = new SaveBinder() };
            FileStream file = File.Open(Application.persistentDataPath + "/save2" + ".sav", FileMode.Open);
            Save save = (Save)bf.Deserialize(file);
            file.Close();
            sav2.text = ((int)save.time / 60).ToString() + ":" + ((int)save.time % 60).ToString("D2");
        }
        else
        {
            sav2.text = "No Save";
        }
        if (File.Exists(Application.persistentDataPath + "/save3" + ".sav"))
        {
            BinaryFormatter bf = new BinaryFormatter { Binder = new SaveBinder() };
            FileStream file = File.Open(Application.persistentDataPath + "/save3" + ".sav", FileMode.Open);
            Save save = (Save)bf.Deserialize(file);
            file.Close();
            sav3.text = ((int)save.time / 60).ToString() + ":" + ((int)save.time % 60).ToString("D2");
        }
        else
        {
            sav3.text = "No Save";
        }
    }
}
