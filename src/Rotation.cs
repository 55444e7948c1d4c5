/// <summary>
/// A serializable class with no members.
/// </summary>
[System.Serializable]
public class Rotation {
}
