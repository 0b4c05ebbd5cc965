/*
 * Tracks the player's level from the experience stored in MainManager's user data. AddXp raises
 * Xp, recomputes the level through GetLevel and, when the level changes, raises OnFinishLevelEvent
 * with both levels and xp measured from the old level's threshold. Thresholds grow as triangular
 * numbers times firstLevelUpPoints.
 */
using UnityEngine;

public class LevelManager : MonoBehaviour
{
    //level1=10 point
    public int firstLevelUpPoints = 10;

    //xps:
    bool isLevelCalculated = false;

    public delegate void LevelFinishDelegate(int lastLevel, int CurrentLevel, int currentXp, int MaxXp);

    #region singleton
    private static LevelManager _refrence = null;

    public static LevelManager Instance
    {
        get
        {
            return _refrence;
        }
    }
    #endregion

    void Awake()
    {
        _refrence = this;
    }

    public int CurrentLevel
    {
        get
        {
            return MainManager.Instance.UserManager.MyUserData.Level;
        }
        set
        {
            MainManager.Instance.UserManager.MyUserData.Level = value;
        }
    }

    public event LevelFinishDelegate OnFinishLevelEvent;

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.O))
            Debug.Log("Level:" + CurrentLevel + ",Xp:" + MainManager.Instance.UserManager.MyUserData.Xp + ",GetLevel:" + GetLevel(MainManager.Instance.UserManager.MyUserData.Xp));
    }

    public void AddXp(int xp)
    {
        int Lastlevel = CurrentLevel;
        MainManager.Instance.UserManager.MyUserData.Xp += xp;

        // GetLevel returns -1 without computing while isLevelCalculated is true, so the flag is
        // cleared first.
        isLevelCalculated = false;
        CurrentLevel = GetLevel(MainManager.Instance.UserManager.MyUserData.Xp);
        isLevelCalculated = true;
        if (Lastlevel != CurrentLevel)
        {
            // With 10 points per level, Xp going from 8 to 12 moves level 1 to 2; baseXp is
            // GetLevelMaxXp(1)=0, so the event gets (1, 2, 12, 10).
            int baseXp = GetLevelMaxXp(Lastlevel);
            //End Level
            if (OnFinishLevelEvent != null)
                OnFinishLevelEvent(Lastlevel, CurrentLevel, MainManager.Instance.UserManager.MyUserData.Xp - baseXp,GetLevelMaxXp(CurrentLevel)-baseXp);
        }
    }


    public int GetLevel(int xp)
    {
        int resultLevel = -1;
        if (isLevelCalculated)
            return resultLevel;
        int inx = 1;
        int safety = 0;
        // Finds n with GetLevelMaxXp(n) <= xp < GetLevelMaxXp(n+1); for xp 35 it tries 0–10,
        // 10–30, then 30–60 and returns 3. After 101 misses it logs and returns -1.
        while (true)
        {
            if (xp >= GetLevelMaxXp(inx) && xp < GetLevelMaxXp(inx + 1))
            {
                resultLevel = inx;
                break;
            }
            inx++;
            if ((safety += 1) > 100)
            {
                Debug.LogError("Infinity loop");
                break;
            }
        }
        isLevelCalculated = true;
        return resultLevel;
    }

    public int GetLevelMaxXp(int level)
    {
        if (level <= 1)
            return 0;
        // level*(level-1) is always even, so the halving is exact: level 2 gives 10, level 3 gives
        // 30, level 4 gives 60.
        int result = level * (level - 1) / 2 * firstLevelUpPoints;

        return result;
    }

    [ContextMenu("Check")]
    public void Check()
    {
        for (int i = 0; i < 100; i++)
        {
            Debug.Log("Level:" + i + ",Xp:" + GetLevelMaxXp(i));
        }
    }
}
