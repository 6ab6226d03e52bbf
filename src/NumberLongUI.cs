/// <summary>
/// A counter label for long amounts (gold); it counts as NumberUI does.
/// </summary>
public class NumberLongUI : NumberUI
{
}
