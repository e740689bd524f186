/*
 * Sets a UI Text to the string that LocalizationData returns for a key and language.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class LocalizationText : MonoBehaviour
{
    public Text text;

    public string localizationStr = string.Empty;

    public void ApplyLocalization(LanguageType language)
    {
        // An empty key logs an error and leaves the text unchanged.
        if (string.IsNullOrEmpty(localizationStr))
        {
            Debug.LogError(gameObject.name + " localizationStr is None !");
            return;
        }

        // An unassigned text field is filled from the required Text component.
        if (text == null)
        {
            text = GetComponent<Text>();
        }

        text.text = LocalizationData.Instance.GetText(language, localizationStr);
    }
}
