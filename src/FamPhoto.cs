/*
 * Handles a sprite that the player can tap or drag, using the scene's shared ActionSceneManager
 * for panels, grid and matching. Releasing without dragging, right of the left-hand strip, fills
 * and opens the item detail panel and sets hasChecked. Update then opens the dialogue once that
 * panel is closed and sets isStarted. After that, Update skips dragging and, once the dialogue is
 * closed, moves the item under parent to finalPosition and disables itself. A drag released over a
 * matching DragItem draws a red line to it and reports the pair; otherwise the item snaps to a
 * grid cell or returns.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using TMPro;
using UnityEngine.UI;

public class FamPhoto : MonoBehaviour, IPointerClickHandler, IPointerMoveHandler, IPointerExitHandler, IPointerDownHandler, IPointerUpHandler
{
    public string itemName;
    public string description;
    public int itemID;
    public Vector3 originalPosition;
    public Vector3 finalPosition;
    public UnityEvent unityEvent;
    private bool isDragging = false;
    private bool isPointerDown = false;
    private Transform targetTransform;
    private LineRenderer lineRenderer;
    public bool isMatched = false;
    public bool isDone = false;
    public Transform parent;
    public bool hasChecked = false;
     public string dialogueToShow = "";

    void Start(){
        // Detaches from the hierarchy at start; the parent field is the transform it joins at the
        // end.
        transform.SetParent(null);
    }

    void Update()
    {
        if(ActionSceneManager.Instance.isStarted){
             // isDone makes this branch run once; rotation is reset relative to the new parent.
             if(!ActionSceneManager.Instance.dialoguePanel.activeSelf && !isDone && hasChecked){
                isDone = true;
                transform.SetParent(parent);
                transform.localEulerAngles = Vector3.zero;
                transform.DOLocalMove(finalPosition, 0.5f).OnComplete(() => {
                    // Disabling stops Update, so the line and drag code no longer run.
                    enabled = false;
                });
             }
            return;
        }


        // The dialogue waits until the detail panel opened by a tap has been closed.
        if(hasChecked && !ActionSceneManager.Instance.itemDetailPanel.activeSelf){
            ActionSceneManager.Instance.dialoguePanel.SetActive(true);
            ActionSceneManager.Instance.dialoguePanel.GetComponent<DialoguePanel>().ShowDialogue(dialogueToShow);
            ActionSceneManager.Instance.isStarted = true;

        }
       

        if (isDragging)
        {
             // The Vector2 cast drops the camera's z, so the item stays at z = 0 while dragged.
             Vector2 worldPosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
             transform.position = worldPosition;
        }

        // Update the position of line
        if (lineRenderer != null && targetTransform != null)
        {
            lineRenderer.SetPosition(0, transform.position);
            lineRenderer.SetPosition(1, targetTransform.position);
        }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        // Dragging starts only when the pointer moves while held, so a press and release without
        // movement counts as a tap.
        isPointerDown = true;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
    }

    public void OnPointerMove(PointerEventData eventData)
    {
        if (isPointerDown)
        {
            isDragging = true;
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        // Releases in the left 33% of the screen go to the item box; with a 1920 px wide screen
        // the cut is at x = 633.6.
        if(eventData.position.x > Screen.width * 3.3f / 10){
            if (!isDragging)
            {
                Debug.Log(gameObject.name + ", button clicked");
                ActionSceneManager.Instance.itemDetailPanel.SetActive(true);
                ActionSceneManager.Instance.itemDetailPanel.transform.GetChild(0).GetComponent<Image>().sprite = GetComponent<SpriteRenderer>().sprite;
                ActionSceneManager.Instance.itemDetailPanel.transform.GetChild(2).GetComponent<TMP_Text>().text = itemName;
                ActionSceneManager.Instance.itemDetailPanel.transform.GetChild(3).GetComponent<TMP_Text>().text = description;

                hasChecked = true;
            }

            // The box size is half the scale: a scale of (2, 2, 1) checks a 1 by 1 box around the
            // item.
            Collider2D[] colliders = Physics2D.OverlapBoxAll(transform.position, transform.localScale / 2, 0);
            bool foundMatch = false;
            DragItem matchItem = null;
            foreach (Collider2D collider in colliders)
            {
                Debug.Log("Overlapping with: " + collider.name + " on layer: " + LayerMask.LayerToName(collider.gameObject.layer));
                // Only an unmatched DragItem whose id MatchItem accepts qualifies; setting
                // isMatched on both sides keeps the target from being taken again, and break keeps
                // the first hit.
                if (collider.GetComponent<DragItem>() != null && collider.GetComponent<DragItem>() != this && ActionSceneManager.Instance.MatchItem(itemID, collider.GetComponent<DragItem>().itemID) && !collider.GetComponent<DragItem>().isMatched)
                {
                    foundMatch = true;
                    matchItem = collider.GetComponent<DragItem>();
                    matchItem.isMatched = true;
                    isMatched = true;
                    targetTransform = collider.transform;

                        // Own object: the sprite renderer allows no second renderer.
                        lineRenderer = new GameObject("Line").AddComponent<LineRenderer>();
                        lineRenderer.SetPosition(0, transform.position);
                        lineRenderer.SetPosition(1, targetTransform.position);

                        // Set the line material and other properties
                        lineRenderer.materials = new Material[] { new Material(Shader.Find("Sprites/Default")) };
                        lineRenderer.sortingOrder = 10;
                        lineRenderer.startWidth = 0.05f;
                        lineRenderer.endWidth = 0.05f;
                        lineRenderer.startColor = Color.red;
                        lineRenderer.endColor = Color.red;
                    break;
                }
            }

            if (!foundMatch)
            {
                // With exactly one overlapping collider the item snaps to the nearest table cell,
                // clamped so cell (15, -12) becomes (13, -9); otherwise it returns to the last
                // originalPosition.
                if (colliders.Length == 1)
                {
                    Debug.Log("No overlapping items found.");
                    Vector3Int position = ActionSceneManager.Instance.tableGrid.WorldToCell(transform.position);
                    position.x = Mathf.Clamp(position.x, -7, 13);
                    position.y = Mathf.Clamp(position.y, -9, 8);
                    originalPosition = ActionSceneManager.Instance.tableGrid.GetCellCenterWorld(position);
                }
                transform.DOMove(originalPosition, 0.2f);
            }
            else
            {
                Debug.Log("Items matched!");
                ActionSceneManager.Instance.Solved(itemID, matchItem.itemID);
                
            }
        }else{
            // Picks a spot within 0.5 units of the item box in x and y, with z set to 0.
            originalPosition = (Vector2)ActionSceneManager.Instance.itemBox.transform.position + (Vector2)Random.insideUnitSphere * 0.5f;
            transform.DOMove(originalPosition, 0.2f);
        }

        // Both flags are cleared so the next press starts as a tap.
        isPointerDown = false;
        isDragging = false;
    }
}
