/*
 * Keeps a settings slider and its label in step with the mouse sensitivity stored in the
 * PlayerData asset.
 */
using UnityEngine;
using UnityEngine.UI;

public class SensitivitySlider : MonoBehaviour
{
    public Slider sensitivitySlider;
    public Text sensitivityText;

    public PlayerData PData;


    private void Awake()
    {
        // The bounds are set before the value so it isn't clamped to the slider's old range.
        sensitivitySlider.maxValue = PData.maxSensitivity;
        sensitivitySlider.minValue = PData.minSensitivity;
        sensitivitySlider.value = PData.mouseSensitivity;
        sensitivityText.text = sensitivitySlider.value.ToString("F1");

    }

    public void ChangeSensitivity()
    {
        PData.mouseSensitivity = sensitivitySlider.value;
        sensitivityText.text = sensitivitySlider.value.ToString("F1");
    }
}
