using UnityEngine;

public class StartMessage : MonoBehaviour
{
    public Timer timer;

    public RectTransform startMessage;
    public RectTransform crosshair;

    // Start is called before the first frame update
    void Start()
    {
        startMessage.gameObject.SetActive(true);
        crosshair.gameObject.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        // Checked every frame. Later presses reapply the same state, and the message never
        // returns.
        if(Input.GetKeyDown("f"))
        {
            startMessage.gameObject.SetActive(false);
            crosshair.gameObject.SetActive(true);
        }
    }
}
