/// <summary>
/// Four panel kinds, matching the main, color, wall and mode panels.
/// </summary>
public enum menuTypes
{
	main,
	color,
	wall,
	mode,
}
