/// <summary>
/// An empty struct that Unity can serialize; it holds no fields.
/// </summary>
[System.Serializable]
public struct MapTileData
{
}
