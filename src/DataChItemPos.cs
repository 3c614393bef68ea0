/// <summary>
/// Holds x and y offsets for face, hair, set and acc under one code.
/// </summary>
public class DataChItemPos
{
    public struct Position
    {
        public float x;
        public float y;
    }

    public string code;
    public Position face;
    public Position hair;
    public Position set;
    public Position acc;
}
