/*
 * Shows world progress on a map in the MapWorld cohort. For each world up to the current one, the
 * map line fills in proportion to how far the best score has gone between that world's start and
 * end thresholds in LevelManager.WorldDistances. MapLine pairs a marker image with a fill image.
 */
using UnityEngine;
using UnityEngine.UI;

public class Map : MonoBehaviour
{
    public MapLine[] Lines;

    // Use this for initialization
    void Start()
    {
        this.MajMap();
    }

    public void MajMap()
    {
        if (VoodooSauce.GetPlayerCohort() == "MapWorld")
        {
            int worldId = LevelManager.instance.GetWorldId();
            int bestScore = GameManager.instance.GetBest();

            // Example: with thresholds [500, 1500], a best score of 1000 and world 1, world 0 gets
            // a fill of 1 and world 1 gets (1000 - 500) / (1500 - 500) = 0.5.
            for (int i = 0; i <= worldId; i++)
            {
                float worldDistance = 0.0f;
                float worldBeginDistance = 0.0f;
                float pc = 0.0f;

                if (bestScore < LevelManager.instance.WorldDistances[i])
                {
                    if (i - 1 >= 0)
                    {
                        worldBeginDistance = LevelManager.instance.WorldDistances[i - 1];
                    }

                    worldDistance = LevelManager.instance.WorldDistances[i];

                    // The first world starts at 0 because worldBeginDistance stays at 0 when i is
                    // 0.
                    pc = (bestScore - worldBeginDistance) / (worldDistance - worldBeginDistance);
                }
                else
                {
                    pc = 1.0f;
                }

                this.SetLineState(i, pc);
            }
        }
        else
        { }
    }

    private void SetLineState(int index, float pc)
    {
        // Lines with no progress keep their existing look; only a positive fraction turns the
        // marker yellow and sets the fill.
        if (pc > 0.0f)
        {
            Lines[index].Point.color = Color.yellow;
            Lines[index].Line.fillAmount = pc;
        }
    }

}

[System.Serializable]
public class MapLine
{
    public Image Point;
    public Image Line;
}
