/// <summary>
/// Serializable holder for the name string of one room.
/// </summary>
[System.Serializable]
public class Room
{
    public string name;
}
