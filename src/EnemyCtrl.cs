/*
 * Moves one enemy across the screen and decides whether it can hit the character. Move teleports
 * the parent object to the right marker and slides it toward the left marker, scaled by the shared
 * SpriteTilingHelper.TilingSpeedCoefficient. On arrival it raises a saved avoided-enemy count and
 * calls RunningManager.AddScore. The collider is on only while the enemy moves in its own phase,
 * and DayNightSwitcher swaps the sprite with the support object and reapplies that rule; a trigger
 * with the character in that state calls PlayerLose.
 */
using System.Collections;
using UnityEngine;

public class EnemyCtrl : MonoBehaviour
{
    [Space(5)]
    [SerializeField]
    private GameObject EnemySupportObj;

    private GameObject ParentGO;
    private Collider2D _Collider;


    [HideInInspector]
    private bool EnemyIsMove;

    private Transform RightPoint;
    private Transform LeftPoint;

    private RunningManager _RunningManager;
    [SerializeField]
    private bool isDayEnemy = true;
    private bool isDay = true;

    [Space(5)]
    [SerializeField]
    private float moveSpeed = 2;
    private float closeDistance = 0.1f;
    private float SpeedCoefficient = 1.5f;

    private bool _ColliderSwitcher
    {
        set
        {
            _Collider.enabled = value;
        }
    }

    public bool _EnemyIsMove
    {
        get
        {
            return EnemyIsMove;
        }
        // The collider is on only when moving in the matching phase, a day enemy by day or a night
        // enemy by night; a stop or a mismatch turns it off.
        set
        {
            EnemyIsMove = value;
            if (isDay && isDayEnemy && value)
            {
                _ColliderSwitcher = true;
            }
            else if (!isDay && !isDayEnemy && value)
            {
                _ColliderSwitcher = true;
            }
            else
            {
                _ColliderSwitcher = false;
            }
        }
    }

    void Awake()
    {
        // Move slides the parent, not this object, so the enemy needs a parent. Both marker tags
        // must exist in the scene, or .transform throws on the null result of FindWithTag.
        ParentGO = transform.parent.gameObject;

        RightPoint = GameObject.FindWithTag("Right point").transform;
        LeftPoint = GameObject.FindWithTag("Left point").transform;

        // Fetched before the two property writes below, since both of them touch the collider.
        _Collider = GetComponent<Collider2D>();
        _ColliderSwitcher = false;
        _EnemyIsMove = false;

        _RunningManager = FindObjectOfType<RunningManager>();
    }

    void Start()
    {
        // Every enemy starts in the day state, so night enemies begin with their sprite hidden and
        // their support object shown.
        DayNightSwitcher(true);
    }

    public void DayNightSwitcher(bool IsDay)
    {
        if (isDayEnemy)
        {
            DayNightSwitcher_DayEnemy(IsDay);
        }
        else
        {
            DayNightSwitcher_NightEnemy(IsDay);
        }
    }

    /// <summary>
    /// A day enemy shows its own sprite by day, and its collider is on while it moves. By night it
    /// hides the sprite and shows the support object instead, and its collider is off.
    /// </summary>
    private void DayNightSwitcher_DayEnemy(bool IsDay)
    {
        if (IsDay)
        {
            GetComponent<SpriteRenderer>().enabled = true;
            EnemySupportObj.SetActive(false);
            isDay = true;
            // Turns the collider back on if this enemy was already moving when day returned.
            _ColliderSwitcher = EnemyIsMove;
        }
        else
        {
            GetComponent<SpriteRenderer>().enabled = false;
            EnemySupportObj.SetActive(true);
            isDay = false;
            _ColliderSwitcher = false;
        }
    }

    private void DayNightSwitcher_NightEnemy(bool IsDay)
    {
        if (!IsDay)
        {
            GetComponent<SpriteRenderer>().enabled = true;
            EnemySupportObj.SetActive(false);
            isDay = false;
            _Collider.enabled = EnemyIsMove;
        }
        else
        {
            GetComponent<SpriteRenderer>().enabled = false;
            EnemySupportObj.SetActive(true);
            isDay = true;
            _Collider.enabled = false;
        }
    }

    public void EnemyMove()
    {
        // Only one trip runs at a time; a call made while moving is ignored rather than restarting
        // the trip.
        if (_EnemyIsMove)
            return;

        StartCoroutine(Move());
    }

    IEnumerator Move()
    {
        _EnemyIsMove = true;

        ParentGO.transform.position = RightPoint.position;
        while (true)
        {
            // Example: moveSpeed 2, a frame time of 0.0167 s, a tiling coefficient of 2 and the
            // factor 1.5 give a step of about 0.1 units per frame.
            float step = moveSpeed * Time.deltaTime * SpriteTilingHelper.TilingSpeedCoefficient * SpeedCoefficient;
            ParentGO.transform.position = Vector3.MoveTowards(ParentGO.transform.position, LeftPoint.position, step);
            // The distance check ignores z. MoveTowards never overshoots, so the loop ends once
            // the parent is within closeDistance of the left marker.
            if (Vector2.Distance(ParentGO.transform.position, LeftPoint.position) <= closeDistance)
            {
                break;
            }
            yield return null;
        }
        _EnemyIsMove = false;

        // An enemy that reaches the end counts as avoided. It is tallied by its own type.
        if (isDayEnemy)
        {
            int temp = PlayerPrefs.GetInt(AchiveManager.AvoidDayEnemyCountSaveKey, 0);
            temp++;
            PlayerPrefs.SetInt(AchiveManager.AvoidDayEnemyCountSaveKey, temp);
        }
        else
        {
            int temp = PlayerPrefs.GetInt(AchiveManager.AvoidNightEnemyCountSaveKey, 0);
            temp++;
            PlayerPrefs.SetInt(AchiveManager.AvoidNightEnemyCountSaveKey, temp);
        }

        _RunningManager.AddScore();
    }

    private void OnTriggerEnter2D(Collider2D collider)
    {
        if (collider.gameObject.tag.Equals("Character"))
        {
            if (isDay && isDayEnemy || !isDay && !isDayEnemy)
            {
                // The collider is switched off first, so further overlaps during the same trip do
                // not report a second loss.
                _ColliderSwitcher = false;
                FindObjectOfType<RunningManager>().PlayerLose();
            }
        }
    }
}
