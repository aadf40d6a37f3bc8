/*
 * Shows six running tasks on UI rows, each with three star tiers, and lets the player claim a
 * score reward for a tier. All progress is kept in PlayerPrefs. Each task has a star count, a
 * progress count, a pending-reward value and a done flag, under keys built by joining the string
 * constants below with a suffix or with the task index 0 to 5. Start stores the tier table in a
 * static and lights the claim buttons and the Attention marker. It then calls UpdateTaskInfo,
 * which loads star counts, lights stars and has SetTaskInfo write counts and descriptions.
 * OnClick_GetAchiveScore uses up a pending reward, adds it to the stored total and fills the
 * reward window, while AddStar raises a star count and redraws.
 */
using UnityEngine;
using UnityEngine.UI;
namespace TaskManagerHelper
{
	/// <summary>
	/// UI references for one task row; Stars holds one Image per tier, and UpdateTaskInfo lights
	/// them by position 0 to starCount - 1.
	/// </summary>
	[System.Serializable]
	public class TaskInfo
	{
		/// <summary>
		/// Shows the progress value read from PlayerPrefs, or the localized "done" text in
		/// DoneColor once the task's star count reaches starCount.
		/// </summary>
		public Text Count;
		public Text Description;
		public Image[] Stars = new Image[3];
	}
	/// <summary>
	/// Tier tables, one array per task; SetTaskInfo picks an entry by the task's star count clamped
	/// to 0..starCount - 1, so each array needs at least starCount entries or indexing throws.
	/// </summary>
	[System.Serializable]
	public class TaskValues
	{
		public TaskValue[] TaskRunMetersLocation = new TaskValue[3];
		[Space(7)]
		public TaskValue[] TaskRunMetersCharacter = new TaskValue[3];
		[Space(7)]
		public TaskValue[] TaskRunSecondsLocation = new TaskValue[3];
		[Space(7)]
		public TaskValue[] TaskRunSecondsCharacter = new TaskValue[3];
		[Space(7)]
		public TaskValue[] TaskRunSecondsCharacterLocation = new TaskValue[3];
		[Space(7)]
		public TaskValue[] TaskRunMetersCharacterLocation = new TaskValue[3];
	}
	/// <summary>
	/// Target for one tier: Count is the number of meters or seconds placed in the description, and
	/// Character and Location are read only by tasks whose description names them.
	/// </summary>
	[System.Serializable]

	public class TaskValue
	{
		public int Count;
		public GameController.CharacterTypes Character;
		public GameController.LevelTypes Location;
	}
}
public class TaskManager : MonoBehaviour
{
	[SerializeField] GameObject GetScoreForAchiveTaskWindow;
	[SerializeField] Text GetScoreForAchiveTaskWindow_Score;
	[SerializeField] Text GetScoreForAchiveTaskWindow_Description;
	[Space(7)]
	[SerializeField] Sprite EnableStarSprite;
	[Space]
	[SerializeField] TaskManagerHelper.TaskInfo TaskRunMetersLocationInfo; int TaskRunMetersLocationInfo_Index;
	[SerializeField] TaskManagerHelper.TaskInfo TaskRunMetersCharacterInfo; int TaskRunMetersCharacterInfo_Index;
	[SerializeField] TaskManagerHelper.TaskInfo TaskRunSecondsLocationInfo; int TaskRunSecondsLocationInfo_Index;
	[SerializeField] TaskManagerHelper.TaskInfo TaskRunSecondsCharacterInfo; int TaskRunSecondsCharacterInfo_Index;
	[SerializeField] TaskManagerHelper.TaskInfo TaskRunSecondsCharacterLocationInfo; int TaskRunSecondsCharacterLocationInfo_Index;
	[SerializeField] TaskManagerHelper.TaskInfo TaskRunMetersCharacterLocationInfo; int TaskRunMetersCharacterLocationInfo_Index;
	[Space(15)]
	[SerializeField] TaskManagerHelper.TaskValues _TaskValues;

	[Space(10)]
	[SerializeField] Animator[] ButtonAnimators;
	[SerializeField] int[] ScoreForTask;
	[SerializeField] Color DoneColor;

	[Space(10)]
	[SerializeField] GameObject Attention;
	[SerializeField]RaitingList _RaitingList;
	/// <summary>
	/// Tiers per task and stars per row; it is both the clamp bound for tier indices and the star
	/// count at which a task counts as done.
	/// </summary>
	int starCount=3;
	/// <summary>
	/// These strings are the actual PlayerPrefs key prefixes, so editing a value makes data saved
	/// under the old key unreachable.
	/// </summary>
	public static readonly string TaskRunMetersLocationInfoSaveKey = "TaskRunMetersLocationInfoSaveKey";
	public static readonly string TaskRunMetersCharacterInfoSaveKey = "TaskRunMetersCharacterInfoSaveKey";
	public static readonly string TaskRunSecondsLocationInfoSaveKey = "TaskRunSecondsLocationInfoSaveKey";
	public static readonly string TaskRunSecondsCharacterInfoSaveKey = "TaskRunSecondsCharacterInfoSaveKey";
	public static readonly string TaskRunSecondsCharacterLocationInfoSaveKey = "TaskRunSecondsCharacterLocationInfoSaveKey";
	public static readonly string TaskRunMetersCharacterLocationInfoSaveKey = "TaskRunMetersCharacterLocationInfoSaveKey";

	/// <summary>
	/// Suffixes joined after a task prefix: Count_ gives the progress key and StarsCount_ the star
	/// key, e.g. "TaskRunMetersLocationInfoSaveKey" + "StarsCount_SupportSaveKey".
	/// </summary>
	public static readonly string Count_SupportSaveKey = "Count_SupportSaveKey";
	public static readonly string StarsCount_SupportSaveKey = "StarsCount_SupportSaveKey";

	/// <summary>
	/// Pending and done keys take the task index appended, e.g. DoneSaveKey + 3; the stored text of
	/// a key, not the field name, is what PlayerPrefs sees, and the total key takes no suffix.
	/// </summary>
	public static readonly string TaskScoreNeedChekedSaveKey = "TaskScoreChekedSaveKey";
	public static readonly string TaskTotalScoreSaveKey = "AchiveTotalScoreSaveKey";
	public static readonly string DoneSaveKey = "DoneSaveKey";

	/// <summary>
	/// Task indices; they must match the literal cases 0 to 5 in OnClick_GetAchiveScore and AddStar
	/// and the positions in ButtonAnimators and ScoreForTask.
	/// </summary>
	public static readonly int TaskRunMetersLocationInfo_I = 0;
	public static readonly int TaskRunMetersCharacterInfo_I = 1;
	public static readonly int TaskRunSecondsLocationInfo_I = 2;
	public static readonly int TaskRunSecondsCharacterInfo_I = 3;
	public static readonly int TaskRunSecondsCharacterLocationInfo_I = 4;
	public static readonly int TaskRunMetersCharacterLocationInfo_I = 5;
	void Start()
	{
		// Copies this component's tier table into the static TaskValuesHelper._TaskValues.
		TaskManagerHelper.TaskValuesHelper._TaskValues=_TaskValues;

		for (int i = 0; i < ButtonAnimators.Length; i++)
		{
			// A button animates only when its task has a nonzero pending value and no done flag;
			// animators that fail the test are left in their current state.
			if (PlayerPrefs.GetInt(TaskScoreNeedChekedSaveKey + i, 0) != 0 && PlayerPrefs.GetInt(DoneSaveKey + i, 0) == 0)
			{
				ButtonAnimators[i].enabled = true;
			}
		}
		// UpdateTaskInfo runs between the two loops; neither loop depends on the index fields it
		// sets.
		UpdateTaskInfo();
		// Stops at the first pending, unfinished task; Attention is only switched on here, never
		// off.
		for (int i = 0; i < ButtonAnimators.Length; i++)
		{
			if (PlayerPrefs.GetInt(TaskScoreNeedChekedSaveKey + i, 0) != 0 && PlayerPrefs.GetInt(DoneSaveKey + i, 0) == 0)
			{
				Attention.SetActive(true);
				break;
			}
		}
	}
	public void UpdateTaskInfo()
	{

		// These reads overwrite any tier index set by an earlier claim; the raw count can exceed 2
		// until SetTaskInfo clamps it.
		TaskRunMetersLocationInfo_Index = PlayerPrefs.GetInt(TaskRunMetersLocationInfoSaveKey + StarsCount_SupportSaveKey, 0);
		TaskRunMetersCharacterInfo_Index = PlayerPrefs.GetInt(TaskRunMetersCharacterInfoSaveKey + StarsCount_SupportSaveKey, 0);
		TaskRunSecondsLocationInfo_Index = PlayerPrefs.GetInt(TaskRunSecondsLocationInfoSaveKey + StarsCount_SupportSaveKey, 0);
		TaskRunSecondsCharacterInfo_Index = PlayerPrefs.GetInt(TaskRunSecondsCharacterInfoSaveKey + StarsCount_SupportSaveKey, 0);
		TaskRunSecondsCharacterLocationInfo_Index = PlayerPrefs.GetInt(TaskRunSecondsCharacterLocationInfoSaveKey + StarsCount_SupportSaveKey, 0);
		TaskRunMetersCharacterLocationInfo_Index = PlayerPrefs.GetInt(TaskRunMetersCharacterLocationInfoSaveKey + StarsCount_SupportSaveKey, 0);


		// Runs i from 0 to 3; i = 0 is skipped by (i - 1) >= 0, and for i >= 1 Stars[i - 1] is lit
		// when the count is at least i. With a count of 2, Stars[0] and Stars[1] are lit and i = 3
		// fails. A count above 3 still lights just three.
		for (int i = 0; i <= starCount; i++)
		{
			if (TaskRunMetersLocationInfo_Index >= i && (i - 1) >= 0)
			{
				// Only the enabled sprite is ever assigned, so an unlit star keeps whatever sprite
				// its Image started with.
				TaskRunMetersLocationInfo.Stars[i - 1].sprite = EnableStarSprite;
			}
			if (TaskRunMetersCharacterInfo_Index >= i && (i - 1) >= 0)
			{
				TaskRunMetersCharacterInfo.Stars[i - 1].sprite = EnableStarSprite;
			}
			if (TaskRunSecondsLocationInfo_Index >= i && (i - 1) >= 0)
			{
				TaskRunSecondsLocationInfo.Stars[i - 1].sprite = EnableStarSprite;
			}
			if (TaskRunSecondsCharacterInfo_Index >= i && (i - 1) >= 0)
			{
				TaskRunSecondsCharacterInfo.Stars[i - 1].sprite = EnableStarSprite;
			}
			if (TaskRunSecondsCharacterLocationInfo_Index >= i && (i - 1) >= 0)
			{
				TaskRunSecondsCharacterLocationInfo.Stars[i - 1].sprite = EnableStarSprite;
			}
			if (TaskRunMetersCharacterLocationInfo_Index >= i && (i - 1) >= 0)
			{
				TaskRunMetersCharacterLocationInfo.Stars[i - 1].sprite = EnableStarSprite;
			}
		}
		// SetTaskInfo must run before the done pass, because it writes the progress number into
		// each Count text that the pass below then replaces.
		SetTaskInfo();

		// Only i = 3 passes i > starCount - 1, so each check reduces to a stored star count of at
		// least 3; PlayerPrefs is read again because the index fields are already clamped to 2
		// here.
		for (int i = 0; i <= starCount; i++)
		{
			if (PlayerPrefs.GetInt(TaskRunMetersLocationInfoSaveKey + StarsCount_SupportSaveKey, 0) >= i && i > starCount - 1)
			{
				TaskRunMetersLocationInfo.Count.color = DoneColor;
				TaskRunMetersLocationInfo.Count.text = Localizator.GetTextValue("done");
			}
			if (PlayerPrefs.GetInt(TaskRunMetersCharacterInfoSaveKey + StarsCount_SupportSaveKey, 0) >= i && i > starCount - 1)
			{
				TaskRunMetersCharacterInfo.Count.color = DoneColor;
				TaskRunMetersCharacterInfo.Count.text = Localizator.GetTextValue("done");
			}
			if (PlayerPrefs.GetInt(TaskRunSecondsLocationInfoSaveKey + StarsCount_SupportSaveKey, 0) >= i && i > starCount - 1)
			{
				TaskRunSecondsLocationInfo.Count.color = DoneColor;
				TaskRunSecondsLocationInfo.Count.text = Localizator.GetTextValue("done");
			}
			if (PlayerPrefs.GetInt(TaskRunSecondsCharacterInfoSaveKey + StarsCount_SupportSaveKey, 0) >= i && i > starCount - 1)
			{
				TaskRunSecondsCharacterInfo.Count.color = DoneColor;
				TaskRunSecondsCharacterInfo.Count.text = Localizator.GetTextValue("done");
			}
			if (PlayerPrefs.GetInt(TaskRunSecondsCharacterLocationInfoSaveKey + StarsCount_SupportSaveKey, 0) >= i && i > starCount - 1)
			{
				TaskRunSecondsCharacterLocationInfo.Count.color = DoneColor;
				TaskRunSecondsCharacterLocationInfo.Count.text = Localizator.GetTextValue("done");
			}
			if (PlayerPrefs.GetInt(TaskRunMetersCharacterLocationInfoSaveKey + StarsCount_SupportSaveKey, 0) >= i && i > starCount - 1)
			{
				TaskRunMetersCharacterLocationInfo.Count.color = DoneColor;
				TaskRunMetersCharacterLocationInfo.Count.text = Localizator.GetTextValue("done");
			}
		}

	}
	/// <summary>
	/// For each task, clamps its index field in place to 0..2, picks that tier and writes the
	/// progress count and a localized description. A star count of 0 shows tier 0 and 1 shows tier
	/// 1, while 3 clamps to 2, so a finished task keeps describing its last tier.
	/// </summary>
	public void SetTaskInfo()
	{

		TaskRunMetersLocationInfo_Index = Mathf.Clamp(TaskRunMetersLocationInfo_Index, 0, starCount - 1);
		int count = _TaskValues.TaskRunMetersLocation[TaskRunMetersLocationInfo_Index].Count;
		GameController.LevelTypes _LevelTypes = _TaskValues.TaskRunMetersLocation[TaskRunMetersLocationInfo_Index].Location;
		// The progress count comes from the task's Count_ key and shows 0 when nothing is stored.
		TaskRunMetersLocationInfo.Count.text = PlayerPrefs.GetInt(TaskRunMetersLocationInfoSaveKey + Count_SupportSaveKey, 0).ToString();

		// Each word is looked up through Localizator and joined with single spaces; the location
		// name is localized from the enum's name and uppercased, giving Run, count, Meters,
		// location, LOCATION.
		TaskRunMetersLocationInfo.Description.text = Localizator.GetTextValue("Run")
		+ " " + count.ToString() + " " + Localizator.GetTextValue("Meters")
		+ " " + Localizator.GetTextValue("location") + " " + Localizator.GetTextValue(_LevelTypes.ToString()).ToUpper();

		TaskRunMetersCharacterInfo_Index = Mathf.Clamp(TaskRunMetersCharacterInfo_Index, 0, starCount - 1);
		count = _TaskValues.TaskRunMetersCharacter[TaskRunMetersCharacterInfo_Index].Count;
		GameController.CharacterTypes _CharacterType = _TaskValues.TaskRunMetersCharacter[TaskRunMetersCharacterInfo_Index].Character;
		TaskRunMetersCharacterInfo.Count.text = PlayerPrefs.GetInt(TaskRunMetersCharacterInfoSaveKey + Count_SupportSaveKey, 0).ToString();
		// Character tasks put the AsCharacter word and the uppercased character name before the
		// count, and keep the unit last.
		TaskRunMetersCharacterInfo.Description.text = Localizator.GetTextValue("Run")
		+ " " + Localizator.GetTextValue("AsCharacter") + " " + Localizator.GetTextValue(_CharacterType.ToString()).ToUpper()
		+ " " + count.ToString() + " " + Localizator.GetTextValue("Meters");

		TaskRunSecondsLocationInfo_Index = Mathf.Clamp(TaskRunSecondsLocationInfo_Index, 0, starCount - 1);
		count = _TaskValues.TaskRunSecondsLocation[TaskRunSecondsLocationInfo_Index].Count;
		_LevelTypes = _TaskValues.TaskRunSecondsLocation[TaskRunSecondsLocationInfo_Index].Location;
		TaskRunSecondsLocationInfo.Count.text = PlayerPrefs.GetInt(TaskRunSecondsLocationInfoSaveKey + Count_SupportSaveKey, 0).ToString();
		TaskRunSecondsLocationInfo.Description.text = Localizator.GetTextValue("Run")
		+ " " + count.ToString() + " " + Localizator.GetTextValue("Seconds")
		+ " " + Localizator.GetTextValue("location") + " " + Localizator.GetTextValue(_LevelTypes.ToString()).ToUpper();


		TaskRunSecondsCharacterInfo_Index = Mathf.Clamp(TaskRunSecondsCharacterInfo_Index, 0, starCount - 1);
		count = _TaskValues.TaskRunSecondsCharacter[TaskRunSecondsCharacterInfo_Index].Count;
		_CharacterType = _TaskValues.TaskRunSecondsCharacter[TaskRunSecondsCharacterInfo_Index].Character;
		TaskRunSecondsCharacterInfo.Count.text = PlayerPrefs.GetInt(TaskRunSecondsCharacterInfoSaveKey + Count_SupportSaveKey, 0).ToString();
		TaskRunSecondsCharacterInfo.Description.text = Localizator.GetTextValue("Run")
		+ " " + Localizator.GetTextValue("AsCharacter") + " " + Localizator.GetTextValue(_CharacterType.ToString()).ToUpper()
		+ " " + count.ToString() + " " + Localizator.GetTextValue("Seconds");

		// Tasks tied to both character and location read both from the same tier entry and append
		// the location after the unit.
		TaskRunSecondsCharacterLocationInfo_Index = Mathf.Clamp(TaskRunSecondsCharacterLocationInfo_Index, 0, starCount - 1);
		count = _TaskValues.TaskRunSecondsCharacterLocation[TaskRunSecondsCharacterLocationInfo_Index].Count;
		_CharacterType = _TaskValues.TaskRunSecondsCharacterLocation[TaskRunSecondsCharacterLocationInfo_Index].Character;
		_LevelTypes = _TaskValues.TaskRunSecondsCharacterLocation[TaskRunSecondsCharacterLocationInfo_Index].Location;
		TaskRunSecondsCharacterLocationInfo.Count.text = PlayerPrefs.GetInt(TaskRunSecondsCharacterLocationInfoSaveKey + Count_SupportSaveKey, 0).ToString();
		TaskRunSecondsCharacterLocationInfo.Description.text = Localizator.GetTextValue("Run")
		+ " " + Localizator.GetTextValue("AsCharacter") + " " + Localizator.GetTextValue(_CharacterType.ToString()).ToUpper()
		+ " " + count.ToString() + " " + Localizator.GetTextValue("Seconds")
		+ " " + Localizator.GetTextValue("location") + " " + Localizator.GetTextValue(_LevelTypes.ToString()).ToUpper();

		TaskRunMetersCharacterLocationInfo_Index = Mathf.Clamp(TaskRunMetersCharacterLocationInfo_Index, 0, starCount - 1);
		count = _TaskValues.TaskRunMetersCharacterLocation[TaskRunMetersCharacterLocationInfo_Index].Count;
		_CharacterType = _TaskValues.TaskRunMetersCharacterLocation[TaskRunMetersCharacterLocationInfo_Index].Character;
		_LevelTypes = _TaskValues.TaskRunMetersCharacterLocation[TaskRunMetersCharacterLocationInfo_Index].Location;
		TaskRunMetersCharacterLocationInfo.Count.text = PlayerPrefs.GetInt(TaskRunMetersCharacterLocationInfoSaveKey + Count_SupportSaveKey, 0).ToString();
		TaskRunMetersCharacterLocationInfo.Description.text = Localizator.GetTextValue("Run")
		+ " " + Localizator.GetTextValue("AsCharacter") + " " + Localizator.GetTextValue(_CharacterType.ToString()).ToUpper()
		+ " " + count.ToString() + " " + Localizator.GetTextValue("Meters")
		+ " " + Localizator.GetTextValue("location") + " " + Localizator.GetTextValue(_LevelTypes.ToString()).ToUpper();

	}
	/// <summary>
	/// Lowers each task's index field by one when its pending value is exactly 1 or its done flag
	/// is 0. There is no lower bound, so 0 becomes -1, which SetTaskInfo's clamp would bring back
	/// to 0 if it ran afterwards.
	/// </summary>
	void CheckLastOnDone()
	{
		if (PlayerPrefs.GetInt(TaskScoreNeedChekedSaveKey + TaskRunMetersLocationInfo_I, 0) == 1 || PlayerPrefs.GetInt(DoneSaveKey + TaskRunMetersLocationInfo_I, 0) == 0)
		{
			TaskRunMetersLocationInfo_Index--;
		}
		if (PlayerPrefs.GetInt(TaskScoreNeedChekedSaveKey + TaskRunMetersCharacterInfo_I, 0) == 1 || PlayerPrefs.GetInt(DoneSaveKey + TaskRunMetersCharacterInfo_I, 0) == 0)
		{
			TaskRunMetersCharacterInfo_Index--;
		}
		if (PlayerPrefs.GetInt(TaskScoreNeedChekedSaveKey + TaskRunSecondsLocationInfo_I, 0) == 1|| PlayerPrefs.GetInt(DoneSaveKey + TaskRunSecondsLocationInfo_I, 0) == 0)
		{
			TaskRunSecondsLocationInfo_Index--;
		}
		if (PlayerPrefs.GetInt(TaskScoreNeedChekedSaveKey + TaskRunSecondsCharacterInfo_I, 0) == 1 || PlayerPrefs.GetInt(DoneSaveKey + TaskRunSecondsCharacterInfo_I, 0) == 0)
		{
			TaskRunSecondsCharacterInfo_Index--;
		}
		if (PlayerPrefs.GetInt(TaskScoreNeedChekedSaveKey + TaskRunSecondsCharacterLocationInfo_I, 0) == 1 || PlayerPrefs.GetInt(DoneSaveKey + TaskRunSecondsCharacterLocationInfo_I, 0) == 0)
		{
			TaskRunSecondsCharacterLocationInfo_Index--;
		}
		if (PlayerPrefs.GetInt(TaskScoreNeedChekedSaveKey + TaskRunMetersCharacterLocationInfo_I, 0) == 1 || PlayerPrefs.GetInt(DoneSaveKey + TaskRunMetersCharacterLocationInfo_I, 0) == 0)
		{
			TaskRunMetersCharacterLocationInfo_Index--;
		}
	}
	/// <summary>
	/// Only hides the reward window; no stored value changes.
	/// </summary>
	public void OnClick_CloseGetScoreForAchiveTaskWindow()
	{
		GetScoreForAchiveTaskWindow.SetActive(false);
	}
	/// <summary>
	/// Takes a task index 0 to 5, matching the _I constants and the button order.
	/// </summary>
	public void OnClick_GetAchiveScore(int i)
	{
		// Does nothing when no reward is pending or the task is done, so a second click after a
		// claim returns here because the pending value was cleared below.
		if (PlayerPrefs.GetInt(TaskScoreNeedChekedSaveKey + i, 0) == 0|| PlayerPrefs.GetInt(DoneSaveKey+i, 0) != 0)
		{
			return;
		}
		// The pending value is used as a multiplier for the reward shown and added. For example,
		// ScoreForTask[i] = 50 with a pending value of 2 shows "+100".
		int starsCount = PlayerPrefs.GetInt(TaskScoreNeedChekedSaveKey + i, 0);
		int count = ScoreForTask[i] * starsCount;
		GetScoreForAchiveTaskWindow_Score.text = "+" + count;
		// Clearing the pending value stops the same reward being claimed twice and turns off this
		// task's Attention check below.
		PlayerPrefs.SetInt(TaskScoreNeedChekedSaveKey + i, 0);
		GetScoreForAchiveTaskWindow.SetActive(true);
		ButtonAnimators[i].enabled = false;
		// A disabled Animator leaves the transform as its last frame set it, so the scale is put
		// back to 1.
		ButtonAnimators[i].gameObject.transform.localScale = new Vector3(1, 1, 1);
		// The running total of claimed rewards is read, increased by this reward and written back.
		int achiveTotalScore = PlayerPrefs.GetInt(TaskTotalScoreSaveKey, 0);
		achiveTotalScore += count;
		PlayerPrefs.SetInt(TaskTotalScoreSaveKey, achiveTotalScore);

		// Hidden first, then turned back on by the loop below if any other task still has a
		// pending value.
		Attention.SetActive(false);
		//обнова конечного результата на 3 звезды
		string saveKey = string.Empty;
		// Maps the index to its key prefix; an index outside 0 to 5 leaves the empty string, so
		// the star lookup below would use the bare suffix key.
		switch (i)
		{
			case 0: { saveKey = TaskRunMetersLocationInfoSaveKey; break; }
			case 1: { saveKey = TaskRunMetersCharacterInfoSaveKey; break; }
			case 2: { saveKey = TaskRunSecondsLocationInfoSaveKey; break; }
			case 3: { saveKey = TaskRunSecondsCharacterInfoSaveKey; break; }
			case 4: { saveKey = TaskRunSecondsCharacterLocationInfoSaveKey; break; }
			case 5: { saveKey = TaskRunMetersCharacterLocationInfoSaveKey; break; }

			default:
				break;
		}
		// The done flag is set only once the task has all three stars, so below that the task can
		// be claimed again when a new pending value is stored.
		if (PlayerPrefs.GetInt(saveKey + StarsCount_SupportSaveKey, 0) >= starCount)
		{
			PlayerPrefs.SetInt(DoneSaveKey + i, 1);
		}

		// Checks only the pending value, not the done flag as Start does.
		for (int j = 0; j < ButtonAnimators.Length; j++)
		{
			if (PlayerPrefs.GetInt(TaskScoreNeedChekedSaveKey + j, 0) != 0)
			{
				Attention.SetActive(true);
				break;
			}
		}


		//Обновить инфо задания
		GameController.LevelTypes _LevelTypes;
		GameController.CharacterTypes _CharacterType;
		// Cases 1 to 5 also rewrite that task's Count text from its progress key; case 0 only
		// writes the window description.
		switch (i)
		{
			case 0:
				{
					// The saved star count less one, clamped to 0..2, is the level just completed,
					// so the claim window describes it; the field keeps that index until
					// UpdateTaskInfo reloads it from PlayerPrefs.
					TaskRunMetersLocationInfo_Index = Mathf.Clamp(PlayerPrefs.GetInt(saveKey + StarsCount_SupportSaveKey, 0) - 1, 0, starCount - 1);
					count = _TaskValues.TaskRunMetersLocation[TaskRunMetersLocationInfo_Index].Count;
					_LevelTypes = _TaskValues.TaskRunMetersLocation[TaskRunMetersLocationInfo_Index].Location;

					GetScoreForAchiveTaskWindow_Description.text = Localizator.GetTextValue("Run")
					+ " " + count.ToString() + " " + Localizator.GetTextValue("Meters")
					+ " " + Localizator.GetTextValue("location") + " " + Localizator.GetTextValue(_LevelTypes.ToString()).ToUpper();

					break;
				}
			case 1:
				{
					// Same tier selection as case 0, using this task's star key via saveKey.
					TaskRunMetersCharacterInfo_Index = Mathf.Clamp(PlayerPrefs.GetInt(saveKey + StarsCount_SupportSaveKey, 0) - 1, 0, starCount - 1);
					count = _TaskValues.TaskRunMetersCharacter[TaskRunMetersCharacterInfo_Index].Count;
					_CharacterType = _TaskValues.TaskRunMetersCharacter[TaskRunMetersCharacterInfo_Index].Character;
					TaskRunMetersCharacterInfo.Count.text = PlayerPrefs.GetInt(TaskRunMetersCharacterInfoSaveKey + Count_SupportSaveKey, 0).ToString();
					GetScoreForAchiveTaskWindow_Description.text = Localizator.GetTextValue("Run")
					+ " " + Localizator.GetTextValue("AsCharacter") + " " + Localizator.GetTextValue(_CharacterType.ToString()).ToUpper()
					+ " " + count.ToString() + " " + Localizator.GetTextValue("Meters");
					break;

				}
			case 2:
				{
					TaskRunSecondsLocationInfo_Index = Mathf.Clamp(PlayerPrefs.GetInt(saveKey + StarsCount_SupportSaveKey, 0) - 1, 0, starCount - 1);
					count = _TaskValues.TaskRunSecondsLocation[TaskRunSecondsLocationInfo_Index].Count;
					_LevelTypes = _TaskValues.TaskRunSecondsLocation[TaskRunSecondsLocationInfo_Index].Location;
					TaskRunSecondsLocationInfo.Count.text = PlayerPrefs.GetInt(TaskRunSecondsLocationInfoSaveKey + Count_SupportSaveKey, 0).ToString();
					GetScoreForAchiveTaskWindow_Description.text = Localizator.GetTextValue("Run")
					+ " " + count.ToString() + " " + Localizator.GetTextValue("Seconds")
					+ " " + Localizator.GetTextValue("location") + " " + Localizator.GetTextValue(_LevelTypes.ToString()).ToUpper();

					break;
				}
			case 3:
				{
					TaskRunSecondsCharacterInfo_Index = Mathf.Clamp(PlayerPrefs.GetInt(saveKey + StarsCount_SupportSaveKey, 0) - 1, 0, starCount - 1);
					count = _TaskValues.TaskRunSecondsCharacter[TaskRunSecondsCharacterInfo_Index].Count;
					_CharacterType = _TaskValues.TaskRunSecondsCharacter[TaskRunSecondsCharacterInfo_Index].Character;
					TaskRunSecondsCharacterInfo.Count.text = PlayerPrefs.GetInt(TaskRunSecondsCharacterInfoSaveKey + Count_SupportSaveKey, 0).ToString();
					GetScoreForAchiveTaskWindow_Description.text = Localizator.GetTextValue("Run")
					+ " " + Localizator.GetTextValue("AsCharacter") + " " + Localizator.GetTextValue(_CharacterType.ToString()).ToUpper()
					+ " " + count.ToString() + " " + Localizator.GetTextValue("Seconds");
					break;
				}
			case 4:
				{
					TaskRunSecondsCharacterLocationInfo_Index = Mathf.Clamp(PlayerPrefs.GetInt(saveKey + StarsCount_SupportSaveKey, 0) - 1, 0, starCount - 1);
					count = _TaskValues.TaskRunSecondsCharacterLocation[TaskRunSecondsCharacterLocationInfo_Index].Count;
					_CharacterType = _TaskValues.TaskRunSecondsCharacterLocation[TaskRunSecondsCharacterLocationInfo_Index].Character;
					_LevelTypes = _TaskValues.TaskRunSecondsCharacterLocation[TaskRunSecondsCharacterLocationInfo_Index].Location;
					TaskRunSecondsCharacterLocationInfo.Count.text = PlayerPrefs.GetInt(TaskRunSecondsCharacterLocationInfoSaveKey + Count_SupportSaveKey, 0).ToString();
					GetScoreForAchiveTaskWindow_Description.text = Localizator.GetTextValue("Run")
					+ " " + Localizator.GetTextValue("AsCharacter") + " " + Localizator.GetTextValue(_CharacterType.ToString()).ToUpper()
					+ " " + count.ToString() + " " + Localizator.GetTextValue("Seconds")
					+ " " + Localizator.GetTextValue("location") + " " + Localizator.GetTextValue(_LevelTypes.ToString()).ToUpper();
					break;
				}
			case 5:
				{
					TaskRunMetersCharacterLocationInfo_Index = Mathf.Clamp(PlayerPrefs.GetInt(saveKey + StarsCount_SupportSaveKey, 0) - 1, 0, starCount - 1);
					count = _TaskValues.TaskRunMetersCharacterLocation[TaskRunMetersCharacterLocationInfo_Index].Count;
					_CharacterType = _TaskValues.TaskRunMetersCharacterLocation[TaskRunMetersCharacterLocationInfo_Index].Character;
					_LevelTypes = _TaskValues.TaskRunMetersCharacterLocation[TaskRunMetersCharacterLocationInfo_Index].Location;
					TaskRunMetersCharacterLocationInfo.Count.text = PlayerPrefs.GetInt(TaskRunMetersCharacterLocationInfoSaveKey + Count_SupportSaveKey, 0).ToString();
					GetScoreForAchiveTaskWindow_Description.text = Localizator.GetTextValue("Run")
					+ " " + Localizator.GetTextValue("AsCharacter") + " " + Localizator.GetTextValue(_CharacterType.ToString()).ToUpper()
					+ " " + count.ToString() + " " + Localizator.GetTextValue("Meters")
					+ " " + Localizator.GetTextValue("location") + " " + Localizator.GetTextValue(_LevelTypes.ToString()).ToUpper();
					break;
				}

			default:
				break;
		}

		// Refreshes the rating list after the new total is stored; UpdateTaskInfo is not called
		// here, so stars and done texts keep their earlier look.
		_RaitingList.SetRaitingInfo();
	}

	/// <summary>
	/// Adds one to task i's stored star count with no upper bound, then redraws. A count past 3
	/// still lights three stars, shows done and clamps to the last tier, and any other i changes
	/// nothing but still redraws.
	/// </summary>
	void AddStar(int i)
	{
		switch (i)
		{
			case 0:
				{
					int count = PlayerPrefs.GetInt(TaskRunMetersLocationInfoSaveKey + StarsCount_SupportSaveKey, 0);
					count++;
					PlayerPrefs.SetInt(TaskRunMetersLocationInfoSaveKey + StarsCount_SupportSaveKey, count);

					break;
				}
			case 1:
				{
					int count = PlayerPrefs.GetInt(TaskRunMetersCharacterInfoSaveKey + StarsCount_SupportSaveKey, 0);
					count++;
					PlayerPrefs.SetInt(TaskRunMetersCharacterInfoSaveKey + StarsCount_SupportSaveKey, count);
					break;

				}
			case 2:
				{
					int count = PlayerPrefs.GetInt(TaskRunSecondsLocationInfoSaveKey + StarsCount_SupportSaveKey, 0);
					// Logs the count before and after the increment, for task 2 only.
					print("v " + count);
					count++;
					print("UP" + count);
					PlayerPrefs.SetInt(TaskRunSecondsLocationInfoSaveKey + StarsCount_SupportSaveKey, count);
					break;
				}
			case 3:
				{
					int count = PlayerPrefs.GetInt(TaskRunSecondsCharacterInfoSaveKey + StarsCount_SupportSaveKey, 0);
					count++;
					PlayerPrefs.SetInt(TaskRunSecondsCharacterInfoSaveKey + StarsCount_SupportSaveKey, count);
					break;
				}
			case 4:
				{
					int count = PlayerPrefs.GetInt(TaskRunSecondsCharacterLocationInfoSaveKey + StarsCount_SupportSaveKey, 0);
					count++;
					PlayerPrefs.SetInt(TaskRunSecondsCharacterLocationInfoSaveKey + StarsCount_SupportSaveKey, count);
					break;
				}
			case 5:
				{
					int count = PlayerPrefs.GetInt(TaskRunMetersCharacterLocationInfoSaveKey + StarsCount_SupportSaveKey, 0);
					count++;
					PlayerPrefs.SetInt(TaskRunMetersCharacterLocationInfoSaveKey + StarsCount_SupportSaveKey, count);
					break;
				}

			default:
				break;
		}
		// Redraws every row, not just task i, from the newly stored counts.
		UpdateTaskInfo();
	}
}
