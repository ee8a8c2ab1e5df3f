/// <summary>
/// Subclass of DecalLibrary that adds no members and inherits all of its behaviour.
/// </summary>
public class EditorDecalLibrary : DecalLibrary {
	
}
