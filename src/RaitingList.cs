using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Rating window: the four computer players and the player, highest score first, one a row.
/// </summary>
public class RaitingList : MonoBehaviour
{
    private static readonly string Separator = ": ";

    [SerializeField]
    private Text[] Rows = new Text[5];

    private void Start()
    {
        SetRaitingInfo();
    }

    /// <summary>
    /// The player's score is the saved record plus the points claimed from tasks. Equal scores
    /// keep the computer players first, since the sort is stable and the player is added last.
    /// </summary>
    public void SetRaitingInfo()
    {
        List<KeyValuePair<string, int>> players = new List<KeyValuePair<string, int>>();

        for (int i = 1; i <= 4; i++)
        {
            // Each text is "Name: score"; the name itself may hold ": ", so the last one splits.
            string computer = Localizator.GetTextValue("computer" + i);
            int index = computer.LastIndexOf(Separator);
            string name = computer.Substring(0, index);
            int score = int.Parse(computer.Substring(index + Separator.Length));
            players.Add(new KeyValuePair<string, int>(name, score));
        }

        int playerScore = PlayerPrefs.GetInt(GameController.ScoreRecordSaveKey, 0) + PlayerPrefs.GetInt(TaskManager.TaskTotalScoreSaveKey, 0);
        players.Add(new KeyValuePair<string, int>(GameController.PlayerName, playerScore));

        List<KeyValuePair<string, int>> sorted = players.OrderByDescending(player => player.Value).ToList();
        for (int i = 0; i < Rows.Length && i < sorted.Count; i++)
        {
            Rows[i].text = sorted[i].Key + Separator + sorted[i].Value;
        }
    }
}
