/*
 * Resizes this RectTransform every frame from its parent's rect: either the largest square that
 * fits, or else the largest 2:1 box that fits. SetSizeXY then overrides both to match the parent's
 * height at FirstSize's aspect ratio.
 */
using UnityEngine;
using UnityEngine.UI;

public class SetSize : MonoBehaviour
{
    public bool SetSquare = false;
    /// <summary>
    /// Rewritten every frame from the parent, so values set in the Inspector don't last.
    /// </summary>
    public Vector2 size;

    public bool SetSizeXY = false;
    public Vector2 FirstSize;

    private void Update()
    {
        if (SetSquare)
        {
            size.x = transform.parent.GetComponent<RectTransform>().rect.size.x;
            size.y = transform.parent.GetComponent<RectTransform>().rect.size.y;

            // The square's side is the smaller parent dimension: a 300×200 parent gives 200×200.
            if (size.x > size.y)
                GetComponent<RectTransform>().sizeDelta = new Vector2(size.y, size.y);
            else
                GetComponent<RectTransform>().sizeDelta = new Vector2(size.x, size.x);
        }
        else
        {
            size.x = transform.parent.GetComponent<RectTransform>().rect.size.x;
            size.y = transform.parent.GetComponent<RectTransform>().rect.size.y;

            // Width is capped at twice the height: a 300×200 parent gives 300×150, and a 500×200
            // parent gives 400×200.
            if (size.x / 2 > size.y)
                GetComponent<RectTransform>().sizeDelta = new Vector2(size.y * 2, size.y);
            else
                GetComponent<RectTransform>().sizeDelta = new Vector2(size.x, size.x / 2);
        }

        if (SetSizeXY)
        {
            size.y = transform.parent.GetComponent<RectTransform>().rect.size.y;
            // Keeps FirstSize's proportions: FirstSize 4×3 with a parent 300 high gives 400×300.
            size.x = size.y * FirstSize.x / FirstSize.y;
            GetComponent<RectTransform>().sizeDelta = new Vector2(size.x, size.y);
        }
    }
}
