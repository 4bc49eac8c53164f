/*
 * Builds a grid test scene in code. It first makes a hidden Cell template with a SpriteRenderer, a
 * GridCell and a TestCell, and gives it to a new TestGrid as its prefab. It then adds a canvas
 * with eight buttons, one for each grid test or fall action. Last, it sets Commands.Extra to print
 * the grid as text.
 */
using System.Text;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class GridScene
{
    public static void Build()
    {
        GameObject holder = new GameObject("Prefabs");
        // The holder is inactive, so the Cell template under it stays inactive in the hierarchy
        // and its components do not wake or render.
        holder.SetActive(false);
        GameObject cell = new GameObject("Cell");
        cell.transform.SetParent(holder.transform);
        SpriteRenderer sprite = cell.AddComponent<SpriteRenderer>();
        GridCell prefab = cell.AddComponent<GridCell>();
        cell.AddComponent<TestCell>().spriteRenderer = sprite;

        GameObject gridObject = new GameObject("TestGrid");
        // TestGrid is added while its object is inactive, so Unity delays its Awake until the
        // object is activated, after prefab is set.
        gridObject.SetActive(false);
        TestGrid grid = gridObject.AddComponent<TestGrid>();
        grid.prefab = prefab;
        gridObject.SetActive(true);

        GameObject canvas = new GameObject("Canvas", typeof(RectTransform), typeof(Canvas));
        GameObject panel = new GameObject("Grid", typeof(RectTransform));
        panel.transform.SetParent(canvas.transform, false);
        UnityAction[] actions = { grid.TestClusters, grid.TestHorizontal, grid.TestVertical, grid.TestDiagonal,
            grid.FallBottom, grid.FallTop, grid.FallLeft, grid.FallRight };
        for (int i = 0; i < actions.Length; i++)
        {
            // Each button is named after the method it calls, for example TestClusters.
            GameObject b = new GameObject(actions[i].Method.Name, typeof(RectTransform), typeof(Image), typeof(Button));
            b.transform.SetParent(panel.transform, false);
            RectTransform rt = (RectTransform)b.transform;
            rt.sizeDelta = new Vector2(500, 100);
            // Even indexes go in the left column and odd ones in the right, with two buttons per
            // row. For i = 3 this gives (270, -570).
            rt.anchoredPosition = new Vector2(i % 2 == 0 ? -270 : 270, -450 - i / 2 * 120);
            b.GetComponent<Button>().onClick.AddListener(actions[i]);
        }

        Commands.Extra = () =>
        {
            StringBuilder sb = new StringBuilder("grid (top row first):");
            for (int y = grid.sizeY - 1; y >= 0; y--)
            {
                sb.Append('\n');
                for (int x = 0; x < grid.sizeX; x++)
                {
                    GridCell c = grid[x, y];
                    // Empty cells show as a dot, and values in a row are joined by single spaces
                    // with none after the last.
                    sb.Append(c == null ? "." : c.value.ToString()).Append(x < grid.sizeX - 1 ? " " : "");
                }
            }
            return sb.ToString();
        };
    }
}
