/*
 * A single instance holds the cursor-lock flag. The first to run Awake is returned by Instance(),
 * and any later one destroys its own GameObject. PlayerLook reads cursorLocked to decide whether
 * to turn the camera.
 */
using UnityEngine;

public class PlayerLookManager : MonoBehaviour {

    public bool cursorLocked = false;

    private static PlayerLookManager ins;

    public static PlayerLookManager Instance()
    {
        return ins;
    }

    public void Awake()
    {
        if (ins == null)
        {
            ins = this;
        }
        else if (ins != this)
        {
            Destroy(gameObject);
        }
    }

    public void LockCursor()
    {
        cursorLocked = true;
        Cursor.lockState = CursorLockMode.Locked;
    }

    public void UnlockCursor()
    {
        cursorLocked = false;
        Cursor.lockState = CursorLockMode.None;
        Cursor.visible = false;
    }
}
