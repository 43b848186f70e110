
/// <summary>
/// Curve settings the notes keep: Precision is the step of each segment's parameter.
/// </summary>
public class Spline
{
	public float Precision = 0.01f;
}
