using System;
using System.Collections.Generic;
using UnityEngine;

public class SkinProgressManager : MonoBehaviour
{
    public static SkinProgressManager instance;
    private List<SkinParameter.Skin> _skinList;
    private int _score;
    private int _level = 1;
    
    private void Awake() {
        instance = this;
        _level = PlayerPrefs.GetInt("SkinProgressLevel", 1);

        if (PlayerPrefs.GetInt("StartDiamondsGiven", 0) == 0) {
            GameManager.instance.AddDiamonds( _level - 1 );
            PlayerPrefs.SetInt("StartDiamondsGiven", 1);
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        _skinList = InventoryManager.instance.GetSkinList();
        GetLostSkins();
    }

    public int GetNextGoal() {
        return GetGoalForLevel(_level);
    }

    private int GetGoalForLevel(int level) {
        return Mathf.RoundToInt(UpgradeManager.instance.GetDistanceToRun(GetStrengthByLevel(level)));
    }

    public int GetStrengthByLevel(int level) {
        return (level * 3);
    }

    public void CheckGoalReached(int score = 0) {
        if (score > 0) {
            _score = score;
        }
        
        if (_score >= Mathf.RoundToInt(GetNextGoal() / 10) ) {
            // Next goal reached, give next skin
            if (_level < _skinList.Count) {
                string skinId =  _skinList[_level].id;
                
                InventoryManager.instance.UnlockSkin(skinId);
                _level++;

                // Display current level up scene
                UIManager.instance.ShowLevelUp();
                
            } else {
                _level++; // Special case : skin list is completed, next level gives no skin anymore

                // This shouldn't happen often, but if player reaches it, we recheck if goal is awarded 
                CheckGoalReached(score);
            }
            
            PlayerPrefs.SetInt("SkinProgressLevel", _level);
            UIManager.instance.SetScoreGauge();

            GameManager.instance.AddDiamonds( 1 );
        }
    }

    private void GetLostSkins() {
        int inventorySkins = InventoryManager.instance.GetPlayerSkinList().Count;
        if (_level > inventorySkins) {
            // Player lost a progress update process somewhere, and should have some skin
            List<SkinParameter.Skin> playerList = InventoryManager.instance.GetPlayerSkinList();

            for (int i = 0; i < _level && i < _skinList.Count; i++) {
                SkinParameter.Skin skin = _skinList[i];
                if ( !playerList.Contains(skin)) {
                    InventoryManager.instance.UnlockSkin(skin.id);
                }
            }
        }
    }

    public int GetLevel() {
        return _level;
    }
}
