/// <summary>
/// Pairs a line of text with an image name.
/// </summary>
public class DataTextImage
{
    public string text;
    public string image;
}
