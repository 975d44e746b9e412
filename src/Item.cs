/*
 * Interactable carrying the PlayerState that pickup subclasses credit when gathered.
 */
using UnityEngine;

public class Item : Interactable
{ 
    public PlayerState PState;
}
