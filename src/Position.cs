/// <summary>
/// A serializable integer coordinate. The + operator adds each part, so (1, 2) + (3, -1) gives (4,
/// 1), and ToString prints it as "(4, 1)".
/// </summary>
[System.Serializable]
public struct Position {
    public int x;
    public int y;

    public Position(int x, int y){
        this.x = x;
        this.y = y;
    }

    public static Position operator +(Position a, Position b){
        return new Position(a.x + b.x, a.y + b.y);
    }

    public override string ToString(){
        return "(" + x + ", " + y + ")";
    }
}
