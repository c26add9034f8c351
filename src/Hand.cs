/*
 * Each frame this moves a paw transform to the mouse's world position and draws a line from a
 * fixed anchor to the paw as a cubic Bezier curve, bowed upward and wobbled by Perlin noise. It
 * then eases the paw's rotation toward the direction of the curve's last segment and swaps the
 * hand sprite while the left button is held. Update's order matters: the rotation step reads the
 * line points written this frame, while the curve's endpoint uses the rotation from the previous
 * frame.
 */
using UnityEngine;

public class Hand : MonoBehaviour {
    public Transform anchor;
    public Transform catPaw;
    public LineRenderer line;

    [Range(2, 50)]
    public int segmentCount = 20;
    public float curveStrength = 1.5f;
    public float wobbleStrength = 0.2f;
    public float wobbleSpeed = 2f;

    public Vector3 pawBaseLocalOffset = new Vector3(0, -0.3f, 0);

    public float spriteAngleOffset = -90f;

    public Sprite OpenHandSprite;
    public Sprite ClosedHandSprite;
    public SpriteRenderer handSpriteRenderer;
    void Update() {
        UpdateCatPawPosition();
        UpdateLineRenderer();
        UpdateCatPawRotation();
        SwitchHand();
    }
    void SwitchHand() {
        if (handSpriteRenderer != null && ClosedHandSprite != null) {
            if (Input.GetMouseButton(0)) {
                handSpriteRenderer.sprite = ClosedHandSprite;
            } else {
                handSpriteRenderer.sprite = OpenHandSprite;
            }
        }
    }
    void UpdateCatPawPosition() {
        // The z is zeroed so the paw stays on the 2D plane rather than taking the camera's depth.
        Vector3 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        mousePos.z = 0;
        catPaw.position = mousePos;
    }
    void UpdateLineRenderer() {
        if (!anchor || !catPaw || !line) return;

        line.positionCount = segmentCount;
        Vector3 p0 = anchor.position;

        // The base offset is rotated with the paw, so the line meets the paw's base whichever way
        // it points; for example, (0,-0.3,0) under a 90° z rotation becomes (0.3,0,0).
        Vector3 worldOffset = catPaw.rotation * pawBaseLocalOffset;
        Vector3 p3 = catPaw.position + worldOffset;

        Vector3 dir = (p3 - p0).normalized;
        float dist = Vector3.Distance(p0, p3);

        // The control points start at 30% and 70% of the straight span; for example, p0=(0,0) and
        // p3=(10,0) give p1=(3,0) and p2=(7,0), which the upward lift below turns into (3,1.5) and
        // (7,1.5).
        Vector3 p1 = p0 + dir * (dist * (0.3f));
        Vector3 p2 = p3 - dir * (dist * (0.3f));

        float time = Time.time * wobbleSpeed;
        // PerlinNoise's output of roughly 0..1 is remapped to about -1..1, and sampling along
        // separate axes lets the two control points wobble independently.
        float wobbleNoise1 = (Mathf.PerlinNoise(time, 0) - 0.5f) * 2f;
        float wobbleNoise2 = (Mathf.PerlinNoise(0, time) - 0.5f) * 2f;

        p1 += Vector3.up * curveStrength;
        p2 += Vector3.up * curveStrength;

        p1 += Vector3.up * (wobbleNoise1 * wobbleStrength);
        p2 += Vector3.up * (wobbleNoise2 * wobbleStrength);

        for (int i = 0; i < segmentCount; i++) {
            // t runs from 0 to 1 inclusive, so the first and last points land exactly on p0 and
            // p3.
            float t = i / (float)(segmentCount - 1);
            Vector3 curvePoint = Mathf.Pow(1 - t, 3) * p0 +
                                 3 * Mathf.Pow(1 - t, 2) * t * p1 +
                                 3 * (1 - t) * Mathf.Pow(t, 2) * p2 +
                                 Mathf.Pow(t, 3) * p3;

            line.SetPosition(i, curvePoint);
        }
    }


    void UpdateCatPawRotation() {
        // The count stays below 2 if the line was never filled, because the null guard returned
        // early.
        if (line.positionCount < 2) return;

        Vector3 lastPoint = line.GetPosition(line.positionCount - 1);
        Vector3 secondLastPoint = line.GetPosition(line.positionCount - 2);

        Vector3 direction = lastPoint - secondLastPoint;
        // For example, a final segment pointing straight up gives 90°, and with the default -90
        // offset the paw rotates to 0°.
        float angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;

        catPaw.rotation = Quaternion.Lerp(
            catPaw.rotation,
            Quaternion.Euler(0, 0, angle + spriteAngleOffset),
            Time.deltaTime * 15f
        );
    }
}
