/*
 * On each enable, fills the attached Text with Target's localized string.
 */
using UnityEngine;
using UnityEngine.UI;

public class AutoLanguageText : MonoBehaviour
{
    public Eu_Text Target;

    private void OnEnable()
    {
        GetComponent<Text>().text = ConfigManager.Instance.GetLanguageText(Target, -1);
    }
}
