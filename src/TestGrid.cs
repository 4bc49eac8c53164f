/*
 * TestGrid fills a 10x10 Grid with random values 0–2, TestCell recolors each cell's sprite when
 * its value changes, and the public test methods hide matched runs or let cells fall. Fall only
 * rewrites grid slots and cell positions, so each fall method calls Reposition afterwards to move
 * the transforms.
 */
using System.Collections.Generic;
using UnityEngine;

public class TestCell : MonoBehaviour {
    public SpriteRenderer spriteRenderer;
    GridCell cell;
    void Awake(){
        cell = GetComponent<GridCell>();
        // Subscribed in Awake, which runs during Instantiate in CreateCell, so the first SetValue
        // in Start already recolors the sprite.
        cell.onValueChanged += OnValueChanged;
    }
    void OnValueChanged(int val){
        switch(val){
            case 0: spriteRenderer.color = Color.black; break;
            case 1: spriteRenderer.color = Color.white; break;
            case 2: spriteRenderer.color = Color.red; break;
        }
    }
}

public class TestGrid : Grid {
    public GridCell prefab;
    public override GridCell CreateCell(){
        return Instantiate(prefab);
    }
    public override Vector3 GetWorldPosition(Position pos){
        // Offsets by -5 to centre the grid on the origin: (0,0) maps to (-5,-5) and (9,9) to
        // (4,4).
        return new Vector3(pos.x-5, pos.y-5, 0);
    }
    void Start(){
        InitGrid(10,10);
        for(int i=0; i<10; i++){
            for(int j=0; j<10; j++){
                GridCell cell = AddCell(new Position(i,j));
                cell.transform.position = GetWorldPosition(cell.position);
                // Integer Range excludes 3, giving 0, 1 or 2, the three values TestCell colors.
                cell.SetValue(Random.Range(0,3));
            }
        }
    }

    public void TestClusters(){
        List<List<GridCell>> matches = GetMatches(MatchType.Cluster, 3);
        Test(matches);
    }
    public void TestHorizontal(){
        List<List<GridCell>> matches = GetMatches(MatchType.Horizontal, 3);
        Test(matches);
    }
    public void TestVertical(){
        List<List<GridCell>> matches = GetMatches(MatchType.Vertical, 3);
        Test(matches);
    }
    public void TestDiagonal(){
        List<List<GridCell>> matches = GetMatches(MatchType.Diagonal, 3);
        Test(matches);
    }

    public void FallBottom(){
        Fall(FallType.TopToBottom);
        Reposition();
    }
    public void FallTop(){
        Fall(FallType.BottomToTop);
        Reposition();
    }
    public void FallLeft(){
        // RightToLeft packs each row toward x = 0, so cells slide left.
        Fall(FallType.RightToLeft);
        Reposition();
    }
    public void FallRight(){
        Fall(FallType.LeftToRight);
        Reposition();
    }

    public void Test(List<List<GridCell>> matches){
        foreach(List<GridCell> s in matches){
            foreach(GridCell cell in s){
                GridCell removed = RemoveCell(cell.position);
                //A cell in two crossing diagonal runs is removed once
                if(removed == null) continue;
                // Deactivated rather than destroyed, so the cell object survives outside the grid.
                removed.gameObject.SetActive(false);
            }
        }
    }

    public void Reposition(){
        for(int i=0; i<sizeX; i++){
            for(int j=0; j<sizeY; j++){
                GridCell cell = GetCell(new Position(i,j));
                if(cell != null){
                    cell.transform.position = GetWorldPosition(cell.position);
                }
            }
        }
    }
}
