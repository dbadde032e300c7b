/*
 * Names the four X/Z corners that Region and Regions compute from renderer bounds.
 */
using UnityEngine;

public enum Corner
{
    TopLeft,
    TopRight,
    BottomLeft,
    BottomRight
}
