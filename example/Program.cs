// The host's part: builds the scene, then plays frames for each input line and prints the state.
using System;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Public so the tests, which import Program statically, can reach the scene's parts after
    /// Build.
    /// </summary>
    public static ActionSceneManager manager;
    public static FamPhoto photo;
    public static DragItem pairedItem, otherItem;
    public static Hand hand;
    public static MoveWithMouse parallax;
    /// <summary>
    /// The FamPhoto picked by the last down command; move and up go only to it, and up clears it.
    /// </summary>
    static FamPhoto pressed;

    public static void Main()
    {
        Build();
        for (string line; (line = Console.ReadLine()) != null;)
            Console.WriteLine(Play(line));
    }

    static GameObject Make(string name, float x = 0, float y = 0, GameObject parent = null)
    {
        var go = new GameObject(name);
        // Parents first, then sets the world position, so x and y are world coordinates even under
        // a parent; with no parent the object stays at the root.
        go.transform.SetParent(parent?.transform);
        go.transform.position = new Vector3(x, y);
        return go;
    }

    /// <summary>
    /// The second overload adds to the component's own object, so additions can chain off a
    /// just-added component.
    /// </summary>
    static T Add<T>(this GameObject go) where T : Component, new() => go.AddComponent<T>();
    static T Add<T>(this Component c) where T : Component, new() => c.gameObject.AddComponent<T>();

    public static void Build()
    {
        // Empties the object list so Build can run again, as each test does; the new Awake calls
        // replace Camera.main and ActionSceneManager.Instance.
        Engine.objects.Clear();
        Make("Main Camera").Add<Camera>().transform.position = new Vector3(0, 0, -10);
        manager = Make("Scene Manager").Add<ActionSceneManager>();
        manager.tableGrid = Make("Table").Add<Grid>();
        manager.tableGrid.cellSize = new Vector3(0.5f, 0.5f);
        manager.itemBox = Make("Item Box", -7, -3);
        // Pairs the photo's id 1 with the watch's 11; the letter's 12 is in no pair.
        manager.itemPairs.Add(new ActionSceneManager.ItemPair { firstID = 1, secondID = 11 });
        var detail = manager.itemDetailPanel = Make("Item Detail Panel");
        // Child order matters: Play reads the name and description from children 2 and 3, and the
        // tests read the image from child 0.
        Make("Image", 0, 0, detail).Add<Image>();
        Make("Close Button", 0, 0, detail);
        Make("Name", 0, 0, detail).Add<TMP_Text>();
        Make("Description", 0, 0, detail).Add<TMP_Text>();
        var dialogue = manager.dialoguePanel = Make("Dialogue Panel");
        // The dialogue text is child 0 of its panel, where Play reads it.
        dialogue.Add<DialoguePanel>().dialogueText = Make("Dialogue Text", 0, 0, dialogue).Add<TMP_Text>();
        detail.SetActive(false);
        dialogue.SetActive(false);

        var album = Make("Album", 5, 3);
        // Set after parenting, so the photo sits at world (2, 0), local (-3, -3) under the album
        // at (5, 3).
        photo = Make("Photo", 2, 0, album).Add<FamPhoto>();
        photo.Add<SpriteRenderer>().sprite = new Sprite { name = "photo" };
        photo.Add<Collider2D>();
        photo.transform.localEulerAngles = new Vector3(0, 0, 15);
        photo.itemName = "Grandpa";
        photo.description = "At the lake.";
        photo.dialogueToShow = "He loved that watch.";
        photo.itemID = 1;
        photo.parent = album.transform;
        photo.originalPosition = photo.transform.position;
        photo.finalPosition = new Vector3(0.5f, -0.5f);
        pairedItem = Make("Watch", 4, -2).Add<DragItem>();
        pairedItem.itemID = 11;
        pairedItem.Add<Collider2D>();
        otherItem = Make("Letter", -1, 2).Add<DragItem>();
        otherItem.itemID = 12;
        otherItem.Add<Collider2D>();

        hand = Make("Arm").Add<Hand>();
        hand.anchor = Make("Shoulder", 0, -6).transform;
        hand.catPaw = Make("Paw").transform;
        hand.handSpriteRenderer = hand.catPaw.Add<SpriteRenderer>();
        hand.line = hand.Add<LineRenderer>();
        hand.OpenHandSprite = new Sprite { name = "open" };
        hand.ClosedHandSprite = new Sprite { name = "closed" };

        parallax = Make("Background").Add<MoveWithMouse>();
        parallax.depthItems = new()
        {
            new() { target = Make("Far Wall", 0, 1).transform, depthFactor = 0.05f },
            new() { target = Make("Near Shelf", 0, -1).transform, depthFactor = -0.1f, swapXY = true },
        };
        // Runs Start on the behaviours of active objects before the first command.
        Engine.Frame();
    }

    /// <summary>
    /// Null while no object is named Line, which Play prints as none.
    /// </summary>
    public static LineRenderer Line() => Engine.objects.Find(o => o.name == "Line")?.GetComponent<LineRenderer>();

    // `move X Y`, `down X Y`, `up X Y` in screen pixels, `close` or `wait N`; returns the state after the frames played.
    public static string Play(string line)
    {
        var words = line.Split(' ');
        // Hides the detail panel if it is open, else the dialogue panel, so two closes shut both.
        if (words[0] == "close")
            (manager.itemDetailPanel.activeSelf ? manager.itemDetailPanel : manager.dialoguePanel).SetActive(false);
        else if (words[0] != "wait")
        {
            Input.mousePosition = new Vector3(float.Parse(words[1]), float.Parse(words[2]));
            var e = new PointerEventData { position = Input.mousePosition };
            if (words[0] == "down")
            {
                Input.leftButton = true;
                // Hit test with a zero-size box at the pointer's world point; p && skips colliders
                // without an enabled FamPhoto. Example: (1176, 540) gives k = 10 / 1080, so x =
                // 216 k = 2 and y = 0, the photo's spot.
                pressed = Physics2D.OverlapBoxAll(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero, 0)
                    .Select(c => c.GetComponent<FamPhoto>()).FirstOrDefault(p => p && p.enabled);
                pressed?.OnPointerDown(e);
            }
            else if (words[0] == "move") pressed?.OnPointerMove(e);
            else
            {
                // Reached by up and by any word other than close, wait, down and move; the button
                // is released before the photo is told.
                Input.leftButton = false;
                pressed?.OnPointerUp(e);
                pressed = null;
            }
        }
        // wait N plays N frames; every other command plays one.
        for (int i = words[0] == "wait" ? int.Parse(words[1]) : 1; i > 0; i--) Engine.Frame();
        var link = Line();
        var paw = hand.catPaw;
        var detail = manager.itemDetailPanel;
        string Shown(GameObject panel, int child) => panel.transform.GetChild(child).GetComponent<TMP_Text>().text;
        // Read only after the frames, so it shows the outcome of the command.
        return $"photo {photo.transform.position} matched {photo.isMatched} line {(link ? link.GetPosition(1) : "none")}"
            + $" | detail {(detail.activeSelf ? Shown(detail, 2) + ": " + Shown(detail, 3) : "closed")}"
            + $" | dialogue {(manager.dialoguePanel.activeSelf ? Shown(manager.dialoguePanel, 0) : "closed")}"
            + $" | paw {paw.position} {paw.rotation} {hand.handSpriteRenderer.sprite?.name} | depth {string.Join(" ", parallax.depthItems.Select(d => d.target.position))}";
    }
}
