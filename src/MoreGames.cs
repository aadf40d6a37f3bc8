/*
 * Fills a three-slot more-games panel from a JSON list. Start begins a download into the shared
 * static text, SetData parses that text into captions and link URLs, and each entry's image loads
 * in its own coroutine. The panel opens only once the first URL slot has been filled, and buttons
 * pass a slot index to open the matching link.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.Events;
using SimpleJSON;

public class MoreGames : MonoBehaviour {
    [SerializeField]
    private GameObject MoreGamesWindow;

    [SerializeField]
    private Text[] MoreGamesNames;

    [SerializeField]
    private Image[] MoreGamesImages;

    [SerializeField]
    private string MoreGamesDataURL;

    /// <summary>
    /// There are three slots, and this length also sets how many JSON entries SetData reads, so
    /// MoreGamesNames and MoreGamesImages need at least three elements each.
    /// </summary>
    private string[] MoreGamesURLs = new string[3];

    void Start () {

        // An empty first slot marks the data as not yet loaded, and MoreGameWindow_Open checks it.
        MoreGamesURLs[0] = string.Empty;

        StartCoroutine(GetData());

    }

    public void MoreGameWindow_Close()
    {

        MoreGamesWindow.SetActive(false);

    }

    public void MoreGameWindow_Open()
    {

        if(MoreGamesURLs[0] == string.Empty)
        {

            return;

        }

        MoreGamesWindow.SetActive(true);

    }

    IEnumerator GetData()
    {
        // Downloads the game list into the shared JSON text until it arrives; a list downloaded
        // on an earlier visit is kept. A failed try is logged and tried again a few seconds later.
        while(MoreGamesHelper.dataWWW == string.Empty)
        {
            WWW www = new WWW(MoreGamesDataURL);

            yield return www;

            if (www.error == null)
            {
                MoreGamesHelper.dataWWW = www.text;
            }
            else
            {
                Debug.Log("WWW Error: " + www.error);

                yield return new WaitForSecondsRealtime(5);
            }
        }

        SetData();
    }

    public void SetData()
    {
        // Entries are read by position 0, 1 and 2, and each one uses its caption, url and image
        // keys.
        JSONNode data = JSON.Parse(MoreGamesHelper.dataWWW);

        for (int i = 0; i < MoreGamesURLs.Length; i++)
        {

            MoreGamesNames[i].text = data[i]["caption"];

            MoreGamesURLs[i] = data[i]["url"];

            StartCoroutine(LoadImage(i, data[i]["image"]));

        }
    }

	IEnumerator LoadImage(int i, string imageURL)
    {
		WWW www = new WWW (imageURL);

        yield return www;

        if (www.error == null)
        {

            // Each read of www.texture makes a new texture, so it is read once.
            Texture2D texture = www.texture;
            // The sprite covers the whole texture, with its pivot at the bottom-left corner.
            MoreGamesImages[i].sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0, 0));

        }
        else
        {
            Debug.Log("WWW Error: " + www.error);
        }
    }

    public void onClickMoreGamesConcrete(int i)
    {

        // Indices other than 0, 1 or 2 open nothing.
        switch (i)
        {

            case 0:

                Application.OpenURL(MoreGamesURLs[0]);

                break;

            case 1:

                Application.OpenURL(MoreGamesURLs[1]);

                break;

            case 2:

                Application.OpenURL(MoreGamesURLs[2]);

                break;
        }
    }
}
