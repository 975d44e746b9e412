/*
 * Asset for one side's shrine choices: each item adds a shrine prefab and effect, and item i
 * builds type i+1.
 */
using UnityEngine;
[CreateAssetMenu(fileName = "ShrineData", menuName = "Shrine Data")]
public class ShrineData : ScriptableObject {
    public ShrineItem[] items;
    public Material clothMaterial;
    public GameObject ownerEffect;

    [System.Serializable]
    public class ShrineItem : MenuItem{ 
        public Shrine shrine;
        
        public GameObject effect;
    }
}
