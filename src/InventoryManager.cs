/*
 * Checks and spends the player's seven resource counts against the price of a shrine type. Prices
 * come from the ShrineData item whose index equals the enum's integer value. RemoveResources runs
 * HasResources first, so a purchase either takes every cost or takes nothing.
 */
using UnityEngine;

public class InventoryManager : MonoBehaviour
{
    /// <summary>
    /// The values index PSData.items directly, so the items must be stored in this order, from
    /// CRYSTAL at 0 through MUSHROOM at 4.
    /// </summary>
    public enum ShrineType
    {
        CRYSTAL = 0,
        STATUE,
        FLOWER,
        SKULL,
        MUSHROOM,
    };

    public PlayerState PState;
    public ShrineData PSData;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Returns false at the first resource whose price exceeds the held count. An equal count
    /// passes, so 3 sticks against a price of 3 is enough.
    /// </summary>
    public bool HasResources(ShrineType sType)
    {
        if (PSData.items[(int)sType].price.stick > PState.sticks)
        {
            return false;
        }
        if (PSData.items[(int)sType].price.rope > PState.ropes)
        {
            return false;
        }
        if (PSData.items[(int)sType].price.crystal > PState.crystals)
        {
            return false;
        }
        if (PSData.items[(int)sType].price.mushroom > PState.mushrooms)
        {
            return false;
        }
        if (PSData.items[(int)sType].price.staute > PState.statues)
        {
            return false;
        }
        if (PSData.items[(int)sType].price.flower > PState.flowers)
        {
            return false;
        }
        if (PSData.items[(int)sType].price.skull > PState.skulls)
        {
            return false;
        }
        return true;
    }

    public bool RemoveResources(ShrineType sType)
    {
        if (!HasResources(sType))
        {
            return false;
        }
        PState.sticks -= PSData.items[(int)sType].price.stick;
        PState.ropes -= PSData.items[(int)sType].price.rope;
        PState.crystals -= PSData.items[(int)sType].price.crystal;
        PState.mushrooms -= PSData.items[(int)sType].price.mushroom;
        PState.statues -= PSData.items[(int)sType].price.staute;
        PState.flowers -= PSData.items[(int)sType].price.flower;
        PState.skulls -= PSData.items[(int)sType].price.skull;
        return true;
    }
}
