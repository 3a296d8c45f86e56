/// <summary>
/// An enum that declares no named values; a variable of it starts at 0.
/// </summary>
public enum ComboRating
{
}
