/*
 * One radial menu button. SetData stores its MenuItem and shows the default sprite, and it must
 * run before either sprite setter is called.
 */
using UnityEngine;
using UnityEngine.UI;

public class RadialButton : MonoBehaviour {

    public Image image;
    private bool selected = false;

    private MenuItem data;

    public void SetData(MenuItem data)
    {
        this.data = data;
        SetDefaultSprite();
    }

    public void SetDefaultSprite()
    {
        image.sprite = data.defaultSprite;
    }

    public void SetSelectedSprite()
    {
        image.sprite = data.selectedSprite;
    }
}
