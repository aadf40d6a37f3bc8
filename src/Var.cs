/*
 * Holds game-wide static state and keeps part of it in PlayerPrefs. Awake sets the result image
 * path and loads, and pausing, resuming or destroying the object saves. LoadData and SaveData
 * touch the same indices, so only those keys round-trip.
 */
using UnityEngine;

public class Var : MonoBehaviour {
    public static int[] CloseGroupContent=new int[8];
    public static int[] CloseElementContent = new int[234];
    public static string PathResult;
	public static string PathPhoto;
    public static string ModeVideoAds;

    public static int CurrentElement;
    public static int CurrentMask;
    public static int SortingMask;
    public static int stepTutor;

    public void LoadData(){
        

        for (int i = 0; i < CloseElementContent.Length; i++)
        {
            // Only every third element is stored (indices 2, 5, 8 and so on up to 233, 78 in all),
            // defaulting to 1, and the rest reset to 0 on every load.
            if ((i + 1) % 3 == 0)
            {
                CloseElementContent[i] = PlayerPrefs.GetInt("CloseElementContent" + i, 1);
            }
            else
            {
                CloseElementContent[i] = 0;
            }
        }

        for (int i = 0; i < CloseGroupContent.Length; i++)
        {
            // Groups 0 to 4 are always 0, and groups 5 to 7 load from storage with a default of 1.
            if (i < 5)
            {
                CloseGroupContent[i] = 0;
            }
            else
            {
                CloseGroupContent[i] = PlayerPrefs.GetInt("CloseGroupContent" + i, 1);
            }
        }
        stepTutor = PlayerPrefs.GetInt("stepTutor",0);
    }

    public void SaveData()
    {
        for (int i = 0; i < CloseElementContent.Length; i++)
        {
            if ((i + 1) % 3 == 0)
            {
                PlayerPrefs.SetInt("CloseElementContent" + i, CloseElementContent[i]);
            }
        }

        for (int i = 0; i < CloseGroupContent.Length; i++)
        {
            if (i >= 5)
            {
                PlayerPrefs.SetInt("CloseGroupContent" + i, CloseGroupContent[i]);
            }
        }
        PlayerPrefs.SetInt("stepTutor", stepTutor);
        PlayerPrefs.Save();
    }

    void Awake()
    {
        PathResult = Application.persistentDataPath + "/result.png";		
        LoadData();
    }

    void OnApplicationPause(bool pause)
    {
        // This is called with both true and false, so it saves on pause and on resume.
        SaveData();
    }

	void OnDestroy()
	{
        SaveData();
	}
}
