/*
 * At Start, fills the Text with Localizator's string for key unless key is empty.
 */
using UnityEngine;
using UnityEngine.UI;

public class LocalizedText : MonoBehaviour
{
    public string key;
    void Start()
    {
        if (!key.Equals(string.Empty))
        {
            GetComponent<Text>().text = Localizator.GetTextValue(key);
		
        }
    }
}
