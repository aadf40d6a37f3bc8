/*
 * At Start, replaces the Image sprite with Localizator's sprite for key unless key is empty.
 */
using UnityEngine;
using UnityEngine.UI;

public class LocalizedImage : MonoBehaviour
{
    public string key;


    void Start()
    {
        if (!key.Equals(string.Empty))
        {
            GetComponent<Image>().sprite = Localizator.GetSpriteValue(key);
        }
    }
}
