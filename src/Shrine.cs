/*
 * Base for a built shrine. It adds up damage until the total passes breakingDamage, and then
 * Terminate hands its slot back to the Rubble it came from and destroys itself. Rubble.BuildShrine
 * supplies the rubble, slot index and state references before the shrine's first frame.
 */
using StateStuff;
using UnityEngine;
using UnityEngine.UI;

public class Shrine : Shribble {
    public float breakingDamage;
    private Rubble rubble;
    private int index;
    private float curDamage;

    private void Start()
    {
        isBuilt = true;
        gameObject.tag = "Shrine";
        curDamage = 0;
    }

    public void OnDamage(float damage)
    {
	    curDamage += damage;
        // Breaks only when strictly above breakingDamage: with a limit of 10, a total of 10 holds
        // and 10.5 breaks.
        if (curDamage > breakingDamage)
            Terminate();
    }

    public void SetRubbleIndexAndData(Rubble rubble, int index, EnemyState EState, PlayerState PState, GeneralData GData)
    {
        this.rubble = rubble;
        this.index = index;

        this.EState = EState;
        this.PState = PState;
        this.GData = GData;
    }

    public void SetIsPlayers(bool isPlayers)
    {
        this.isPlayers = isPlayers;
    }

    public override void Terminate()
    {
        // The rubble is reactivated and put back in the slot first, so ShrineManager sees unbuilt
        // rubble replace this built shrine and raises DestroyedEvent.
        rubble.gameObject.SetActive(true);
        ShrineManager.Instance().Set(rubble, index);
        rubble.Terminate();
        // Destroy waits for the end of the frame; a subclass's Update must not put its effect
        // back before then.
        enabled = false;
        Destroy(gameObject);
    }
}
