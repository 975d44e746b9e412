/*
 * Base for anything the player can look at and use; every hook here does nothing.
 */
using UnityEngine;

public class Interactable : MonoBehaviour
{
    protected bool interactionEnabled = true;
    public virtual void Interact() {}
    public virtual void EndInteract() {}
    public virtual void Terminate() {}
    public void Highlight() {}
    public void EndHighlight() {}
}
