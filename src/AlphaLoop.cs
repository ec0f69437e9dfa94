/*
 * Loops a sprite's alpha through an animation curve: time runs from 0 to 1 at speed cycles per
 * second and wraps, and the curve value becomes the alpha of a white tint.
 */
using UnityEngine;

public class AlphaLoop : MonoBehaviour
{
    [SerializeField] float speed;
    [SerializeField] AnimationCurve progression = AnimationCurve.Linear(0, 1, 1, 1);

    private SpriteRenderer spriteRenderer;

    private void Awake()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
    }

    float time = 0;
    void Update()
    {
        time += Time.deltaTime * speed;
        // Subtracting rather than resetting keeps the overshoot, so 1.03 wraps to 0.03.
        if(time > 1) time--;
        
        SetAlpha(progression.Evaluate(time));
    }

    void SetAlpha(float alpha)
    {
        var col = Color.white;
        col.a = alpha;
        spriteRenderer.color = col;
    }
}
