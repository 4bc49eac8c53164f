using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public abstract class Grid : MonoBehaviour {
    //Grid data
    public List<Position> movedPositions = new List<Position>(); 
    public int sizeX = 10;
    public int sizeY = 10;

    //Grid cell array
    protected GridCell[,] grid;

    //Handling
    public GridCell this[Position pos] {
        get { return GetCell(pos); }
        set { SetCell(value, pos); }
    }
    public GridCell this[int x, int y] {
        get { return this[new Position(x,y)]; }
        set { this[new Position(x,y)] = value; }
    }

    //Grid cell creation method
    public abstract GridCell CreateCell();

    //Convert grid position to world position
    public abstract Vector3 GetWorldPosition(Position pos);

    public void InitGrid(int maxX, int maxY){
        sizeX = maxX;
        sizeY = maxY;
        grid = new GridCell[sizeX,sizeY];

        //Empty all grid cells
        for(int i=0; i<sizeX; i++){
            for(int j=0; j<sizeY; j++){
                grid[i,j] = null;
            }
        }
    }

    //Check if a position is valid
    public bool IsPositionValid(Position pos){
        return pos.x >= 0 && pos.x < sizeX && pos.y >= 0 && pos.y < sizeY;
    }

    //Add a cell to this grid
    public void SetCell(GridCell cell, Position pos){
        if(!IsPositionValid(pos)){
            Debug.Log("Trying to set cell at invalid position: " + pos);
            return;
        }

        //Set cell
        grid[pos.x,pos.y] = cell;
        cell.position = pos;
    }

    //Move a cell to another position
    public void MoveCell(Position oldPosition, Position newPosition){
        //Remove cell
        GridCell cell = RemoveCell(oldPosition);

        //Set cell position
        SetCell(cell, newPosition);
    }

    //Get the cell at a specific position, will return null it it doesn't exist
    public GridCell GetCell(Position pos){
        if(!IsPositionValid(pos)){
            return null;
        }

        return grid[pos.x,pos.y];
    }

    //Create a new cell and insert it at the given position
    public GridCell AddCell(Position pos){
        if(!IsPositionValid(pos)){
            return null;
        }

        grid[pos.x,pos.y] = CreateCell();
        grid[pos.x,pos.y].position = pos;

        return grid[pos.x,pos.y];
    }

    //Remove a cell from this grid at a specific position, will return the cell if it exists
    public GridCell RemoveCell(Position pos){
        if(!IsPositionValid(pos)){
            return null;
        }

        GridCell removedCell = grid[pos.x,pos.y];
        grid[pos.x,pos.y] = null;

        return removedCell;
    }

    //Direction for getting next cell
    public enum DirectionsType {
        None,
        Top,
        Right,
        Bottom,
        Left,
    }
    public enum FallType {
        TopToBottom,
        BottomToTop,
        LeftToRight,
        RightToLeft
    }
    public GridCell GetNextCell(Position position, DirectionsType dir){
        Position pos = new Position(0,0);
        if(dir == DirectionsType.Left){
            pos = new Position(position.x-1, position.y);
        }

        if(dir == DirectionsType.Right){
            pos = new Position(position.x+1, position.y);
        }

        if(dir == DirectionsType.Top){
            pos = new Position(position.x, position.y+1);
        }

        if(dir == DirectionsType.Bottom){
            pos = new Position(position.x, position.y-1);
        }

        if(dir == DirectionsType.None){
            pos = position;
        }

        if(!IsPositionValid(pos))
        {
            return null;
        }
        
        return GetCell(pos);
    }

    //Match shapes to determine which cells are in a row
    public enum MatchType {
        Horizontal,
        Vertical,
        Diagonal,
        Cluster
    }

    public List<List<GridCell>> GetMatches(MatchType type, int minSize, bool onlyMoved = false){
        List<List<GridCell>> matches = null;
        switch(type){
            case MatchType.Cluster: matches = GetClusters(onlyMoved);         break;
            case MatchType.Horizontal: matches = GetHorizontalMatches(onlyMoved); break;
            case MatchType.Vertical: matches = GetVerticalMatches(onlyMoved);   break;
            case MatchType.Diagonal: matches = GetDiagonalMatches(onlyMoved);   break;
        }

        //Remove smaller sets
        if(matches != null){
            matches.RemoveAll(match => match.Count<minSize);
        }
        
        return matches;
    }

    //Find clustered blocks in the grid
    List<List<GridCell>> GetClusters(bool onlyMoved){
        return GetMatches(new Position[]{new Position(1,0), new Position(-1,0), new Position(0,1), new Position(0,-1)}, onlyMoved);
    }

    List<List<GridCell>> GetHorizontalMatches(bool onlyMoved){
        return GetMatches(new Position[]{new Position(1,0), new Position(-1,0)}, onlyMoved);
    }

    List<List<GridCell>> GetVerticalMatches(bool onlyMoved){
        return GetMatches(new Position[]{new Position(0,1), new Position(0,-1)}, onlyMoved);
    }
    List<List<GridCell>> GetDiagonalMatches(bool onlyMoved){
        List<List<GridCell>> matches = GetMatches(new Position[]{new Position(1,1), new Position(-1,-1)}, onlyMoved);
        matches.AddRange(GetMatches(new Position[]{new Position(-1,1), new Position(1,-1)}, onlyMoved));
        return matches;
    }

    List<List<GridCell>> GetMatches(Position[] directions, bool onlyMoved){
        //Keep track of which cells have been added to a cluster
        bool[,] addedCells = new bool[sizeX,sizeY];
        for(int i=0; i<sizeX; i++){
            for(int j=0; j<sizeY; j++){
                addedCells[i,j] = grid[i,j] == null;
            }
        }
        
        List<List<GridCell>> matches = new List<List<GridCell>>();
        for(int i=0; i<sizeX; i++){
            for(int j=0; j<sizeY; j++){
                //Already checked this cell
                if(addedCells[i,j]){
                    continue;
                }

                //if we only care for cells that have been moved, and this cell hasn't been moved, skip
                if(onlyMoved){
                    Position checkedPosition = new Position(i, j);
                    bool cellWasMoved = false;
                    foreach(Position pos in movedPositions){
                        if(pos.x == checkedPosition.x && pos.y == checkedPosition.y){
                            cellWasMoved = true;
                            break;
                        }
                    }
                    if(!cellWasMoved){
                        continue;
                    }
                }

                bool[,] intermediateAddedCells = new bool[sizeX,sizeY];
                for(int k=0; k<sizeX; k++){
                    for(int l=0; l<sizeY; l++){
                        intermediateAddedCells[k,l] = grid[k,l] == null;
                    }
                }

                //Add all neighbours recursively
                int value = grid[i,j].value;
                List<GridCell> cellsToAdd = new List<GridCell>();
                List<GridCell> addedToMatch = new List<GridCell>();
                cellsToAdd.Add(grid[i,j]);
                intermediateAddedCells[i,j] = true;
                
                while(cellsToAdd.Count > 0){
                    GridCell cell = cellsToAdd[0];
                    cellsToAdd.RemoveAt(0);
                    addedToMatch.Add(cell);

                    //Check all sides for cells
                    Position cellPosition = cell.position;
                    foreach(Position dir in directions){
                        //Get neighbour position
                        Position neighbourPosition = cellPosition + dir;

                        //Check if we already added this, or if the value is different, or if the position doesn't exist
                        if(!IsPositionValid(neighbourPosition) || intermediateAddedCells[neighbourPosition.x, neighbourPosition.y] || grid[neighbourPosition.x, neighbourPosition.y].value != value){
                            continue;
                        }

                        //Mask current cell as added
                        intermediateAddedCells[neighbourPosition.x, neighbourPosition.y] = true;

                        //Search in the direction
                        cellsToAdd.Add(grid[neighbourPosition.x, neighbourPosition.y]);
                    }
                }

                foreach(GridCell added in addedToMatch){
                    addedCells[added.position.x, added.position.y] = true;
                }
                
                //Add this cluster to the set
                matches.Add(addedToMatch);
            }
        }
        return matches;
    }

    //Match and remove all with a minimum of 3 cells in size
    public int RemoveClusters(bool delete){
        List<List<GridCell>> clusters = GetMatches(MatchType.Cluster, 3);
        return RemoveMatches(clusters, delete);
    }

    //Remove all horizontal matches
    public int RemoveHorizontal(bool delete){
        List<List<GridCell>> horizontal = GetMatches(MatchType.Horizontal, 3);
        return RemoveMatches(horizontal, delete);
    }

    //Remove all vertical matches
    public int RemoveVertical(bool delete){
        List<List<GridCell>> vertical = GetMatches(MatchType.Vertical, 3);
        return RemoveMatches(vertical, delete);
    }

    //Remove all diagonal matches
    public int RemoveDiagonal(bool delete){
        List<List<GridCell>> vertical = GetMatches(MatchType.Diagonal, 3);
        return RemoveMatches(vertical, delete);
    }

    //Remove from the grid
    public int RemoveMatches(List<List<GridCell>> matches, bool delete){
        //Remove the cells in the set
        foreach(List<GridCell> s in matches){
            foreach(GridCell cell in s){
                GridCell removed = RemoveCell(cell.position);
                //A cell in two crossing diagonal runs is removed once
                if(removed == null) continue;
                if(delete){
                    Destroy(removed.gameObject);
                    continue;
                }
                removed.gameObject.SetActive(false);
            }
        }

        //Returns the amount of removed matches
        return matches.Count;
    }

    //Fall cells in direction
    public void Fall(FallType type){
        switch(type){
            case FallType.TopToBottom:   FallVertical(true);    break;
            case FallType.BottomToTop:   FallVertical(false);   break;
            case FallType.LeftToRight:   FallHorizontal(false); break;
            case FallType.RightToLeft:   FallHorizontal(true);  break;
        }
    }
    private void FallVertical(bool toBottom){
        int x, y, end;
        int step = 0;
        Position dir = new Position(0,0);;
        x = 0;
        end = sizeX;
        dir.x = 1;
        if(toBottom){
            y = 0;
            step = sizeY;
            dir.y = 1;
        }else{
            y = sizeY-1;
            step = -1;
            dir.y = -1;
        }
        for(int i=x; i!=end; i+=dir.x)
        for(int j=y; j!=step; j+=dir.y)
        {
            if(!grid[i,j])
            {
                //Find cell above
                for(int k=j; k!=step; k+=dir.y)
                {
                    if(grid[i,k])
                    {
                        //Move cell down
                        grid[i,j] = grid[i,k];
                        grid[i,j].position = new Position(i,j);

                        //Remove old cell
                        grid[i,k] = null;

                        break;
                    }
                }
            }
        }
    }

    private void FallHorizontal(bool toLeft){
        int x, y, end;
        Position dir = new Position(0, 0);;
        int step = 0;
        y = 0;
        step = sizeY;
        dir.y = 1;
        if(!toLeft){
            x = sizeX-1;
            end = -1;
            dir.x = -1;
        }else{
            x = 0;
            end = sizeX;
            dir.x = 1;
        }
        for(int i=y; i!=step; i+=dir.y)
        for(int j=x; j!=end; j+=dir.x)
        {
            if(!grid[j,i])
            {
                //Find cell above
                for(int k=j; k!=end; k+=dir.x)
                {
                    if(grid[k,i])
                    {
                        //Move cell down
                        grid[j,i] = grid[k,i];
                        grid[j,i].position = new Position(j,i);

                        //Remove old cell
                        grid[k,i] = null;

                        break;
                    }
                }
            }
        }
    }

    public void Log(){
        string str = string.Empty;
        for(int j=sizeY-1; j>=0; j--){
            for(int k=0; k<sizeX; k++){
                if(grid[k,j] == null){
                    str += "X ";
                }else{
                    str += grid[k,j].value + " ";
                }
            }
            str += "\n";
        }
        Debug.Log(str);
    }
}
