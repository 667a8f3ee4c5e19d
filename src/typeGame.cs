/// <summary>
/// Drawing modes; only the first three get a mode cell.
/// </summary>
public enum typeGame
{
	water,
	sand,
	wall,
	delete,
}
