/*
 * At Start, shows the Russian image object on a Russian system and the English one otherwise,
 * hiding the other.
 */
using UnityEngine;
using UnityEngine.UI;

public class LocalizedImage_Simple : MonoBehaviour
{
    [SerializeField]
    private GameObject ImageRU;
    [SerializeField]
    private GameObject ImageENG;

    void Start()
    {
		if (Application.systemLanguage == SystemLanguage.Russian) { ImageRU.SetActive(true); ImageENG.SetActive(false);}else {ImageRU.SetActive(false); ImageENG.SetActive(true);}
    }
}
