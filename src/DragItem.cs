/*
 * Holds an item's id and whether it has been matched.
 */
using UnityEngine;

public class DragItem : MonoBehaviour
{
    public int itemID;
    public bool isMatched = false;
}
