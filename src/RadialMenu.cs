/*
 * Radial build menu spawned by GUIController. SpawnButtons lays the item buttons on a ring around
 * a centre button, and each frame mouse movement drives a virtual cursor kept inside the ring. The
 * button nearest that cursor is highlighted and its recipe panel shown, and GetSelected reports it
 * when the menu is destroyed. The cursor is unlocked while the menu exists and relocked when it is
 * destroyed.
 */
using UnityEngine;

public class RadialMenu : MonoBehaviour
{	
	public RadialButton buttonPrefab;
    public int buttonOffset;
    public UnityEngine.UI.Image background;
    public MenuItem centerItem;

    private RadialButton[] buttons;
    private RadialButton centerButton;
    private int selected;

    private Vector3 oldCursorPosition;
    private Vector3 virtualCursorPosition;
    private Vector3 menuOffset;
    
    public RectTransform crystalRecipe;
    public RectTransform mushroomRecipe;
    public RectTransform skullRecipe;
    public RectTransform flowerRecipe;
    public RectTransform statueRecipe;

    private void Start()
    {
        // -2 marks no highlighted button, so the first SelectButton has no sprite to reset;
        // menuOffset records the mouse position at opening as the origin for later movement.
        selected = -2;
        oldCursorPosition = new Vector3();
        virtualCursorPosition = new Vector3();
        menuOffset = Input.mousePosition;
        PlayerLookManager.Instance().UnlockCursor();
    }

    private void OnDestroy()
    {
        PlayerLookManager.Instance().LockCursor();
    }

    private void Update()
    {

        ProcessInput();

        SelectButton();
    }

    public void SpawnButtons(MenuItem[] data)
    {
        int n = data.Length;
        buttons = new RadialButton[n];

        for (int i = 0; i < n; i++)
        {
            // Button 0 sits at the top and the rest follow clockwise at equal angles. E.g. with
            // five items, button 1 is at 72 degrees, about (0.95, 0.31) times buttonOffset.
            float angle = i / (float) n * Mathf.PI * 2f;
            Vector3 pos = new Vector3(Mathf.Sin(angle), Mathf.Cos(angle), 0) * buttonOffset;
            RadialButton button = Instantiate(buttonPrefab);
            button.transform.SetParent(transform, false);
            button.transform.localPosition = pos;

            button.SetData(data[i]);

            buttons[i] = button;
        }

        // The centre button keeps the prefab's local position, and GetClosestButton measures the
        // centre from there.
        centerButton = Instantiate(buttonPrefab);
        centerButton.transform.SetParent(transform, false);
        centerButton.SetData(centerItem);
    }

    public int GetSelected()
    {
        return selected;
    }

    private void ProcessInput()
    {
        // The virtual cursor moves by the mouse delta since the last frame, not to the mouse
        // itself, and is then clamped to the ring radius. E.g. with buttonOffset 100, the cursor
        // at (80, 0) and a 50-pixel move right give (130, 0), clamped to (100, 0); a move back
        // left then takes effect at once.
        Vector3 inputOffset = Input.mousePosition - menuOffset;

        virtualCursorPosition += inputOffset - oldCursorPosition;
        if(virtualCursorPosition.magnitude > buttonOffset)
            virtualCursorPosition = virtualCursorPosition.normalized * buttonOffset;

        oldCursorPosition = inputOffset;
    }

    private void SelectButton()
    {
        int closestButton = GetClosestButton();
        // Sprites change only when the nearest button changes.
        if (selected != closestButton)
        {
            if (selected > -1) 
                buttons[selected].SetDefaultSprite();
            else if (selected == -1) 
                centerButton.SetDefaultSprite();

            if (closestButton > -1)
                buttons[closestButton].SetSelectedSprite();
            else if (closestButton == -1) 
                centerButton.SetSelectedSprite();
            selected = closestButton;
        }
    }

    private int GetClosestButton()
    {
        float minDist = float.MaxValue;
        float dist;
        int closestButton = -1;

        // A later ring button replaces the current one only when strictly closer, so ties go to
        // the lower index.
        for (int i = 0; i < buttons.Length; i++)
        {
            dist = (buttons[i].transform.localPosition - virtualCursorPosition).magnitude;
            if (dist < minDist)
            {
                closestButton = i;
                minDist = dist;
            }
        }

        dist = (centerButton.transform.localPosition - virtualCursorPosition).magnitude;
        // The centre wins only when strictly closer than every ring button, and then all recipe
        // panels are hidden. With no ring buttons, minDist stays at float.MaxValue, so the centre
        // always wins.
        if (dist < minDist)
        {
            crystalRecipe.gameObject.SetActive(false);
            mushroomRecipe.gameObject.SetActive(false);
            statueRecipe.gameObject.SetActive(false);
            skullRecipe.gameObject.SetActive(false);
            flowerRecipe.gameObject.SetActive(false);
            return -1;
        }

        // Ring index maps to recipe in menu order: crystal, statue, flower, skull, mushroom. This
        // matches type index+1 in GUIController. An index of 5 or more leaves the panels as they
        // were.
        switch (closestButton)
        {
            case 0:
                crystalRecipe.gameObject.SetActive(true);
                mushroomRecipe.gameObject.SetActive(false);
                statueRecipe.gameObject.SetActive(false);
                skullRecipe.gameObject.SetActive(false);
                flowerRecipe.gameObject.SetActive(false);
                break;
            case 1:
                crystalRecipe.gameObject.SetActive(false);
                mushroomRecipe.gameObject.SetActive(false);
                statueRecipe.gameObject.SetActive(true);
                skullRecipe.gameObject.SetActive(false);
                flowerRecipe.gameObject.SetActive(false);
                break;
            case 2:
                crystalRecipe.gameObject.SetActive(false);
                mushroomRecipe.gameObject.SetActive(false);
                statueRecipe.gameObject.SetActive(false);
                skullRecipe.gameObject.SetActive(false);
                flowerRecipe.gameObject.SetActive(true);
                break;
            case 3:
                crystalRecipe.gameObject.SetActive(false);
                mushroomRecipe.gameObject.SetActive(false);
                statueRecipe.gameObject.SetActive(false);
                skullRecipe.gameObject.SetActive(true);
                flowerRecipe.gameObject.SetActive(false);
                break;
            case 4:
                crystalRecipe.gameObject.SetActive(false);
                mushroomRecipe.gameObject.SetActive(true);
                statueRecipe.gameObject.SetActive(false);
                skullRecipe.gameObject.SetActive(false);
                flowerRecipe.gameObject.SetActive(false);
                break;
        }

        return closestButton;
    }
}
