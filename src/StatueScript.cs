/*
 * On interaction, hides this pickup and reports a gathered statue.
 */
using UnityEngine;

public class StatueScript : Item {
    public override void Interact()
    {
        gameObject.SetActive(false);
        PState.AddResource(ResourceGatheredEvent.ResourceType.STATUE);
    }
}
