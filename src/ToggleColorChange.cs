/*
 * Tints the Image with OnColor or OffColor to match its Toggle's state, once in Awake and again on
 * every change of value.
 */
using UnityEngine;
using UnityEngine.UI;

public class ToggleColorChange : MonoBehaviour {
    Image im;
    public Color OnColor;
    public Color OffColor;
    void Awake()
    {
        im = GetComponent<Image>();
        Toggle to = GetComponent<Toggle>();
        to.onValueChanged.AddListener(OnChange);
        // Applied once here so the starting colour matches before any change happens.
        OnChange(to.isOn);
    }
    void OnChange(bool bo)
    {
        if (bo)
        {
            im.color = OnColor;
        }
        else
        {
            im.color = OffColor;
        }
    }
}
