/*
 * Plain data for one figure variant (cell offsets, collider size, layout offset, color, next
 * rotated form and a count), plus FigurePos, an integer pair of grid offsets.
 */
using System.Collections.Generic;
using UnityEngine;

public class FigureVariantStruct
{
    public List<FigurePos> listFP = new List<FigurePos>();
    public Vector2 scaleColl2D;
    public Vector2 position2D;
    public Enums.ColorNode colorFigure;
    public Enums.FigureForm nextRotateForm;
    public int count_rotate_variants;
}

public class FigurePos
{
    public int x;
    public int y;

    public FigurePos(int _x, int _y)
    {
        x = _x;
        y = _y;
    }
}
