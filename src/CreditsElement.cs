/// <summary>
/// Holds one typed line of the credits text; the constructor puts two newlines before a category
/// and one before a headline, so they stand apart when shown.
/// </summary>
public class CreditsElement
{
    public enum ECreditsElementType
    {
        Category,
        Headline,
        Body,
        Image
    }

    public CreditsElement(ECreditsElementType type, string content)
    {
        Type = type;
        Content = content;
        if (type == ECreditsElementType.Category)
            Content = "\n\n" + Content;
        if (type == ECreditsElementType.Headline)
            Content = "\n" + Content;
    }

    public ECreditsElementType Type { get; private set; }
    public string Content { get; private set; }
}
