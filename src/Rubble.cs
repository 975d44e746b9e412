/*
 * A shrine site that holds a slot in ShrineManager until it is built over. The player or
 * ShrineManager first picks a shrine with SetTypeOfShrine. Holding E then plays the Build
 * animation, whose normalized time is the progress, and releasing early plays Destroy from the
 * matching point. When Build completes, BuildShrine spawns the shrine and hands it this site's
 * slot, index and state references. The rubble stays hidden until that shrine's Terminate brings
 * it back.
 */
using UnityEngine;
using UnityEngine.UI;

public class Rubble : Shribble {
    public int index;
    public bool typeChosen;

    private Shrine shrinePrefab;
    private Material clothMaterial;

    public float progress;

    private bool beingConstructed;
    private bool beingDestroyed;
    private bool changeOccured;

    private Animator animator;

    private GameObject effect;

    private void Start()
    {
        isBuilt = false;
        // Registering an unbuilt site fires neither ShrineManager event.
        ShrineManager.Instance().Set(this, index);
        type = 0;
        animator = GetComponent<Animator>();
        beingConstructed = false;
        changeOccured = false;
	    typeChosen = false;
	    progress = 0f;
	    gameObject.tag = "Rubble";
    }

    private void Update()
    {
        ProcessConstruction();
    }

    public void SetTypeOfShrine(Shrine shrine, int type, Material clothMaterial, GameObject effectPrefab, bool isPlayers)
    {
        // A second call before the shrine is built changes only the type code. Prefab, owner,
        // material and effect stay from the first call, and no second effect is spawned.
        if (!typeChosen)
        {
            shrinePrefab = shrine;
            this.isPlayers = isPlayers;
            this.clothMaterial = clothMaterial;

            effect = Instantiate(effectPrefab);
            effect.transform.SetParent(transform);
            effect.transform.position = transform.position;            
        }
        
        typeChosen = true;
        
        this.type = type;
    }

    public void BuildShrine()
    {
        Shrine newShrine = Instantiate(shrinePrefab);
        // The cloth is set on the copy, so the prefab shared by other sites keeps its own.
        foreach (Transform t in newShrine.transform)
        {
            if (t.gameObject.name == "Cloth")
            {
                Renderer renderer = t.gameObject.GetComponent<Renderer>();
                renderer.material = clothMaterial;
                break;
            }
        }
        // The type code moves to the shrine and the site goes back to 0.
        newShrine.type = type;                       
        type = 0;
        newShrine.transform.position = transform.position;
        // Owner and state references are set right after Instantiate, before the shrine's Start
        // runs, and the shrine subclasses apply their effects there.
        newShrine.SetRubbleIndexAndData(this,index,EState,PState,GData);
        newShrine.SetIsPlayers(isPlayers);
	    // isBuilt must be true before Set, so ShrineManager sees a built shrine replacing unbuilt
	    // rubble and raises BuiltEvent.
	    newShrine.isBuilt = true;
        ShrineManager.Instance().Set(newShrine, index);
	    typeChosen = false;
        Destroy(effect);
        gameObject.SetActive(false);
    }

    public void ProcessConstruction()
    {
        if (beingConstructed || beingDestroyed)
        {
            // On the frame an animation starts, progress is reset to 0 instead of read, because
            // the animator's state info can still describe the previous clip until it next
            // updates.
            if (changeOccured)
            {
                progress = 0;
                changeOccured = false;
            }
            else
                progress = animator.GetCurrentAnimatorStateInfo(0).normalizedTime;

            // Only a finished Build spawns the shrine; a finished Destroy just frees the site for
            // new interaction.
            if (progress >= 1)
            {
                if (beingConstructed)
                    BuildShrine();
                beingConstructed = false;
                beingDestroyed = false;
            }
        }
    }

    public override void Interact()
    {
        if (ConstructionNotStartedYet() && typeChosen)
        {
            beingConstructed = true;
            animator.Play("Build");
            changeOccured = true;
        }
    }

    public override void EndInteract()
    {
        if (ConstructionInProgress())
        {
            beingConstructed = false;
            // Destroy starts where Build stopped: at progress 0.3 it starts at normalized time
            // 0.7, so only the remaining 0.3 of the clip plays.
            animator.Play("Destroy", 0, 1 - progress);
            beingDestroyed = true;
            changeOccured = true;
        }
    }

    public override void Terminate()
    {
        // Called when the built shrine breaks: Destroy plays from the start, and the site refuses
        // new interaction until it ends.
        animator.Play("Destroy");
        beingDestroyed = true;
        changeOccured = true;
    }

    public bool ConstructionNotStartedYet()
    {
        return !beingConstructed && !beingDestroyed;
    }

    public bool TypeNotChosenYet()
    {
        return ConstructionNotStartedYet() && !typeChosen;
    }

    private bool ConstructionInProgress()
    {
        return beingConstructed && !beingDestroyed;
    }
}
