/*
 * Restores a play scene from one of three save slots when the scene starts. The slot number is
 * read from a one-byte temp file written before the scene loads; with no temp file the game starts
 * fresh with the initial enemy shrines. For a numbered slot, a Save is deserialized from the .sav
 * file and the .snap sheet is cut back into logger sprites. Then the player, camera, enemy,
 * resources, clock, shrines and event log are restored in turn.
 */
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

/// <summary>
/// Flat record of one saved game. Positions, rotations and velocities are stored as separate float
/// components and rebuilt into Vector3 and Quaternion values on load.
/// </summary>
[System.Serializable]

public class Save
{
    public float playerPosX;
    public float playerPosY;
    public float playerPosZ;

    public float playerRotX;
    public float playerRotY;
    public float playerRotZ;
    public float playerRotW;

    public float cameraRotX;
    public float cameraRotY;
    public float cameraRotZ;
    public float cameraRotW;

    public float playerVelX;
    public float playerVelY;
    public float playerVelZ;

    public float playerHP;

    public float playerStamina;

    public float playerReloadCounter;

    public int sticks;
    public int ropes;
    public int crystals;
    public int mushrooms;
    public int flowers;
    public int statues;
    public int skulls;

    public float time;

    public float enemyPosX;
    public float enemyPosY;
    public float enemyPosZ;

    public float enemyRotX;
    public float enemyRotY;
    public float enemyRotZ;
    public float enemyRotW;

    public float enemyHP;

    [SerializeField]
    public List<GameEvent> log;

    /// <summary>
    /// Layout of the snapshot sheet in the matching .snap file: each shot's pixel size, the number
    /// of shots and the number of columns they fill.
    /// </summary>
    public int snapHeight;
    public int snapWidth;
    public int snapCount;
    public int snapCols;

    public int[] shrines;
}

/// <summary>
/// Lets a save file name only the types a Save holds: the game's own and the list of the log.
/// </summary>
public class SaveBinder : SerializationBinder
{
    /// <summary>
    /// The log list is matched by its full name before the assembly lookup because
    /// List&lt;GameEvent&gt; is a generic library type outside the game's assembly. The
    /// assemblyName argument is ignored, and any other name the game assembly doesn't define
    /// throws, which aborts Deserialize.
    /// </summary>
    public override System.Type BindToType(string assemblyName, string typeName)
    {
        if (typeName == typeof(List<GameEvent>).FullName)
            return typeof(List<GameEvent>);
        System.Type type = typeof(Save).Assembly.GetType(typeName);
        if (type == null)
            throw new SerializationException("A save can't hold " + typeName);
        return type;
    }
}

public class LoadGame : MonoBehaviour
{
    public PlayerState PState;
    public EnemyState EState;
    public GameObject player;
    public GameObject mCamera;
    public GameObject dirLight;
    public GameObject enemy;

    public Logger logger;

    private void Start()
    {
        int loadSlot;
        // No temp file means the scene was opened without choosing a slot, which is treated as
        // slot 0, a new game.
        if (!File.Exists(Application.persistentDataPath + "/temp"))
        {
            loadSlot = 0;
        }else
        {
            FileStream tempFile = File.Open(Application.persistentDataPath + "/temp", FileMode.Open);
            // Only the first byte is read. An empty file gives -1, which falls to the default case
            // and returns without loading.
            loadSlot = tempFile.ReadByte();
            tempFile.Close();
        }
        Save save;
        FileStream file;
        FileStream snapFile;
        switch (loadSlot)
        {
            case 0:
                ShrineManager.Instance().BuildInitialEnemyShrines();
                return;
            case 1:
                {
                    BinaryFormatter bf = new BinaryFormatter { Binder = new SaveBinder() };
                    file = File.Open(Application.persistentDataPath + "/save1" + ".sav", FileMode.Open);
                    snapFile = File.Open(Application.persistentDataPath + "/save1" + ".snap", FileMode.Open);
                    save = (Save)bf.Deserialize(file);
                    
                }
                break;
            case 2:
                {
                    BinaryFormatter bf = new BinaryFormatter { Binder = new SaveBinder() };
                    file = File.Open(Application.persistentDataPath + "/save2" + ".sav", FileMode.Open);
                    snapFile = File.Open(Application.persistentDataPath + "/save2" + ".snap", FileMode.Open);
                    save = (Save)bf.Deserialize(file);

                }
                break;
            case 3:
                {
                    BinaryFormatter bf = new BinaryFormatter { Binder = new SaveBinder() };
                    file = File.Open(Application.persistentDataPath + "/save3" + ".sav", FileMode.Open);
                    snapFile = File.Open(Application.persistentDataPath + "/save3" + ".snap", FileMode.Open);
                    save = (Save)bf.Deserialize(file);

                }
                break;
            default:  //Errors, etc.
                return;
        }
        if (loadSlot != 0)
        {
            const int snapThreshold = 16384;
            // Shots are stacked in columns at most 16384 pixels tall. With 256-pixel-high shots
            // that is 64 per column, so shot 70 sits in column 1, row 6.
            int rowsPerCol = snapThreshold / save.snapHeight;

            byte[] fileData = new byte[snapFile.Length];
            snapFile.Read(fileData, 0, (int)snapFile.Length);
            snapFile.Close();
            // With one column the texture is as tall as all the shots together, otherwise as tall
            // as one full column.
            Texture2D tex = new Texture2D(save.snapWidth * save.snapCols, save.snapHeight * (save.snapCols == 1 ? save.snapCount : rowsPerCol), TextureFormat.RGB24, false);
            tex.LoadImage(fileData);  // Load the imagedata into the texture (size is set automatically)
            tex.Apply();
            for (int i = 0; i < save.snapCount; i++)
            {
                logger.shots.Add(Sprite.Create(tex, new Rect((i / rowsPerCol) * save.snapWidth, (i % rowsPerCol) * save.snapHeight, save.snapWidth, save.snapHeight), new Vector2(0.5f, 0.5f)));

            }
        }
        file.Close();

        if (File.Exists(Application.persistentDataPath + "/temp"))
        {
            // Removing the marker means a later start of this scene without a menu choice falls
            // back to a new game instead of reloading this slot.
            File.Delete(Application.persistentDataPath + "/temp");
        }

        player.transform.position = new Vector3(save.playerPosX, save.playerPosY, save.playerPosZ);

        player.transform.rotation = new Quaternion(save.playerRotX, save.playerRotY, save.playerRotZ, save.playerRotW);

        mCamera.transform.rotation = new Quaternion(save.cameraRotX, save.cameraRotY, save.cameraRotZ, save.cameraRotW);

        player.GetComponent<Rigidbody>().velocity = new Vector3(save.playerVelX, save.playerVelY, save.playerVelZ);

        PState.HP = save.playerHP;

        PState.stamina = save.playerStamina;

        player.GetComponent<PlayerJavelinThrow>().SetReloadCounter(save.playerReloadCounter);

        PState.sticks = save.sticks;
        PState.ropes = save.ropes;
        PState.crystals = save.crystals;
        PState.mushrooms = save.mushrooms;
        PState.flowers = save.flowers;
        PState.statues = save.statues;
        PState.skulls = save.skulls;

        dirLight.GetComponent<Timer>().SetTime(save.time);
        dirLight.GetComponent<DayNightCycle>().SkipTime(save.time);

        // The enemy is deactivated while its transform is set and then reactivated, so its
        // components go through disable and enable around the jump.
        enemy.gameObject.SetActive(false);
        enemy.transform.position = new Vector3(save.enemyPosX, save.enemyPosY, save.enemyPosZ);
        enemy.transform.rotation = new Quaternion(save.enemyRotX, save.enemyRotY, save.enemyRotZ, save.enemyRotW);
        enemy.gameObject.SetActive(true);

        EState.HP = save.enemyHP;

        ShrineManager.Instance().LoadShrines(save.shrines);

        logger.events = save.log;
        // Adding 0.9999 before flooring rounds the saved time up to the next whole second, so
        // 125.3 gives 126 while exactly 125 stays 125.
        logger.nextShot = Mathf.Floor(0.9999f + save.time);
    }
}
