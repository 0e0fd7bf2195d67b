using UnityEngine;

/// <summary>
/// Scriptable object con las referencias 
/// del fondo el color y el precio de la paleta de colores
/// </summary>

[CreateAssetMenu(menuName = "Create new Pallete")]
public class Pallete : ScriptableObject
{
    public Color background;
    public Color Textbackground;
    public Color[] color;
    [Space]
    public Color[] textColor;
    [Space]
    public int price;
}
