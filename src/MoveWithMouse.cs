/*
 * Shifts each listed transform from its starting position by the mouse's world point scaled by
 * that item's depthFactor, which gives a parallax effect. Start must record every origin before
 * Update first moves the targets.
 */
using System.Collections.Generic;
using UnityEngine;

public class MoveWithMouse : MonoBehaviour
{
    [System.Serializable]
    public class Depth2DItem
    {
        public Transform target;
        public float depthFactor;
        public bool swapXY = false;

        [HideInInspector]
        public Vector3 originPos;
    }

    public List<Depth2DItem> depthItems;

    void Start()
    {
        foreach (var item in depthItems)
        {
            item.originPos = item.target.position;
        }
    }

    void Update()
    {
        foreach (var item in depthItems)
        {
            Vector3 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);

            // Swapping makes horizontal mouse movement shift the target vertically, and vertical
            // movement shift it horizontally.
            if (item.swapXY)
            {
                float temp = mousePos.x;
                mousePos.x = mousePos.y;
                mousePos.y = temp;
            }

            // For example, a mouse point of (2,1), a factor of 0.1 and an origin of (5,0) put the
            // target at (5.2,0.1); the point's z is scaled as well.
            item.target.position = mousePos * item.depthFactor + item.originPos;
        }
    }
}
