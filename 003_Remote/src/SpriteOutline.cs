/*
 * Turns a sprite outline on and off, in edit mode as well as play mode. Each frame it writes an
 * outline flag of 1 and the chosen color into the SpriteRenderer's property block, and it writes a
 * flag of 0 when disabled. Because a property block is used, the shared material asset stays
 * unchanged.
 */
using UnityEngine;

[ExecuteInEditMode]
public class SpriteOutline : MonoBehaviour
{
    public Color color = Color.white;
    private SpriteRenderer spriteRenderer;

    void OnEnable()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
        UpdateOutline(true);
    }

    void OnDisable()
    {
        UpdateOutline(false);
    }

    void Update()
    {
        UpdateOutline(true);
    }

    void UpdateOutline(bool outline)
    {
        MaterialPropertyBlock _mpb;
        _mpb = new MaterialPropertyBlock();
        spriteRenderer.GetPropertyBlock(_mpb);
        _mpb.SetFloat("_Outline", outline ? 1f : 0);
        _mpb.SetColor("_OutlineColor", color);
        spriteRenderer.SetPropertyBlock(_mpb);
    }
}
