/*
 * Holds three upgrade levels loaded from PlayerPrefs in Awake and prices them from one distance
 * curve. GetDistanceToRun grows by 50 per level from 250, and GetUpgradeCost scales a tenth of
 * that distance by half the level, capped at 15. GetBonusUpgradeCost prices bonus level n as
 * upgrade level (n + 1) × 10. Each Upgrade method spends coins and, on success, raises and saves
 * its level. It then refreshes the buttons whether or not the spend succeeded.
 */
using UnityEngine;

public class UpgradeManager : MonoBehaviour
{
    public static UpgradeManager instance;

    public ButtonUpgrade ButtonStrength;
    public ButtonUpgrade ButtonIdle;
    public ButtonUpgrade ButtonStrengthArrowBonus;
    public ButtonUpgrade ButtonIdleArrowBonus;
    public ButtonUpgrade ButtonBonus;
    public GameObject ClassicButtons;
    public GameObject ArrowBonusButtons;

    [HideInInspector] public int Level;
    [HideInInspector] public int LevelIdle;
    [HideInInspector] public int LevelBonus;

    private float _baseDistance = 250f;
    
    private void Awake() {
        instance = this;
        Level = PlayerPrefs.GetInt("Level", 1);
        LevelIdle = PlayerPrefs.GetInt("LevelIdle",1);
        LevelBonus = PlayerPrefs.GetInt("LevelBonus", 0);
    }

    // Start is called before the first frame update
    void Start()
    {
        // Players in the ArrowBonus or ArrowBonusSkins cohorts see the arrow-bonus button set;
        // everyone else sees the classic set.
        if(VoodooSauce.GetPlayerCohort() == "ArrowBonus" || VoodooSauce.GetPlayerCohort() == "ArrowBonusSkins") {
            ClassicButtons.SetActive(false);
            ArrowBonusButtons.SetActive(true);
        }
        else {
            ClassicButtons.SetActive(true);
            ArrowBonusButtons.SetActive(false);
        }
    }

    public void MaJButtons()
    {
        // Both button sets are refreshed, whichever one is visible.
        ButtonStrength.MaJDatas(GetUpgradeCost(Level), Level);
        ButtonIdle.MaJDatas(GetUpgradeCost(LevelIdle), LevelIdle);
        
        ButtonStrengthArrowBonus.MaJDatas(GetUpgradeCost(Level), Level);
        ButtonIdleArrowBonus.MaJDatas(GetUpgradeCost(LevelIdle), LevelIdle);

        ButtonBonus.MaJDatas(GetBonusUpgradeCost(LevelBonus), LevelBonus);
    }


    public void UpgradeIdle() {
        if (GameManager.instance.SpendCoins(GetUpgradeCost(LevelIdle))) {
            LevelIdle++;
            PlayerPrefs.SetInt("LevelIdle", LevelIdle);
        }

        MaJButtons();
    }

    public void UpgradeStrength() {
        if (GameManager.instance.SpendCoins(GetUpgradeCost(Level))) {
            Level++;
            PlayerPrefs.SetInt("Level", Level);

            //If player of arrowBonus cohort or arrowBonusSkin cohort, it spawns a bonus at each strength upgrade
            if(VoodooSauce.GetPlayerCohort() == "ArrowBonus" || VoodooSauce.GetPlayerCohort() == "ArrowBonusSkins") {
                LevelManager.instance.SpawnBonus();
            }
        }
        MaJButtons();
    }

    public void UpgradeBonus() {
        if (GameManager.instance.SpendCoins(GetBonusUpgradeCost(LevelBonus))) {
            LevelBonus++;
            PlayerPrefs.SetInt("LevelBonus", LevelBonus);
            
            //If player of arrowBonus cohort or arrowBonusSkin cohort, it spawns a bonus at each bonus upgrade
            if(VoodooSauce.GetPlayerCohort() == "ArrowBonus" || VoodooSauce.GetPlayerCohort() == "ArrowBonusSkins") {
                LevelManager.instance.SpawnBonus();
            }
        }
        MaJButtons();
        
    }

    public int GetBonusUpgradeCost(int level) {
        // Bonus level 0 costs the same as upgrade level 10: distance 700, so 70 × 5 = 350.
        level++;
        return GetUpgradeCost(level * 10);
    }

    public int GetUpgradeCost(int level) {
        // Level 1 gives 250 / 10 × 0.5 = 12.5, which RoundToInt rounds to even, giving 12. Level 2
        // costs 30. The multiplier stops growing at 15 from level 30.
        return Mathf.RoundToInt(GetDistanceToRun(level) / 10f * Mathf.Min(15f, level / 2f));
    }
	
	public float GetDistanceToRun(int level)
	{
		// SkinProgressManager also uses this for skin level goals, at strength level × 3.
		return _baseDistance + 50 * (level - 1);
	}
	
}
