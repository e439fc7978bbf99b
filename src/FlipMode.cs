/// <summary>
/// Names the two directions a flip can run: right to left, or left to right.
/// </summary>
public enum FlipMode
{
	RightToLeft,
	LeftToRight
}
