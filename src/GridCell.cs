using UnityEngine;

public class GridCell : MonoBehaviour {
    //Coordinates of this cell in the grid it is contained in.
    public Position position;

    //Value of this cell, used for cell colour / type etc.
    public int value;

    //State of shield, if applicable
    public bool isUnbreakable;

    //Change visual representation
    public System.Action<int> onValueChanged;

    //Set value of this cell
    public void SetValue(int val){
        value = val;
        if(onValueChanged != null){
            onValueChanged(val);
        }
    }
}
