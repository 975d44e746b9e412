/*
 * Singleton registry of 26 shrine slots, each holding a Rubble site or the Shrine built on it.
 * Rubble and Shrine move themselves in and out through Set, which raises BuiltEvent or
 * DestroyedEvent when a slot turns built or unbuilt. Slots can be saved as signed type codes and
 * rebuilt from them, and the enemy's starting shrines are built on the sites listed in
 * shrineIndexes. GUIController reads the array directly.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShrineManager : MonoBehaviour
{
    private static ShrineManager ins;
    public ShrineData PShrineData;
    public ShrineData EShrineData;
    public delegate void OnShrineChangeDelegate(Shrine shrine);
    public int[] shrineIndexes;

    
    public Shribble[] shribbles = new Shribble[26];

    public static ShrineManager Instance()
    {
        return ins;
    }

    public void Awake()
    {
        if (ins == null) ins = this;
        else if (ins != this) Destroy(gameObject);
    }
    
    //Builded and destroyed events for timeline
    public event OnShrineChangeDelegate BuiltEvent;
    public event OnShrineChangeDelegate DestroyedEvent;
    public void Set(Shribble shribble, int index)
    {
        // Events compare the incoming entry with the slot's current one. A built shrine over an
        // empty or unbuilt slot raises BuiltEvent, and unbuilt rubble over a built shrine raises
        // DestroyedEvent with the old shrine. A null entry just clears the slot.
        if (shribble != null)
        {
            if (shribble.isBuilt && (shribbles[index] == null || !shribbles[index].isBuilt))
            {
                if (BuiltEvent != null)
                    BuiltEvent(shribble as Shrine);
            }
            else if (shribbles[index] != null && !shribble.isBuilt && shribbles[index].isBuilt)
            {
                if (DestroyedEvent != null)
                    DestroyedEvent(shribbles[index] as Shrine);
            }
        }
        shribbles[index] = shribble;
    }
    
    public int[] SaveShrines()
    {
        int[] save = new int[26];
        for (int i = 0; i < 26; i++)
            save[i] = shribbles[i] == null ? 0 : shribbles[i].isPlayers ? shribbles[i].type : -shribbles[i].type;
        return save;
    }

    public void LoadShrines(int[] saved)
    {

        for (int i = 0; i < saved.Length; i++)
        {
            // A nonzero entry needs its slot to hold a Rubble. E.g. 3 builds PShrineData.items[2]
            // for the player, and -2 builds EShrineData.items[1] for the enemy.
            if (saved[i] != 0)
            {
                Rubble rubble = shribbles[i] as Rubble;
                if (saved[i] > 0)
                {
                    rubble.SetTypeOfShrine(PShrineData.items[saved[i] - 1].shrine, saved[i],
                                            PShrineData.clothMaterial, PShrineData.items[saved[i] - 1].effect, true);
                }
                else
                {
                    rubble.SetTypeOfShrine(EShrineData.items[-saved[i] - 1].shrine, -saved[i], 
                                            EShrineData.clothMaterial, EShrineData.items[-saved[i] - 1].effect, false);
                }
                rubble.BuildShrine();
            } 
        }
    }

    public Shribble GetClosestRubble(Vector3 position)
    {
        // Linear scan that returns null when no slot holds unbuilt rubble.
        Shribble closest = null;
        float minDist = float.MaxValue;

        foreach (Shribble shribble in shribbles)
            if (shribble is Rubble && !shribble.isBuilt)
            {
                float dist = (shribble.transform.position - position).magnitude;
                if (dist < minDist)
                {
                    minDist = dist;
                    closest = shribble;
                    
                }
            }
        return closest;
    }

    public void BuildInitialEnemyShrines()
    {
        // This only logs, and the loop still runs over every listed index.
        if (shrineIndexes.Length > 26)
        {
            Debug.LogError("Trying to build too many shrines");
        }
        for (int i = 0; i < shrineIndexes.Length; i++)
        {
            int shrineIndex = shrineIndexes[i];
            // Empty or already built slots are skipped, but they still use up their position i in
            // the item choice.
            if (shribbles[shrineIndex] != null && !shribbles[shrineIndex].isBuilt)
            {
                Rubble rubble = shribbles[shrineIndex] as Rubble;
                // Positions 0 to 4 get one of each item in order, types 1 to 5. Later positions
                // alternate items 1 and 0: e.g. i 5 gives type 2 and i 6 gives type 1.
                if (i < 5)
                    rubble.SetTypeOfShrine(EShrineData.items[i].shrine, i + 1, EShrineData.clothMaterial,
                        EShrineData.items[i].effect, false);
                else
                {
                    int j = i % 2;
                    rubble.SetTypeOfShrine(EShrineData.items[j].shrine, j + 1, EShrineData.clothMaterial,
                        EShrineData.items[j].effect, false);
                }

                rubble.BuildShrine();
            }
        }
    }

    public Shribble[] getShribbles()
    {
        return shribbles;
    }
}
