using UnityEngine;

/// <summary>
/// The runner's energy bar: ProgressBar carries the UISlider that shows the share of energy left
/// (GameUI also recolours its foreground by buff and widens the bar's sprites and sliders).
/// </summary>
public class UIBufferProgressBar : MonoBehaviour
{
    public GameObject ProgressBar;

    /// <summary>
    /// Shows aValue (the energy over its maximum), kept within 0..1.
    /// </summary>
    public void SetValue(float aValue)
    {
        ProgressBar.GetComponent<UISlider>().sliderValue = Mathf.Clamp01(aValue);
    }
}
