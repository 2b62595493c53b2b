/// <summary>
/// The six walls of the board, by the axis and the side they face.
/// </summary>
public enum Directions
{
    xPlus,
    xMinus,
    yPlus,
    yMinus,
    zPlus,
    zMinus
}
