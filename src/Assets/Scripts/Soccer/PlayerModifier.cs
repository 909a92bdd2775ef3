/// <summary>
/// An empty class with no fields, methods or state.
/// </summary>
public class PlayerModifier {
}
