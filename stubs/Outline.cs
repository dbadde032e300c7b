// Stand-in for the Outline component of an outline-effect asset: it holds the colour; nothing is drawn.
using UnityEngine;

public class Outline : MonoBehaviour
{
    public Color outlineColor = new Color(1, 1, 1);

    public Color OutlineColor
    {
        get => outlineColor;
        set => outlineColor = value;
    }

    public void UpdateMaterialProperties() { }
}
