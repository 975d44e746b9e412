using UnityEngine.SceneManagement;
using UnityEngine;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine.UI;
#if UNITY_EDITOR
using UnityEditor;
#endif

public class PauseMenu : MonoBehaviour
{
    public Canvas mainUI;
    private bool paused = false;

    public RectTransform mainPanel;
    public RectTransform savePanel;
    public Text sav1;
    public Text sav2;
    public Text sav3;
    public RectTransform settPanel;
    public RectTransform controlPanel;
    public RectTransform shrinePanel;

    public Canvas pauseUI;

    public PlayerState PState;
    public EnemyState EState;
    public GameObject player;
    public GameObject mCamera;
    public GameObject dirLight;
    public GameObject enemy;

    public Logger logger;

    private void Awake()
    {
    }
    // Update is called once per frame
    void Update()
    {

        if (Input.GetKeyDown("escape") && PState.playing)
        {
            paused = togglePause();
        }

    }

    private bool togglePause()
    {
        //Time.timeScale is the time the game runs at, 0 = paused, 1 = normal speed.
        if (Time.timeScale == 0f)
        {

            //Deactivate pause UI/Activate Normal UI.
            Time.timeScale = 1f;
            mainPanel.gameObject.SetActive(true);
            savePanel.gameObject.SetActive(false);
            settPanel.gameObject.SetActive(false);
            controlPanel.gameObject.SetActive(false);
            shrinePanel.gameObject.SetActive(false);
            mainUI.gameObject.SetActive(true);
            pauseUI.gameObject.SetActive(false);
            Cursor.lockState = CursorLockMode.Locked;
            Cursor.visible = false;
            return false;
        }
        else
        {

            //Activate pause UI/Deactivate Normal UI.
            Time.timeScale = 0f;
            mainUI.gameObject.SetActive(false);
            pauseUI.gameObject.SetActive(true);
            Cursor.lockState = CursorLockMode.None;
            Cursor.visible = true;
            return true;
        }
    }

    public void ReadSaves()
    {
        if(File.Exists(Application.persistentDataPath + "/save1" + ".sav"))
        {
            BinaryFormatter bf = new BinaryFormatter { Binder = new SaveBinder() };
            FileStream file = File.Open(Application.persistentDataPath + "/save1" + ".sav", FileMode.Open);
            Save save = (Save)bf.Deserialize(file);
            file.Close();
            if((int)save.time % 60 < 10)
            {
                sav1.text = ((int)save.time / 60).ToString() + ":0" + ((int)save.time % 60).ToString();
            }else
                sav1.text = ((int)save.time / 60).ToString() + ":" + ((int)save.time % 60).ToString();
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
            if ((int)save.time % 60 < 10)
            {
                sav2.text = ((int)save.time / 60).ToString() + ":0" + ((int)save.time % 60).ToString();
            }
            else
                sav2.text = ((int)save.time / 60).ToString() + ":" + ((int)save.time % 60).ToString();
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
            if ((int)save.time % 60 < 10)
            {
                sav3.text = ((int)save.time / 60).ToString() + ":0" + ((int)save.time % 60).ToString();
            }
            else
                sav3.text = ((int)save.time / 60).ToString() + ":" + ((int)save.time % 60).ToString();
        }
        else
        {
            sav3.text = "No Save";
        }
    }
    //Called by UI element "Continue".
    public void Continue()
    {
        Time.timeScale = 1f;
        mainUI.gameObject.SetActive(true);
        pauseUI.gameObject.SetActive(false);
        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;
    }

    public void EndGame()
    {
#if UNITY_EDITOR
        EditorApplication.isPlaying = false;
#else
        Application.Quit();
#endif
    }

    public void GotoMenu()
    {
        pauseUI.gameObject.SetActive(false);
        SceneManager.LoadScene(0);
    }

    //Called by UI element "Save".
    public void SaveGame(int slot)
    {
        Save save = new Save();

        save.playerPosX = player.transform.position.x;
        save.playerPosY = player.transform.position.y;
        save.playerPosZ = player.transform.position.z;

        save.playerRotX = player.transform.rotation.x;
        save.playerRotY = player.transform.rotation.y;
        save.playerRotZ = player.transform.rotation.z;
        save.playerRotW = player.transform.rotation.w;

        save.cameraRotX = mCamera.transform.rotation.x;
        save.cameraRotY = mCamera.transform.rotation.y;
        save.cameraRotZ = mCamera.transform.rotation.z;
        save.cameraRotW = mCamera.transform.rotation.w;

        save.playerVelX = player.GetComponent<Rigidbody>().velocity.x;
        save.playerVelY = player.GetComponent<Rigidbody>().velocity.y;
        save.playerVelZ = player.GetComponent<Rigidbody>().velocity.z;

        save.playerHP = PState.HP;

        save.playerStamina = PState.stamina;

        save.playerReloadCounter = player.GetComponent<PlayerJavelinThrow>().GetReloadCounter();

        save.sticks = PState.sticks;
        save.ropes = PState.ropes;
        save.crystals = PState.crystals;
        save.mushrooms = PState.mushrooms;
        save.flowers = PState.flowers;
        save.statues = PState.statues;
        save.skulls = PState.skulls;

        save.time = dirLight.GetComponent<Timer>().GetTime();

        save.enemyPosX = enemy.transform.position.x;
        save.enemyPosY = enemy.transform.position.y;
        save.enemyPosZ = enemy.transform.position.z;

        save.enemyRotX = enemy.transform.rotation.x;
        save.enemyRotY = enemy.transform.rotation.y;
        save.enemyRotZ = enemy.transform.rotation.z;
        save.enemyRotW = enemy.transform.rotation.w;

        save.enemyHP = EState.HP;

        save.shrines = ShrineManager.Instance().SaveShrines();

        save.log = logger.events;

        save.snapHeight = (int)logger.shots[0].rect.height;
        save.snapWidth = (int)logger.shots[0].rect.width;
        save.snapCount = logger.shots.Count;
        const int snapThreshold = 16384;
        int rowsPerCol = snapThreshold / save.snapHeight;
        save.snapCols = (save.snapCount / rowsPerCol) + 1;

        string sfname = "save" + slot.ToString() + ".sav";
        BinaryFormatter bf = new BinaryFormatter();
        FileStream file = File.Create(Application.persistentDataPath + "/" + sfname);
        bf.Serialize(file, save);
        file.Close();

        int snapHeight = save.snapHeight;
        int snapWidth = save.snapWidth;
        Texture2D snapSheet = new Texture2D(snapWidth * save.snapCols, snapHeight * (save.snapCols == 1? save.snapCount : rowsPerCol), TextureFormat.RGB24, false);
        int i = 0;
        foreach(Sprite snapshot in logger.shots)
        {
            snapSheet.SetPixels((i / rowsPerCol) * snapWidth, (i % rowsPerCol) * snapHeight, snapWidth, snapHeight, snapshot.texture.GetPixels((int)snapshot.rect.x, (int)snapshot.rect.y, snapWidth, snapHeight));
            i++;
        }
        byte[] imageBytes = snapSheet.EncodeToJPG();
        Destroy(snapSheet);

        sfname = "save" + slot.ToString() + ".snap";
        file = File.Create(Application.persistentDataPath + "/" + sfname);

        file.Write(imageBytes, 0, imageBytes.Length);
        file.Close();

        Debug.Log("SAVED");

        switch(slot)
        {
            case 1:
                sav1.text = ((int)save.time / 60).ToString() + ":" + ((int)save.time % 60).ToString("D2");
                break;
            case 2:
                sav2.text = ((int)save.time / 60).ToString() + ":" + ((int)save.time % 60).ToString("D2");
                break;
            case 3:
                sav3.text = ((int)save.time / 60).ToString() + ":" + ((int)save.time % 60).ToString("D2");
                break;
        }
    }
}
