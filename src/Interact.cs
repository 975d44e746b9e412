/*
 * Each frame casts a ray along this object's forward axis, up to PState.interactDistance on the
 * Interactable layer, and keeps the Interactable it hits as the observed target. While a target is
 * held, E starts and ends its interaction. On a Rubble with no type chosen, Q holds the radial
 * build menu open through GUIController, and releasing Q pays for the chosen shrine via
 * InventoryManager and assigns it. Losing the target, or the interrupted flag, ends highlight,
 * interaction and any open menu.
 */
using UnityEngine;
using UnityEngine.UI;

public class Interact : MonoBehaviour
{
    public ShrineData PShrineData;
    public PlayerState PState;
    public bool interrupted;
    private Interactable observedObject = null;
    public InventoryManager IManager;
    private bool radialSpawned = false;

	private void Update()
    {
	    if (IsObservingObject())
        {
            observedObject.Highlight();
            
            if (interrupted) 
                ProcessInterruption();
            else
                ProcessInput();
        }
        else
        {
            // The target was lost this frame: end its interaction and close any menu before
            // letting it go.
            if (observedObject != null)
            {
                ProcessInterruption();
                observedObject = null;
            }
        }
    }

    private void ProcessInput()
    {
        if (Input.GetKeyDown("e"))
            observedObject.Interact();
        if (Input.GetKeyUp("e"))
            observedObject.EndInteract();
        // The build menu is offered only before a type is picked and before construction starts.
        if (observedObject is Rubble && (observedObject as Rubble).TypeNotChosenYet())
        {
            if (Input.GetKeyDown("q"))
            {
                radialSpawned = true;
                GUIController.Instance().SpawnRadialMenu(PShrineData.items);
            }
            // radialSpawned skips a key-up with no menu, such as Q pressed before the rubble came
            // into view.
            if (Input.GetKeyUp("q") && radialSpawned)
            {
                radialSpawned = false;
                int choice = GUIController.Instance().DestroyRadialMenu();
                // -1 is the centre button, which cancels. Index i builds PShrineData.items[i] as
                // type i+1 (e.g. choice 2 gives type 3), and only if RemoveResources takes its
                // cost.
                if (choice > -1)
                {
                    if (observedObject is Rubble && IManager.RemoveResources((InventoryManager.ShrineType) choice))
                    {
                        Rubble rubble = observedObject as Rubble;
                        rubble.SetTypeOfShrine(PShrineData.items[choice].shrine, choice + 1, PShrineData.clothMaterial, PShrineData.items[choice].effect, true);
                    }
                    
                    // Cleared whether or not the purchase went through, so the next frame acquires
                    // the target again with its new state.
                    observedObject = null;
                }
            }
        }
            
    }

    private void ProcessInterruption()
    {
        observedObject.EndHighlight();
        observedObject.EndInteract();
        if (radialSpawned)
        {
            radialSpawned = false;
            GUIController.Instance().DestroyRadialMenu();
        }
    }

    private void ProcessInventoryInteraction()
    {
        if (Input.GetKeyDown("q"))
            radialSpawned = true;
        if (Input.GetKeyUp("q"))
            radialSpawned = false;
        
    }

    private void OnDemaged()
    {
        if (radialSpawned)
        {
            radialSpawned = false;
            GUIController.Instance().DestroyRadialMenu();
        }
        
    }

    /// <summary>
    /// When the ray hits a different object than the held target, this restores the old one and
    /// returns false. Update then interrupts and drops it, and the new object is taken on the next
    /// frame; e.g. looking from rubble A to rubble B ends A's interaction first.
    /// </summary>
    private bool IsObservingObject()
    {
        RaycastHit hit;
        if (Physics.Raycast(transform.position, transform.forward, out hit, PState.interactDistance, LayerMask.GetMask("Interactable")))
        {
            Interactable prevInteractable = observedObject;
            observedObject = hit.collider.gameObject.GetComponent(typeof(Interactable)) as Interactable;
            
            if (prevInteractable != null && !prevInteractable.Equals(observedObject))
            {
                observedObject = prevInteractable;
                return false;
            }
            return true;
        }
        return false;
    }
}
