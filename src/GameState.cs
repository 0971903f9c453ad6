/// <summary>
/// Two game states; with no explicit values, Gaming is 0 and Finish is 1.
/// </summary>
public enum GameState
{
    Gaming,
    Finish
}
