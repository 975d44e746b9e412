/*
 * Serializable radial-menu entry: an id, default and selected sprites, and a price for each
 * resource kind.
 */
using UnityEngine;

[System.Serializable]
public class MenuItem
{
    public string id;
    public Price price;
    public Sprite defaultSprite;
    public Sprite selectedSprite;
    
    [System.Serializable]
    public class Price
    {
        public int stick;
        public int rope;
        public int crystal;
        public int mushroom;
        public int staute;
        public int flower;
        public int skull;
    }
}
