/*
 * Animates a UI Text by appending each entry of additionalSymbols in turn to a localized word,
 * e.g. symbols ".", "..", "..." after "Wait" show "Wait.", "Wait..", "Wait...". Start fetches the
 * word once through Localizator, then a coroutine swaps the text every delayTime of real time plus
 * a frame, so it keeps running while the game is paused.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class AnimationText : MonoBehaviour
{
    private Text _Text;
    [Space(3)]
    [SerializeField]
    private string[] additionalSymbols;
    [Space(7)]
    [SerializeField, Range(0, 1)]
    private float delayTime;
    private string word;
    [SerializeField]
    private string wordLocalizatorKey = string.Empty;
    // Start is called before the first frame update
    void Start()
    {
        _Text = GetComponent<Text>();
        if(wordLocalizatorKey != string.Empty)
        {
            word = Localizator.GetTextValue(wordLocalizatorKey);
        }
        StartCoroutine(TextAnimPauseSecFrame());
    }
    IEnumerator TextAnimPauseSecFrame()
    {
        int i = 0;
        while (true)
        {
            if (i >= additionalSymbols.Length)
            {
                i = 0;
            }

            _Text.text = word + additionalSymbols[i];
            ++i;
            yield return new WaitForSecondsRealtime(delayTime);
            yield return null;
        }
    }
}
