/// <summary>
/// A level that can describe itself as a string; GameController implements it.
/// </summary>
public interface LevelInfo
{
	string GetAsString();
}
