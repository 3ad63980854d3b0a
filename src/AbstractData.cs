/// <summary>
/// Empty abstract base type with no members; it cannot be instantiated directly.
/// </summary>
public abstract class AbstractData
{
}
