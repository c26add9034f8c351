/*
 * Keeps the scene's UI references and a list of id pairs. MatchItem asks whether two ids form a
 * listed pair in either order, and Solved removes every such pair so they no longer match. Awake
 * stores the latest instance in Instance.
 */
using System.Collections.Generic;
using UnityEngine;

public class ActionSceneManager : MonoBehaviour
{
    [System.Serializable]
    public class ItemPair
    {
        public int firstID;
        public int secondID;
    }

    public static ActionSceneManager Instance;
    public bool isStarted = false;
    public GameObject dialoguePanel;
    public GameObject itemDetailPanel;
    public Grid tableGrid;
    public GameObject itemBox;
    // The scene's open pairs of item ids that belong together.
    public List<ItemPair> itemPairs = new List<ItemPair>();

    void Awake()
    {
        Instance = this;
    }

    public bool MatchItem(int a, int b)
    {
        return itemPairs.Exists(pair => Joins(pair, a, b));
    }

    public void Solved(int a, int b)
    {
        itemPairs.RemoveAll(pair => Joins(pair, a, b));
        Debug.Log("Solved pair " + a + " and " + b);
    }

    static bool Joins(ItemPair pair, int a, int b)
    {
        // Order does not matter: (1, 11) and (11, 1) both join the pair with firstID 1 and
        // secondID 11.
        return pair.firstID == a && pair.secondID == b || pair.firstID == b && pair.secondID == a;
    }
}
