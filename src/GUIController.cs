/*
 * Singleton HUD that each frame copies player state into the health and stamina fill bars, the
 * seven inventory counters and ten shrine counters, five kinds for each side. Interact opens and
 * closes the radial build menu through SpawnRadialMenu and DestroyRadialMenu, and these must come
 * in pairs because only the latest menu is held. Shrine counts are read from ShrineManager's slot
 * array, so a ShrineManager must exist in the scene.
 */
using UnityEngine;
using UnityEngine.UI;


public class GUIController : MonoBehaviour
{
    public static GUIController ins;
    public PlayerData PData;
    public PlayerState PState;
    
    public Image HPbar;
    public Image StaminaBar;

    public RadialMenu menuPrefab;
    private RadialMenu menu;

    public Text stickCount;
    public Text ropeCount;
    public Text crystalCount;
    public Text mushroomCount;
    public Text flowerCount;
    public Text statueCount;
    public Text skullCount;

    public Text PCrystal;
    public Text PFlower;
    public Text PMushroom;
    public Text PSkull;
    public Text PStatue;
    public Text ECrystal;
    public Text EFlower;
    public Text EMushroom;
    public Text ESkull;
    public Text EStatue;

    public static GUIController Instance()
    {
        return ins;
    }
    
    /// <summary>
    /// A second instance destroys its own game object, so Instance() keeps returning the first one.
    /// </summary>
    private void Awake() {
        if (ins == null) ins = this;
        else if (ins != this) Destroy(gameObject);
    }

    private void Update()
    {
        UpdateHP();
        UpdateStamina();
        UpdateInv();
        UpdateShrines();
    }

    public void SpawnRadialMenu(MenuItem[] data)
    {
        // Parented with worldPositionStays false, so the menu keeps its prefab layout under this
        // object.
        menu = Instantiate(menuPrefab);
        menu.transform.SetParent(transform, false);
        menu.SpawnButtons(data);
    }

    public int DestroyRadialMenu()
    {
        // Read before destroying: -1 is the centre button, -2 means nothing was highlighted yet,
        // and 0 and up index the ring buttons.
        int selected = menu.GetSelected();
        Destroy(menu.gameObject); 
        return selected;
    }

    private void UpdateHP()
    {
        HPbar.fillAmount = PState.HP / PState.maxHP; 
    }
    
    private void UpdateStamina()
    {
        StaminaBar.fillAmount = PState.stamina / PState.maxStamina;
    }

    private void UpdateInv()
    {
        stickCount.text = PState.sticks.ToString();
        ropeCount.text = PState.ropes.ToString();
        crystalCount.text = PState.crystals.ToString();
        mushroomCount.text = PState.mushrooms.ToString();
        flowerCount.text = PState.flowers.ToString();
        statueCount.text = PState.statues.ToString();
        skullCount.text = PState.skulls.ToString();
    }

    public void UpdateShrines()
    {
        // Counts are rebuilt from zero every frame, so they match the current slot contents.
        Shribble[] shrines = ShrineManager.Instance().getShribbles();

	    int eStatue = 0, eCrystal = 0, eFlower = 0, eMushroom = 0, eSkull = 0;
	    int pStatue = 0, pCrystal = 0, pFlower = 0, pMushroom = 0, pSkull = 0;
	    
	    for (int i = 0; i < shrines.Length; i++)
	    {
	        // Empty slots and unbuilt sites count for nobody.
	        if (shrines[i] == null || !shrines[i].isBuilt)
	            continue;
	        // Type codes follow the build menu order plus one: 1 crystal, 2 statue, 3 flower, 4
	        // skull, 5 mushroom; any other code is not counted. E.g. a built enemy shrine of type
	        // 4 raises ESkull by one.
	        switch (shrines[i].type)
	        {
		        case 1:
			        if (shrines[i].isPlayers)
				        pCrystal++;
			        else
				        eCrystal++;
			        break;
		        case 2:
					if (shrines[i].isPlayers)
				        pStatue++;
			        else
				        eStatue++;
			        break;
		        case 3:
			        if (shrines[i].isPlayers)
				        pFlower++;
			        else
				        eFlower++;
			        break;
		        case 4:
					if (shrines[i].isPlayers)
				        pSkull++;
			        else
				        eSkull++;
			        break;
		        case 5:
					if (shrines[i].isPlayers)
				        pMushroom++;
			        else
				        eMushroom++;
			        break;
	        }
	    }
	    PCrystal.text = pCrystal.ToString();
        PFlower.text = pFlower.ToString();
        PMushroom.text = pMushroom.ToString();
        PSkull.text = pSkull.ToString();
        PStatue.text = pStatue.ToString();
        ECrystal.text = eCrystal.ToString();
        EFlower.text = eFlower.ToString();
        EMushroom.text = eMushroom.ToString();
        ESkull.text = eSkull.ToString();
        EStatue.text = eStatue.ToString();
    }
}
